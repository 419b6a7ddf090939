/*
 * A boomerang projectile that flies right, slows down and turns back past its caster, leaving a
 * trail of shadow objects. Init reads the outbound distance from skillParam[1] and attaches a
 * looping sound. Fire records the starting x and starts the distance check and the trail. State 1
 * sets the x velocity to 12. Reaching the distance switches to state 2, which eases the x velocity
 * down to -12. State 3 then lifts the projectile upward near the caster until it is destroyed
 * above y 20.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shuriken : SkillManager {
    const int stateOne = 1;
    const int stateTwo = 2;
    const int stateThree = 3;

    Vector3 velocity;
    int state;
    Vector3 EulerAngles = new Vector3(0f, 0f, 25f);

    float intitalPosition;
    ShurikenShadow shurikenShadow;
    Vector3 CreateShadowPos;
    Transform Shadow;
    Vector3 ShadowEulerAngles;
    public Transform ImgTran;
    float distance;
    int level;
    GameObject source;

    Transform characterTrans;

    public override void Init(Transform owner, Transform target, List<string> skillParam, string extraParam)
    {
        base.Init(owner, target, skillParam, extraParam);
        if (skillParam.Count > 0)
        {
            distance = float.Parse(skillParam[1]);
        }
      source=  SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Boomerang"], CacheTransform.position, 1f, true, 0f);
      source.transform.parent = CacheTransform;
    }

    public override void Fire()
    {
        // The projectile is raised by 0.3 before its starting x is recorded.
        CacheTransform.position += new Vector3(0.0f, 0.3f, 0.0f);
        intitalPosition = CacheTransform.position.x;
        velocity = Vector3.zero;
        StartCoroutine(DistanceTest());

        SetBoomerangState(stateOne);
        StartCoroutine(CreateShadow());
    }

	void Update () {
        ImgTran.eulerAngles += EulerAngles;
        // In the return phase, within 8 units of the caster's x, the vertical speed grows by 0.3
        // each frame, and within 2 units it grows by another 0.5.
        if (state == 3)
        {
            if (CacheTransform.position.x < conjure.position.x + 8f)
            {
                this.velocity = CacheRigidbody.velocity;
                velocity.y += 0.3f;
                CacheRigidbody.velocity = velocity;
                if (CacheTransform.position.x < conjure.position.x + 2f)
                {
                    velocity.y += 0.5f;
                    CacheRigidbody.velocity = velocity;
                }
                if (CacheTransform.position.y > 20)
                {
                    Destroy(CacheGameObject);
                }
            }
        }
    }

    IEnumerator CreateShadow()
    {
        while(true)
        {
            CreateShadowPos = CacheTransform.position;
            ShadowEulerAngles = ImgTran.eulerAngles;
            // Position and angle are captured before the wait, so each shadow appears where the
            // projectile was 0.042 seconds earlier.
            yield return new WaitForSeconds(0.042f);
            Shadow = MonoSingleton<AssembleModel>.Instance.Spawner("ShurikenShadow", CreateShadowPos, Quaternion.identity);
            Shadow.eulerAngles = ShadowEulerAngles;
        }
    }

    IEnumerator DistanceTest()
    {
        // The distance is checked every 0.04 seconds. With the guide value of 26, the turn starts
        // once the projectile is 26 units right of its starting x.
        while (CacheTransform.position.x < intitalPosition + distance)
        {
            yield return new WaitForSeconds(0.04f);
        }
        SetBoomerangState(stateTwo);
        StopCoroutine("DistanceTest");
    }

    void SetBoomerangState(int newState)
    {
        // Calling again with the current state does nothing, so SpeedChange is started only once.
        if (state == newState)
        {
            return;
        }

        state = newState;
        switch (newState)
        {
            case stateOne:
                velocity.x = 12;
                CacheRigidbody.velocity = velocity;
                break;
            case stateTwo:
                StartCoroutine(SpeedChange());
                break;
            case stateThree:
                velocity.x = -12;
                CacheRigidbody.velocity = velocity;
                break;
            default:
                break;
        }
    }

    void OnDestroy () {
        StopAllCoroutines();
    }

    void OnTriggerEnter(Collider collision) {
        // characterTrans blocks hits on the same character for 0.2 seconds, while a different
        // character can be hit at once.
        if (collision.gameObject.CompareTag("character") && conjure != null && collision.transform != conjure && characterTrans != collision.transform) {
            collision.gameObject.GetComponent<Character>().DeathEvent(DeathStyle.Physical, conjure, SkillName.Shuriken, 0f, 0);
            characterTrans = collision.transform;
            StartCoroutine("WaitForClearTrans");
        }
    }

    IEnumerator WaitForClearTrans()
    {
        yield return new WaitForSeconds(0.2f);
        characterTrans = null;
    }

    IEnumerator SpeedChange()
    {
        // The x velocity drops by 0.6 every 0.02 seconds, so going from 12 to -12 takes about 40
        // steps, roughly 0.8 seconds.
        while (velocity.x > -12)
        {
            velocity.x -= 0.6f;
            CacheRigidbody.velocity = velocity;
            yield return new WaitForSeconds(0.02f);
        }
        SetBoomerangState(stateThree);
    }
}
