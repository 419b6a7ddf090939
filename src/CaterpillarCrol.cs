using UnityEngine;
using System.Collections;

public class CaterpillarCrol : MountBaseBehavior
{
    private GameObject shit;
    private float mountDecVelocity = 1f;
    // Use this for initialization 
    void Start()
    {
        conjure = transform.parent;
        mountDuration = 6.5f;
        // Placeholder values; Initial reads the real ones from mount and skill data.
        mountAttack = 8.0f;
        mountAcceleratTime = 3.0f;
        mountAddVelocity = 3f;
        shit = PrefabNeeds.prefab["CaterpillarShit"];
    }

    // Update is called once per frame
    void Update()
    {
        if (openEnable)
        {
            Vector3 centerPos = transform.position;
            if (isjump && centerPos.y < lastFramePosition.y)
            {
                FallDown();
            }
            if (isAccerateFinish == false || isAttackAccerateFinish == false)
            {
                mountScriptLWF.lwfSprite.SetTickRate(0.03f);
            }
            else
            {
                mountScriptLWF.lwfSprite.SetTickRate(0.04f);
            }
            lastFramePosition = centerPos;
        }
    }

    protected  override  void  OnDeal()
    {
        base.OnDeal();
    }

    protected override void Initial()
    {
        base.Initial();
        openEnable = true;
        character = conjure.GetComponent<Character>();
        mountScriptLWF.lwfSprite.Play();
        character.JumpEvent += Jump;
        character.RunEvent += Run;
        character.FallDownEvent += FallDown;
        character.MountDeath += OnFinish;
        character.MountCheck += CheckState;
        mountScriptLWF.SetOpacity(1);
        mountData = mountTools.mountData;
        isAccerateFinish = false;
        isAttackAccerateFinish = true;

        //坐骑持续时间、加速时间和最大速度的获取
        mountDuration = mountData.lastTime;
        mountAcceleratTime = mountData.accelerateTime;

        Debug.Log("CaterpillarCrol skill level : " + mountTools.skillLevel);
        mountTools.skillLevel = Mathf.Clamp(mountTools.skillLevel, 0, Singleton<LoadingResources>.Instance.skillData[SkillName.Shit].skilldata.Count - 1);
        // The Shit table's first attribute is the number of drops per attack.
        mountAttack = float.Parse(Singleton<LoadingResources>.Instance.skillData[SkillName.Shit].skilldata[mountTools.skillLevel].skillAttribute[0]);
		mountAddVelocity = mountData.maxVelocity;
        transform.parent = conjure;
        character.characterController.radius = 0.43f;
        character.characterController.height = 3.34f;
        character.characterController.center = new Vector3(-0.18f, 1.0f, 0);
        transform.localPosition = new Vector3(-2.342467f, 3.236813f, 0.02f);
        conjure.position += new Vector3(-0.2f, 0, 0);
        mountScriptLWF.saddlePosition = transform.parent.FindChild("People");
        StartCoroutine("Chronography");
    }

    protected override void Jump()
    {
        base.Jump();
        mountScriptLWF.PlayCrestJump();
        isjump = true;
    }

    protected override void Run()
    {
        base.Run();
        mountScriptLWF.PlayEndJump();
        isjump = false;
    }

    protected override void FallDown()
    {
        base.FallDown();
        isjump = false;
    }

    protected override void CheckState()
    {
        base.CheckState();
        character.SetNormalFromMount();
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        StopCoroutine("Chronography");
        //保证不论在什么时候关闭坐骑仍然能够将character的速度恢复成正常速度
        if (isAccerateFinish == false)
        {
            character.EndAccelerate(mountAddVelocity);
        }
        //又一次类似的判断保证
        if (isAttackAccerateFinish == false)
        {
            character.EndAccelerate(mountAddVelocity);
        }
        character.JumpEvent -= Jump;
        character.RunEvent -= Run;
        character.FallDownEvent -= FallDown;
        character.MountDeath -= OnFinish;
        character.MountCheck -= CheckState;
        character.characterController.radius = 0.28f;
        character.characterController.height = 2.91f;
        character.characterController.center = new Vector3(-0.18f, 0.59f, 0);
        openEnable = false;
        mountScriptLWF.saddlePosition = transform.FindChild("CaterpillarAnimatedSprite").FindChild("SaddlePosition");
        // Stops the drop coroutine, which would otherwise keep spawning after dismount and end the
        // boost a second time.
        StopCoroutine("Attack");
        transform.parent = null;
        transform.position = new Vector3(-20, 0, 0);
        mountScriptLWF.lwfSprite.Stop();
    }

    protected override void ReleaseAttack()
    {
        base.ReleaseAttack();
        if (openEnable)
        {
            character.StartAccelerate(mountAddVelocity);
            isAttackAccerateFinish = false;
            mountScriptLWF.PlayAttackOnce();
            StartCoroutine("Attack");
        }
    }

    IEnumerator Chronography()
    {
        character.StartAccelerate(mountAddVelocity);
        yield return new WaitForSeconds(mountAcceleratTime);
        character.EndAccelerate(mountAddVelocity);
        isAccerateFinish = true;
        yield return new WaitForSeconds(mountDuration - mountAcceleratTime - 1);
        mountScriptLWF.SetOpacity(0.8f);
        character.SetMissPetBtn();
        yield return new WaitForSeconds(1);
        character.SetNormalFromMount();
    }

    IEnumerator Attack()
    {
        // Drops start 0.5 s after release, one every 0.1 s; e.g. 8 drops take about 1.3 s before
        // the boost ends.
        yield return new WaitForSeconds(0.5f);
        float attackNumber = mountAttack;
        while (attackNumber > 0)
        {
            attackNumber--;
            Vector3 v = transform.position;
            //生成这玩意儿
            GameObject thorw = Instantiate(shit, new Vector3(v.x - 0.17f, v.y - 0.7252f, -1.039f), Quaternion.identity) as GameObject;
            // The slow-down amount, 1 here, handed to each drop.
            thorw.GetComponent<CaterpillarShit>().GetSpeed = mountDecVelocity;
            thorw.GetComponent<CaterpillarShit>().Conjure = conjure;
            yield return new WaitForSeconds(0.1f);
        }
        character.EndAccelerate(mountAddVelocity);
        isAttackAccerateFinish = true;
    }
}
