/*
 * A scroll held by the caster that fires a series of bubbles and then closes. Start reads the
 * bubble count and bubble time from the Bubble skill table at the caster's level, plays the
 * opening animations and starts DartsMuch. When that loop ends, Over closes the scroll and
 * restores the caster's normal state. If the caster's death event fires first, DestroyEvent stops
 * the loop and closes the scroll without that restore.
 */
using UnityEngine;
using System.Collections;
using tk2dRuntime.TileMap;

public class Lasers : SkillManager
{
    private Vector3 LocalPosition = new Vector3(2.5f, -0.76f, 0.081f);
    private bool isover;
    private bool isAnim = false;
    Character character;
    private CharacterSpriteAnimationHelperLWF  characterSpriteAnimationHelperLWF;
    private GameObject target;
    private float number;
    private float time;
    private int level;
    private tk2dSpriteAnimator anim;
    public ParticleSystem  effect;
    
    void OnEnable()
    {
    }

    void Start()
    {
        transform.parent = conjure;

        
        // The level is used as read, so it has to be at least 1 for the level - 1 index below.
        level = conjure.GetComponent<CharacterAttribute>().skillLevels[0];
        anim = GetComponent<tk2dSpriteAnimator>();
        
        System.Collections.Generic.List<string> skillParam_ = Singleton<LoadingResources>.Instance.skillData[SkillName.Bubble].skilldata[level - 1].skillAttribute;
        number = float.Parse(skillParam_[0]);
        // time is passed on to each bubble as attribute_1.
        time = float.Parse(skillParam_[1]);

        character = conjure.GetComponent<Character>();
        anim.Play("juanzhou1");
        characterSpriteAnimationHelperLWF = conjure.GetComponent<CharacterSpriteAnimationHelperLWF>();
        isover = false;
        isAnim = false;
        // number is a float, so it is converted to the coroutine's int parameter before passing by name.
        StartCoroutine("DartsMuch",(int)number);
        Invoke("Play", 0.5f);
        character.DestoryEvent += new Character.DeathAfter(DestroyEvent);
        // Placed at the caster's held-item position plus a fixed offset.
        transform.localPosition = characterSpriteAnimationHelperLWF.GetHeldItemLocalPosition() + LocalPosition;
    }

    void Update()
    {
        if (!isover)
        {
        }

        
    }

    private void Play()
    {
        anim.Play("juanzhou2");
    }

    private void Over()
    {
        isover = true;
        anim.Play("juanzhou3");
        character.SetNormalState();
        // Leaves half a second for the closing animation before removal.
        Destroy(gameObject, 0.5f);
    }

    private void DestroyEvent()
    {
        isover = true;
        StopCoroutine("DartsMuch");
        anim.Play("juanzhou3");
        Destroy(gameObject, 0.5f);
    }

    void OnDestroy()
    {
        // Drops the death subscription added in Start.
        character.DestoryEvent -= new Character.DeathAfter(DestroyEvent);
    }

    IEnumerator DartsMuch(int num)
    {
        // Each bubble takes 1.0 second: a 0.3 second wait, a 0.2 rise, the spawn, a 0.1 second
        // wait, a drop back, then 0.6 seconds. With number = 3 the scroll closes about 4 seconds
        // after starting, counting the final 1 second wait.
        while (num>0)
        {
            yield return new WaitForSeconds(0.3f);
            character.AnimOfReleseSkill(SkillName.Mine);
            iTween.MoveAdd(gameObject, iTween.Hash("y", 0.2f, "time", 0.1f, "easetype", iTween.EaseType.linear));
            Transform skill = MonoSingleton<AssembleModel>.Instance.Spawner("Bubble", conjure.position + new Vector3(0.1f, 0, 0), Quaternion.identity, string.Empty, "prefabs");
            SkillManager SM = skill.GetComponent<SkillManager>();
            SM.conjure = conjure;
            SM.attribute_1 = time;
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["SlowGun"], transform.position, 1f, false);
            num--;
            yield return new WaitForSeconds(0.1f);
            iTween.MoveAdd(gameObject, iTween.Hash("y", -0.2f, "time", 0.2f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.6f);            
        }
        yield return new WaitForSeconds(1f);
        Over();
        StopCoroutine("DartsMuch");
    }
}
