using UnityEngine;
using System.Collections;

public class CarCrol : MountBaseBehavior
{
    private Transform sheel;
    // Use this for initialization 
    void Start()
    {
        conjure = transform.parent;
        // Placeholder values; Initial replaces them from mount data.
        mountDuration = 9.0f;
        mountAcceleratTime = 4.0f;
        mountAddVelocity = 3;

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
        openEnable = true;
        character = conjure.GetComponent<Character>();
        mountScriptLWF.lwfSprite.Play();
        mountScriptLWF.SetOpacity(1);
        character.JumpEvent += Jump;
        character.RunEvent += Run;
        character.FallDownEvent += FallDown;
        character.MountDeath += OnFinish;
        character.MountCheck += CheckState;

        mountData = mountTools.mountData;
        isAccerateFinish = false;
        isAttackAccerateFinish = true;

        //坐骑持续时间、加速时间和最大速度的获取
        mountDuration = mountData.lastTime;
        mountAcceleratTime = mountData.accelerateTime;
		mountAddVelocity = mountData.maxVelocity;
        transform.parent = conjure;
        character.characterController.radius = 0.52f;
        character.characterController.height = 3.34f;
        character.characterController.center = new Vector3(-0.5f, 0.76f, 0);
        transform.localPosition = new Vector3(-2.507595f, 2.938129f, 0f);
        conjure.position += new Vector3(-0.2f, 0, 0);
        mountScriptLWF.saddlePosition = transform.parent.FindChild("People");
        // The car plays its attack animation right on mounting.
        mountScriptLWF.PlayAttack();

        StartCoroutine("Chronography");
    }

    protected override void Jump()
    {
        mountScriptLWF.PlayCrestJump();
        isjump = true;
        
    }

    protected override void Run()
    {
        mountScriptLWF.PlayEndJump();
        isjump = false;
    }

    protected override void FallDown()
    {
        isjump = false;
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
        mountScriptLWF.saddlePosition = transform.FindChild("CarAnimatedSprite").FindChild("SaddlePosition");
        transform.parent = null;
        transform.position = new Vector3(-20, 0, 0);
        mountScriptLWF.CarStopAttack();
        mountScriptLWF.lwfSprite.Stop();
    }

    protected override void ReleaseAttack()
    {
        if (openEnable)
        {
            isAttackAccerateFinish = false;
            character.StartAccelerate(mountAddVelocity);
            StartCoroutine("WaitAttack");
        }
    }

    IEnumerator Chronography()
    {


        character.StartAccelerate(mountAddVelocity);
        yield return new WaitForSeconds(mountAcceleratTime);
        character.EndAccelerate(mountAddVelocity);
        isAccerateFinish = true;
        // Takes off the offset WaitAttack adds; the two must stay equal and opposite.
        transform.localPosition -= new Vector3(-0.08f, 0.238f, 0);
        yield return new WaitForSeconds(mountDuration - mountAcceleratTime - 1);
        character.SetMissPetBtn();
        yield return new WaitForSeconds(1);
        character.SetNormalFromMount();

    }

    IEnumerator WaitAttack()
    {

        mountScriptLWF.CarAttack();
        // Lifts the car for the firing pose; Chronography subtracts the same vector.
        transform.localPosition += new Vector3(-0.08f, 0.238f, 0);
        // 1.3 s wind-up and a further 0.2 s before the shell spawns, 0.1 s after that the boost
        // ends: 1.6 s in all.
        yield return new WaitForSeconds(1.3f);
        mountScriptLWF.CarAttack_Sheel();
        yield return new WaitForSeconds(0.2f);
        // The shell spawns 0.3 below the car at z = -1.1 and is returned to the pool by CarSheel.
        sheel = AssembleModel.Instance.Spawner("CarSheel", new Vector3(transform.position.x, transform.position.y - 0.3f, -1.1f), Quaternion.identity, string.Empty, "prefabs");
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["CarAttack"], transform.position, 1.0f, false, 0).transform.parent = transform;
        // Setting Conjure also moves the shell to the rider's position.
        sheel.GetComponentInChildren<CarSheel>().Conjure = conjure;
        yield return new WaitForSeconds(0.1f);
        character.EndAccelerate(mountAddVelocity);
        isAttackAccerateFinish = true;
        mountScriptLWF.CarStopAttack();

    }




}
