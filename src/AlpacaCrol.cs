using UnityEngine;
using System.Collections;

public class AlpacaCrol : MountBaseBehavior
{
    public GameObject attack;
    private GameObject source;
    // Use this for initialization 
    void Start()
    {
        conjure = transform.parent;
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
            // The animation ticks faster while either the ride boost or the attack boost is still
            // running.
            if (isAccerateFinish == false || isAttackAccerateFinish == false)
            {
                mountScriptLWF.lwfSprite.SetTickRate(0.02f);
            }
            else
            {
                mountScriptLWF.lwfSprite.SetTickRate(0.03f);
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

        // Skill level is clamped into the Rocker table so an out-of-range level cannot index past
        // the end.
        mountTools.skillLevel = Mathf.Clamp(mountTools.skillLevel, 0, Singleton<LoadingResources>.Instance.skillData[SkillName.Rocker].skilldata.Count - 1);
        mountAttack = float.Parse(Singleton<LoadingResources>.Instance.skillData[SkillName.Rocker].skilldata[mountTools.skillLevel].skillAttribute[0]);
		mountAddVelocity = mountData.maxVelocity;

		transform.parent = conjure;
        // Enlarges the rider's collider for the mount; OnFinish restores radius 0.28, height 2.91,
        // center (-0.18, 0.59, 0).
        character.characterController.radius = 0.58f;
        character.characterController.height = 4.0f;
        character.characterController.center = new Vector3(-0.18f, 1.4f, 0);
        transform.localPosition = new Vector3(-2.20041f, 3.237147f, 0.02f);
        // Shifts the rider back 0.6 units to make room for the mount.
        conjure.position += new Vector3(-0.6f, 0, 0);
        mountScriptLWF.saddlePosition = transform.parent.FindChild("People");

        StartCoroutine("Chronography");
    }

    protected override void Jump()
    {
        if (isAttack == false)
        {
            mountScriptLWF.PlayCrestJump();
            isjump = true;
        }
    }

    protected override void Run()
    {
        if (isAttack == false)
        {
            mountScriptLWF.PlayEndJump();
            isjump=false;
        }
    }

    protected override void FallDown()
    {
        if (isAttack == false)
        {
            isjump = false;
        }
    }

    protected override void CheckState()
    {
        character.SetNormalFromMount();
    }

    protected override void OnFinish()
    {
        StopCoroutine("Chronography");
        StopCoroutine("WaitAttack");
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
        mountScriptLWF.saddlePosition = transform.FindChild("AlpacaAnimatedSprite").FindChild("SaddlePosition");
        // Detaches the mount and parks it off screen at x = -20 so it can be reused.
        transform.parent = null;
        transform.position = new Vector3(-20, 0, 0);
        mountScriptLWF.lwfSprite.Stop();
    }

    protected override void ReleaseAttack()
    {
        if (openEnable)
        {
            // This boost is ended at the close of WaitAttack or in OnFinish if cut short.
            character.StartAccelerate(mountAddVelocity);
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["AlpacaRoar"], transform.position, 1.0f, false, 0).transform.parent = transform;
            StartCoroutine("WaitAttack");

        }
    }

    IEnumerator Chronography()
    {
        mountScriptLWF.PlayRun();
        character.StartAccelerate(mountAddVelocity);
        yield return new WaitForSeconds(mountAcceleratTime);
        character.EndAccelerate(mountAddVelocity);
        isAccerateFinish = true;
        // Leaves one second at the end; e.g. duration 7 and boost 3 waits 3 s here, then the
        // warning lasts 1 s.
        yield return new WaitForSeconds(mountDuration - mountAcceleratTime - 1);
        mountScriptLWF.SetOpacity(0.8f);
        character.SetMissPetBtn();
        yield return new WaitForSeconds(1);
        character.SetNormalFromMount();
    }


    //骆马攻击
    IEnumerator WaitAttack()
    {
        //伤害区域
        attack.SetActive(true);
        attack.GetComponent<AlpacaAttack>().conjure = conjure;
        attack.GetComponent<AlpacaAttack>().mountAttackTime = mountAttack;
        isAttackAccerateFinish = false;
        isAttack = true;
        mountScriptLWF.PlayAttack();
        yield return new WaitForSeconds(mountAttack);
        character.EndAccelerate(mountAddVelocity);
        isAttackAccerateFinish = true;
        isAttack = false;
        attack.SetActive(false);
        mountScriptLWF.StopAttack();
        mountScriptLWF.PlayRun();
    }
}
