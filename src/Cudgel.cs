/*
 * A falling cudgel that drops onto its target, acts on the spot where it lands, then explodes and
 * returns to the pool. OnEnable resets the fields, and after `time` seconds Begin enters state 1.
 * Hitting the ground enters state 2, and 25 frames later Update enters state 3. All state changes
 * go through SetCudgelState, which ignores a request for the current state.
 */
using UnityEngine;
using System.Collections;

public class Cudgel : SkillManager
{
    private const int STATE_1 = 1;
    private const int STATE_2 = 2;
    private const int STATE_3 = 3;
    private const int STATE_4 = 4;
    private int STATE;
    public ParticleSystem down;
    public ParticleSystem shone;
    private bool moveEnable;
    private bool timingEnable;
    private Vector3 moveSpeed;
    private int count;
    public float time;
    private bool isRetry = false;

    void OnEnable()
    {
        isRetry = false;        
        moveEnable = false;
        timingEnable = false;
        moveSpeed = Vector3.zero;
        count = 0;
        // Parking in state 4 without running its entry step lets the later switch to state 1 take
        // effect after a pool reuse.
        STATE = STATE_4;
        StartCoroutine("Begin");
    }

    void Start()
    {
    }

    IEnumerator Begin()
    {
        yield return new WaitForSeconds(time);
        SetCudgelState(STATE_1);
    }

    void Update()
    {
        if (moveEnable)
        {
            transform.Translate(moveSpeed * Time.deltaTime);
            // Speed grows by 0.5 downward per frame, so the fall speeds up with frame count: -8,
            // -8.5, -9 and so on.
            moveSpeed += new Vector3(0, -0.5f, 0);
            // x is pinned to attribute_4 every frame, so the cudgel follows the target
            // horizontally while it falls.
            transform.position = new Vector3(attribute_4.position.x, transform.position.y, transform.position.z);
        }

        if (timingEnable)
        {
            count++;
            // 25 frames is about 0.42 seconds at 60 frames per second.
            if (count == 25)
            {
                SetCudgelState(STATE_3);
            }
        }
    }

    #region 技能状态设置，切记所有的状态都需要放到此方法里进行设置，不允许在外部进行状态切换指令的添加

    private void SetCudgelState(int newState)
    {
        if (STATE == newState)
        {
            return;
        }

        STATE = newState;

        switch (newState)
        {
            case STATE_1:
                EnterStateOne();
                break;
            case STATE_2:
                EnterStateeTwo();
                break;
            case STATE_3:
                EnterStateThree();
                break;
            case STATE_4:
                EnterStateFour();
                break;
        }
    }

    private void EnterStateOne()
    {
        moveEnable = true;
        moveSpeed = new Vector3(0, -8f, 0);
    }

    private void EnterStateeTwo()
    {
        moveEnable = false;
        moveSpeed = Vector3.zero;
        timingEnable = true;
        GameManager.intance.TriggerDeath(conjure, transform.position + new Vector3(0, -1.15f, 0), attribute_1, DeathStyle.Fire,SkillName.GoldenCudgels);
        CameraMove_zh.Instance.ShakeCamera(0.1f, 0.001f);
    }

    private void EnterStateThree()
    {
        timingEnable = false;
        Object.Instantiate(ResourceLoading.GetInstance().specialEffects["CudgelExplode"], transform.position, Quaternion.identity);
        // isRetry lets the despawn happen only once per activation.
        if(isRetry == false)
        {
            isRetry = true;
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
        }
    }

    private void EnterStateFour()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("earth"))
        {
            down.Stop();
            shone.Play();
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["CudgelDown"], transform.position, 1f, false);
            SetCudgelState(STATE_2);
        }
    }
}
#endregion
