using UnityEngine;
using System.Collections;

public class BearCrol : MountBaseBehavior
{
    public GameObject attack;
    private GameObject source;
    // Use this for initialization 
    void Start()
    {
        conjure = transform.parent;
        // Placeholder values; Initial overwrites them from mount and skill data.
        mountDuration = 7.0f;
        mountAttackTime = 2.5f;
        mountAcceleratTime = 3.0f;
        mountAddVelocity = 3f;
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
            lastFramePosition = centerPos;

            //update 动画播放速率
            if (isAccerateFinish == false || isAttackAccerateFinish == false)
            {
                mountScriptLWF.lwfSprite.SetTickRate(0.02f);
            }
            else
            {
                mountScriptLWF.lwfSprite.SetTickRate(0.03f);
            }
        }
    }

    protected  override  void  OnDeal()
    {
        base.OnDeal();
    }

    protected override void Initial()
    {
        openEnable=true;
        character = conjure.gameObject.GetComponent<Character>();
        mountScriptLWF.lwfSprite.Play();
        mountScriptLWF.SetOpacity(1);
        // The hit area gets mountAttackTime before it is reread from the skill table below, so it
        // holds the earlier value.
        attack.GetComponent<Bear>().conjure = conjure;
        attack.GetComponent<Bear>().mountAttackTime = mountAttackTime;
        character.JumpEvent += Jump;
        character.RunEvent += Run;
        character.FallDownEvent += FallDown;
        character.MountDeath += OnFinish;
        character.MountCheck += CheckState;
        mountData = mountTools.mountData;
        isAccerateFinish = false;
        isAttackAccerateFinish = true;
        // Set in the last second of the ride so no new attack can start as the mount is leaving.
        OverFlag = false;

        //坐骑持续时间、加速时间和最大速度的获取
        mountDuration = mountData.lastTime;
        mountAcceleratTime = mountData.accelerateTime;
        Debug.Log("skill Level : " + mountTools.skillLevel);
        // Clamped into the Tear table so the level always indexes a valid entry.
        mountTools.skillLevel = Mathf.Clamp(mountTools.skillLevel, 0, Singleton<LoadingResources>.Instance.skillData[SkillName.Tear].skilldata.Count - 1);
        mountAttackTime = float.Parse(Singleton<LoadingResources>.Instance.skillData[SkillName.Tear].skilldata[mountTools.skillLevel].skillAttribute[0]);
        mountAddVelocity = mountData.maxVelocity;
        transform.parent = conjure;
		transform.localPosition = new Vector3(-2.439059f, 2.963309f, 0.02f);
        mountScriptLWF.saddlePosition = transform.parent.FindChild("People");
        character.characterController.center = new Vector3(-0.23f, 1.17f, 0);
        character.characterController.radius = 0.28f;
        character.characterController.height = 4f;

        StartCoroutine("Chronography");
    }

    protected override void Jump()
    {
        if (isAttack == false)
        {
            mountScriptLWF.PlayStartJump();
            isjump = true;
        }
    }

    protected override void Run()
    {
        if (isAttack == false)
        {
            mountScriptLWF.PlayEndJump();
            isjump = false;
        }

    }

    protected override void FallDown()
    {
        if (isAttack == false)
        {
            mountScriptLWF.PlayStartDoubleJump();
            isjump = false;
        }
    }

    protected override void CheckState()
    {
        base.CheckState();
        character.SetNormalFromMount();
    }

    protected override void OnFinish()
    {
        // Stops both coroutines and ends any unfinished boost so the rider's speed is restored
        // whenever the mount ends.
        base.OnFinish();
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
        // A cut-short attack would otherwise leave the hit area active after the mount is gone.
        if (isAttack == true)
        {
            attack.SetActive(false);
            isAttack = false;
        }
        character.JumpEvent -= Jump;
        character.RunEvent -= Run;
        character.FallDownEvent -= FallDown;
        character.MountDeath -= OnFinish;
        character.MountCheck -= CheckState;
        character.characterController.radius = 0.28f;
        character.characterController.height = 2.91f;
        character.characterController.center = new Vector3(-0.18f, 0.59f, 0);
        openEnable=false;
        mountScriptLWF.saddlePosition = transform.FindChild("BabyLooAnimatedSprite").FindChild("SaddlePosition");
        transform.parent = null;
        transform.position = new Vector3(-20, 0, 0);
        mountScriptLWF.lwfSprite.Stop();
    }

    protected override void ReleaseAttack()
    {
        if (openEnable && OverFlag == false)
        {
            // Paired with the EndAccelerate at the end of WaitAttack.
            character.StartAccelerate(mountAddVelocity);
            isAttackAccerateFinish = false;
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["BearRoar"], transform.position, 1.0f, false, 0).transform.parent = transform;

            StartCoroutine("WaitAttack");
            attack.SetActive(true);
        }
    }

    protected void Attack()
    {
        mountScriptLWF.PlayAttackOnce();
    }

    IEnumerator Chronography()
    {
        character.StartAccelerate(mountAddVelocity);
        yield return new WaitForSeconds(0.1f);
        // Split into 0.1 s plus the rest, giving the same total as the accelerate time.
        yield return new WaitForSeconds(mountAcceleratTime - 0.1f);
        character.EndAccelerate(mountAddVelocity);
        isAccerateFinish = true;
        // One second is reserved for the leaving warning; e.g. 7 s ride with 3 s boost waits 3 s
        // here.
        yield return new WaitForSeconds(mountDuration - mountAcceleratTime - 1);
        character.SetMissPetBtn();
        yield return new WaitForSeconds(1);
     
        OverFlag = true;
        character.SetNormalFromMount();
       
    }

    //绝地熊攻击----持续期间加速，结束时减速
    IEnumerator WaitAttack()
    {
        isAttack = true;
        mountScriptLWF.PlayAttack();
        yield return new WaitForSeconds(mountAttackTime);
        character.EndAccelerate(mountAddVelocity);
        isAttack = false;
        isAttackAccerateFinish = true;
        attack.SetActive(false);
        mountScriptLWF.StopAttack();
        mountScriptLWF.PlayRun();
    }





}
