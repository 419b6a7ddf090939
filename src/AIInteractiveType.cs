/*
 * Drives a computer-controlled runner: once the race starts, each frame it casts short rays right
 * and down from the character, and when a tagged hazard or jump marker is hit it rolls a
 * skill-based chance and starts a coroutine that waits until the object is within a random
 * distance before jumping. Jumps, item use, pet release and the finish are reported through KBEMgr
 * request calls alongside the local Character action. GameManager events set isStartRun and
 * isFinish, which gate the per-frame logic, and Character death and revive events pause and resume
 * it. AISkillLevel and JumpLevel set the odds and timing; they come from AILevel at start or, in
 * TALK mode, from the runner's current rank.
 */
using UnityEngine;

using System.Collections;
public class AIInteractiveType : MonoBehaviour
{
    /// <summary>
    /// Raises the chance of reacting to an obstacle (0.5 + 0.05 per level) and shortens the pet
    /// release delay; overwritten by InitAILevel and CheckAI.
    /// </summary>
    public int AISkillLevel;

    /// <summary>
    /// Sets the distance window in which scheduled jumps fire and the odds of a quick second jump
    /// in IdleCheck.
    /// </summary>
    public int JumpLevel;
    private Character character;

    private CharacterAttribute characterAttribute;

    private CharacterController characterController;

    private TomatoTools tomatoTools;

    private int skillID;
    private int rank;

    private bool isHaveSkill;

    private bool RayDownOpen;

    private bool groundedLastFrame;

    private bool isStartRun;

    private bool isFinish;

    private bool isMountReady;

    private bool isLoadOK;

    private Vector3 positionLastFrame;
    private float stayTime;

    /// <summary>
    /// Last obstacle seen by the rightward ray; RayRightCreat skips a hit on the same transform, so
    /// one object is judged only once until this is cleared.
    /// </summary>
    private Transform rightTarget;

    /// <summary>
    /// Same role as rightTarget for the downward ray used while airborne.
    /// </summary>
    private Transform downTarget;

    /// <summary>
    /// Star modulus that arms a pet release in Update; picked once in Start.
    /// </summary>
    private int starNeed;

    private Transform mainCharacter;

    /// <summary>
    /// Base speed copied from CharacterAttribute.velocity; the rank-based offsets in CheckAI are
    /// always added to this value, not to the current speed, so they never accumulate.
    /// </summary>
    private float initialVelocity;

    public float averageSpeed;

    public float rangeSpeed;

    public float fallMeetDistance;

    public float exceedMeetDistance;

    private int AIKind_1;

    private float lastD;

    private float mSpendTime;

    private float mStartTime;
    private bool mRunFinish;

    /// <summary>
    /// Start point of every ray relative to the character position, shifted slightly up and back so
    /// the ray begins inside the character rather than at its feet.
    /// </summary>
    private static Vector3 rayOffset = new Vector3(-0.07f, 0.2f, 0f);

    private bool groundedCurrentFrame;
    private Vector3 positionCurrentFrame;
    private float d;
    private int currentLevel;
    /// <summary>
    /// Inspector preset 1 to 4; 0 keeps whatever AISkillLevel and JumpLevel were set directly.
    /// </summary>
    public int AILevel;

    private bool AIUpdateFlag;

    private int AICheckTick;

    /// <summary>
    /// Frames between rank checks while AIUpdateFlag is on.
    /// </summary>
    private int AICheckCount = 50;
    private void Awake()
    {
        // Cleared here so OnDestroy skips unsubscribing if Start, which does the subscribing,
        // never ran.
        isLoadOK = false;
    }

    // Use this for initialization
    private void Start()
    {
        this.character = base.GetComponent<Character>();
        this.characterAttribute = base.GetComponent<CharacterAttribute>();
        this.characterController = base.GetComponent<CharacterController>();
        this.tomatoTools = new TomatoTools();
        this.character.CharacterDeath += new Character.DeathAfter(this.DeathEvent);
        this.character.ReviveEvent += new Character.DeathAfter(this.ReviveEvent);
        GameManager.intance.StartRun += new GameManager.GameEvent(this.StartRun);
        GameManager.intance.EndRun += new GameManager.GameEvent(this.EndRun);
        GameManager.intance.ForceToEnd += new GameManager.GameEvent(this.EndRun);
        GameControl.onDisableConnect += new GameControl.NetworkEvent(this.OnDisableConnect);
        this.mainCharacter = CharacterAttributeOfMainPlayer.instance.mainPlayer;
        this.isMountReady = false;
        this.isStartRun = false;
        this.isFinish = false;
        this.groundedLastFrame = true;
        this.RayDownOpen = false;
       
        this.positionLastFrame = Vector3.zero;
        this.stayTime = 0f;

        this.isLoadOK = true;
        mRunFinish = false;

        // starNeed uses AISkillLevel before InitAILevel runs below, so it reflects the inspector
        // value; for AISkillLevel 5 it lies between 70 and 100.
        this.AIKind_1 = this.tomatoTools.GetIntRandom(1, 4);
        this.starNeed = this.GetIntRandom(80 - this.AISkillLevel * 2, 110 - this.AISkillLevel * 2);
        this.averageSpeed = this.characterAttribute.velocity;
        this.rangeSpeed = 0.5f;
        this.fallMeetDistance = 10f;
        this.exceedMeetDistance = 15f;
        this.skillID = 1;
        this.initialVelocity = this.averageSpeed;

        currentLevel = characterAttribute.roleLevel;
        // Applied before InitAILevel, which changes only skill and jump levels, not speed.
        character.characterConstantVelocity = initialVelocity;

        InitAILevel();

        // Set whether to dynamically update the AI level
        // Note, it can't be used in PVP mode
        if (GlobalData.gameModeType == GameModeType.TALK)
            AIUpdateFlag = true;
        else
            AIUpdateFlag = false;
    }

    /// <summary>
    /// Maps AILevel 1 to 4 onto skill and jump levels of 4, 6, 8 and 10; any other value leaves
    /// both unchanged.
    /// </summary>
    private void InitAILevel()
    {

        if (AILevel != 0)
            switch (AILevel)
            {
                case 1:
                    AISkillLevel = 4;
                    JumpLevel = 4;
                    break;
                case 2:
                    AISkillLevel = 6;
                    JumpLevel = 6;
                    break;
                case 3:
                    AISkillLevel = 8;
                    JumpLevel = 8;
                    break;
                case 4:
                    AISkillLevel = 10;
                    JumpLevel = 10;
                    break;
            }
    }


    //AI动态强度控制(根据排名).
    private void CheckAI()
    {
        // Rank 1 slows the runner by 0.25 and rank 4 speeds it up by 0.5, with matching skill
        // levels, so a leading AI eases off and a trailing one catches up; other ranks change
        // nothing.
        switch (CharacterMessage.intance.GetRank(base.transform))
        {
            case 1:
                AISkillLevel = 4;
                JumpLevel = 4;
                character.characterConstantVelocity = -0.25f + initialVelocity;
                break;
            case 2:
                AISkillLevel = 6;
                JumpLevel = 6;
                character.characterConstantVelocity = -0.05f + initialVelocity;
                break;
            case 3:
                AISkillLevel = 8;
                JumpLevel = 8;
                character.characterConstantVelocity = 0.22f + initialVelocity;
                break;
            case 4:
                AISkillLevel = 10;
                JumpLevel = 10;
                character.characterConstantVelocity = 0.5f + initialVelocity;
                break;
        }
    }

    //动态控制速度.
    private IEnumerator CheckSpeed()
    {

        // Same table as CheckAI, applied once per second; the coroutine restarts itself by name at
        // the end, so it runs until EndRun stops all coroutines.
        yield return new WaitForSeconds(1f);
        switch (CharacterMessage.intance.GetRank(base.transform))
        {
            case 1:
                AISkillLevel = 4;
                JumpLevel = 4;
                character.characterConstantVelocity = -0.25f + initialVelocity;
                break;
            case 2:
                AISkillLevel = 6;
                JumpLevel = 6;
                character.characterConstantVelocity = -0.05f + initialVelocity;
                break;
            case 3:
                AISkillLevel = 8;
                JumpLevel = 8;
                character.characterConstantVelocity = 0.22f + initialVelocity;
                break;
            case 4:
                AISkillLevel = 10;
                JumpLevel = 10;
                character.characterConstantVelocity = 0.5f + initialVelocity;
                break;
        }
        base.StartCoroutine("CheckSpeed");
    }

    /// <summary>
    /// Passes the disconnect notice on to the Character.
    /// </summary>
    private void OnDisableConnect()
    {
        character.OnDisableConnect();
    }

    private void StartRun()
    {
        isStartRun = true;
        // Start time for mSpendTime, reported when the Finish trigger is entered.
        mStartTime = Time.time;
    }

    public void EndRun()
    {
        isFinish = true;
        // Also stops any pending jump, pet release or skill coroutines so nothing fires after the
        // race ends.
        base.StopAllCoroutines();
    }

    private IEnumerator IdleCheck(float t)
    {
        yield return new WaitForSeconds(t);
        Jump();
        // Chance of a fast second jump is 0.1 per JumpLevel: at level 4 the roll must exceed 0.6,
        // about 40 percent.
        if (GetFloatRandom(0f, 1f) > 1f - 0.1f * (float)JumpLevel)
        {
            yield return new WaitForSeconds(GetFloatRandom(0.2f, 0.4f));
            Jump();
        }
        else
        {
            yield return new WaitForSeconds(GetFloatRandom(1f, 1.8f));
            Jump();
        }
        // Restarts itself after 1 to 2 seconds, giving a repeating jump loop until coroutines are
        // stopped.
        base.StartCoroutine("IdleCheck", GetFloatRandom(1f, 2f));
    }

    private int GetIntRandom(int x, int y)
    {
        return this.tomatoTools.GetIntRandom(x, y);
    }

    private float GetFloatRandom(float x, float y)
    {
        return this.tomatoTools.GetFloatRandom(x, y);
    }
    // Update is called once per frame
    private void Update()
    {
        groundedCurrentFrame = characterController.isGrounded;
        positionCurrentFrame = base.transform.position;
        // Horizontal gap to the main player, stored in lastD at the end of the frame.
        d = base.transform.position.x - this.mainCharacter.position.x;

        if (!this.isFinish&& this.isStartRun)
        {
            // The rightward ray is cast only on the ground or while falling, so obstacles are not
            // judged while still rising.
            if (this.groundedCurrentFrame || this.characterController.velocity.y < 0f)
            {
                this.RayRightCreat();
            }
            if (!this.groundedCurrentFrame)
            {
                this.RayDownCreat();
            }
            // The +1 offset and the isMountReady latch fire the release once per cycle; with
            // starNeed 90 it fires at starGet 89, re-arms at 99 (remainder 10), and fires again at
            // 179.
            if ((CharacterAttributeOfMainPlayer.instance.starGet + 1) % this.starNeed == 0 && !this.isMountReady)
            {
                base.StartCoroutine("PetRelease");
                this.isMountReady = true;
            }
            if ((CharacterAttributeOfMainPlayer.instance.starGet + 1) % this.starNeed == 10 && this.isMountReady)
            {
                this.isMountReady = false;
            }
            // Exact equality means the character has not moved at all; after a full second stuck
            // it jumps to get free.
            if (this.positionLastFrame == this.positionCurrentFrame)//当位置坐标相同时，计时
            {
                this.stayTime += Time.deltaTime;
                if (this.stayTime >= 1f)
                {
                    this.Jump();
                    this.stayTime = 0f;
                }
            }
            else
            {
                this.positionLastFrame = this.positionCurrentFrame;
                this.stayTime = 0f;
            }
            
            if (AIUpdateFlag)
            {
                AICheckTick++;

                // With AICheckCount 50, CheckAI runs once every 50 frames, so the interval in
                // seconds depends on frame rate.
                if (AICheckTick >= AICheckCount)
                {
                    AICheckTick = 0;
                    CheckAI();
                }
            }
            
        }

        // Kept up to date even before the start or after the finish, so the values are current
        // when the run resumes.
        lastD = d;
        groundedLastFrame = groundedCurrentFrame;
    }
    /// <summary>
    /// Stops pending jumps by name and clears both targets so obstacles met after revive are judged
    /// again.
    /// </summary>
    private void DeathEvent()
    {
        base.StopCoroutine("WaitforOnceJump");
        base.StopCoroutine("WaitforTwiceJump");
        this.rightTarget = null;
        this.downTarget = null;
        this.isStartRun = false;
        this.RayDownOpen = false;
    }

    private void ReviveEvent()
    {
        this.isStartRun = true;
        this.RayDownOpen = false;
    }
    private void RayRightCreat()//地图检测.
    {
        Ray ray = new Ray(base.transform.position + rayOffset, Vector3.right);

        RaycastHit raycastHit;

        // Layer mask shared by all four ray methods; changing it here alone makes the scheduling
        // ray and the distance ray in WaitforOnceJump disagree.
        LayerMask mask = 16896;
        // Looks 3 units ahead, further than the 2.5 used by RayRight, so a jump is scheduled
        // before the obstacle enters the distance window.
        if (Physics.Raycast(ray, out raycastHit, 3f, mask))
        {
            // Hazard tags use JumpOnceChance, AIJump_-1 uses the inverted odds of JumpOnce, and
            // AIJump_1 always schedules a jump.
            if (raycastHit.collider.CompareTag("AIJump_0") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }

            else if (raycastHit.collider.CompareTag("nail") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("wool") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("shit") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("nut") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("mine") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("glue") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("badEgg") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("AIJump_-1") && raycastHit.collider.transform != this.rightTarget)
            {
                this.JumpOnce(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("AIJump_1") && this.rightTarget != raycastHit.collider.transform)
            {
                this.rightTarget = raycastHit.collider.transform;
                base.StartCoroutine("WaitforOnceJump", this.rightTarget.tag);
            }
        }
    }

    private void RayDownCreat()
    {
        Ray ray = new Ray(base.transform.position + rayOffset, Vector3.down);
        RaycastHit raycastHit;
        LayerMask mask = 16896;
        // Used only while airborne; a hit here leads to a second (air) jump via WaitforTwiceJump.
        if (Physics.Raycast(ray, out raycastHit, 1.5f, mask))
        {

            if (raycastHit.collider.CompareTag("nail") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("AIJump_00") && raycastHit.collider.transform != downTarget)
            {
                JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("wool") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("shit") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("nut") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("mine") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("glue") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("badEgg") && raycastHit.collider.transform != this.downTarget)
            {
                this.JumpTwiceChance(raycastHit.collider.transform);
            }
            else if (raycastHit.collider.CompareTag("AIJump_11") && raycastHit.collider.transform != this.downTarget)
            {
                this.downTarget = raycastHit.collider.transform;
                base.StartCoroutine("WaitforTwiceJump", downTarget.tag);
            }
        }
    }


    /// <summary>
    /// Returns the distance to the first hit if it carries the given tag, otherwise the full 2.5
    /// range, which is always above the threshold in WaitforOnceJump for JumpLevel above 0, so
    /// waiting continues.
    /// </summary>
    private float RayRight(string name)
    {
        Ray ray = new Ray(base.transform.position + rayOffset, Vector3.right);
        RaycastHit raycastHit;
        LayerMask mask = 16896;
        if (Physics.Raycast(ray, out raycastHit, 2.5f, mask) && raycastHit.collider.CompareTag(name))
        {
            return raycastHit.distance;
        }
        return 2.5f;
    }

    /// <summary>
    /// Downward counterpart of RayRight with a 1.5 range and 1.5 as the no-hit value.
    /// </summary>
    private float RayDown(string name)
    {
        Ray ray = new Ray(base.transform.position + rayOffset, Vector3.down);
        RaycastHit raycastHit;
        LayerMask mask = 16896;

        if (Physics.Raycast(ray, out raycastHit,1.5f,mask) && raycastHit.collider.CompareTag(name))
        {
            return raycastHit.distance;
        }
        return 1.5f;
    }

    private void JumpOnceChance(Transform value)
    {
        float num = this.GetFloatRandom(0f, 1f);
        // Jump chance is 0.5 + 0.05 x AISkillLevel: 0.7 at level 4, 1.0 at level 10.
        if (num < 0.5f + (float)AISkillLevel* 0.05f)
        {
            base.StartCoroutine("WaitforOnceJump", value.tag);
        }
        // Set even when the roll fails, so a missed roll is not retried on the same object.
        this.rightTarget = value;
    }

    private void JumpOnce(Transform value)
    {
        float num = this.GetFloatRandom(0f, 1f);
        // Inverted test: at level 4 the jump is scheduled only when the roll exceeds 0.7, so
        // higher skill jumps at these markers less often.
        if (num > 0.5f + (float)AISkillLevel * 0.05f)
        {
            base.StartCoroutine("WaitforOnceJump", value.tag);
        }
        this.rightTarget = value;
    }

    private IEnumerator WaitforOnceJump(string name)
    {
        // Trigger distance window: JumpLevel 4 gives 0.36 to 2.02, JumpLevel 10 gives 0.9 to 1.3,
        // so higher levels jump at a steadier distance.
        float t = this.GetFloatRandom((float)JumpLevel*0.09f, 2.5f- (float)JumpLevel * 0.12f);

        float d = RayRight(name);
        // Polls the ray once per frame until the tagged object is within t.
        while (d > t)//前提情况下的可思考距离
        {
            yield return 1;
            d = this.RayRight(name);
        }
        yield return 0;
        this.Jump();
        yield return 0;
        // Cleared after the jump so the next object, or the same one after a miss, can be judged
        // again.
        this.rightTarget = null;
    }

    private void JumpTwiceChance(Transform value)
    {
        float num = this.GetFloatRandom(0f, 1f);
        if (num < 0.5f + (float)AISkillLevel * 0.05f)
        {
            base.StartCoroutine("WaitforTwiceJump", value.tag);
        }
        this.downTarget = value;
    }

    private IEnumerator WaitforTwiceJump(string name)
    {
        // JumpLevel 4 gives 0.24 to 1.26, JumpLevel 10 gives 0.6 to 0.9.
        float t = this.GetFloatRandom((float)this.JumpLevel * 0.06f, 1.5f - (float)this.JumpLevel * 0.06f);

        float d = RayDown(name);
        while (d > t )
        {
            yield return 1;

            d = this.RayDown(name);
        }
        yield return 0;
        // Jump chooses single or double jump itself from isGrounded, so if the character has
        // landed by now it makes a ground jump.
        this.Jump();
    }

    private void Jump()
    {
        // Grounded gives a first jump and opens RayDownOpen; airborne gives the second jump. The
        // network payload starts with "1," or "2," to match, followed by the position.
        if (this.characterController.isGrounded)
        {
            MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(1, (int)this.characterAttribute.dbid, 1, "1," + MonoSingleton<KBEMgr>.Instance.tomato.PosToString(base.transform.position));
            this.character.JumpOnce(0f, 0f, null);
            this.RayDownOpen = true;
        }
        else
        {
            MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(1, (int)this.characterAttribute.dbid, 1, "2," + MonoSingleton<KBEMgr>.Instance.tomato.PosToString(base.transform.position));
            this.character.JumpTwice(0f, null);
            this.RayDownOpen = false;
        }
    }

    private IEnumerator PetRelease()
    {
        // Delay shrinks with skill: level 4 waits 1.6 to 4.8 s, level 10 waits 1.0 to 3.0 s.
        yield return new WaitForSeconds(this.GetFloatRandom(2f - (float)this.AISkillLevel * 0.1f, 6f - (float)this.AISkillLevel * 0.3f));

        MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(4, (int)this.characterAttribute.dbid, 0, string.Empty);
    }

    /// <summary>
    /// Public entry that starts the mount release sequence.
    /// </summary>
    public void MountRel()
    {
        base.StartCoroutine("NetMountRel");
    }

    private IEnumerator NetMountRel()
    {
        base.StartCoroutine("WaitMount");
        // The 0.2 s gap lets the release from WaitMount take effect before WaitMountSkill checks
        // isMount.
        yield return new WaitForSeconds(0.2f);
        base.StartCoroutine("WaitMountSkill");

    }

    private IEnumerator WaitMount()
    {
        // Releases the mount only if not already mounted.
        if (!this.character.isMount)
        {
            this.character.ReleaseMount();
        }
        yield return 1;
    }

    private IEnumerator WaitMountSkill()
    {
        // Fires the mount attack only when mounted and not already attacking.
        if (this.character.isMount && !this.character.isMountAttack)
        {
            this.character.ReleaseMountAttack();
        }
        yield return 1;
    }

    /// <summary>
    /// Sends the skill id chosen in OnTriggerEnter after the random delay; the local skill use goes
    /// through SkillRel.
    /// </summary>
    private IEnumerator SkillReleaseDelay(float t)
    {
        yield return new WaitForSeconds(t);
        MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(3, (int)this.characterAttribute.dbid, 0, this.skillID.ToString());
    }

    /// <summary>
    /// Public entry that starts the retrying skill use.
    /// </summary>
    public void SkillRel(int id)
    {
        base.StartCoroutine("SkillRelease", id);
    }

    private IEnumerator SkillRelease(int id)
    {
        if (!isFinish)
        {
            // If the Character refuses the skill, it retries every 0.1 s by restarting itself
            // until the skill is used or the race ends.
            bool isUsed = this.character.ReleaseSkill(id, 1);
            if (isUsed)
            {
                // Clearing this allows the next propBox to grant a skill.
                isHaveSkill = false;
                yield return 1;
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
                base.StartCoroutine("SkillRelease", id);
            }
        }
        else
        {
            yield return 1;
            base.StopCoroutine("SkillRelease");
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        // One skill at a time: boxes touched while isHaveSkill is set are ignored.
        if (collision.gameObject.CompareTag("propBox") && !this.isHaveSkill)
        {
            this.isHaveSkill = true;
            this.skillID = this.characterAttribute.GetSkillChance();
            base.StartCoroutine("SkillReleaseDelay", this.GetFloatRandom(2f, 5f));
        }

        // Stops the run, measures time since StartRun, and reports id, position, velocity and time
        // in one comma-separated room event.
        if (collision.gameObject.CompareTag("Finish")) 
        {
            isFinish = true;

            mRunFinish = true;

            base.StopAllCoroutines();

            mSpendTime = Time.time - mStartTime;
            MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(13, 
                (int)this.characterAttribute.dbid, 0, string.Empty+ (int)this.characterAttribute.dbid + "," 
                + MonoSingleton<KBEMgr>.Instance.tomato.PosToString(base.transform.position) +","
                +MonoSingleton<KBEMgr>.Instance.tomato.PosToString(this.characterController.velocity)+"," 
                + mSpendTime, -2);
        }
    }

    private void OnTriggerStay(Collider collision)
    {
        // Marks the finish if the Enter event was missed, but sends no report; that is sent only
        // from OnTriggerEnter.
        if (collision.gameObject.CompareTag("Finish") && !this.isFinish)
        {
            isFinish = true;
            base.StopAllCoroutines();
        }

    }

    private void OnDestroy()
    {
        // Unsubscribes only if Start ran and subscribed, using the same handler methods so the
        // removals match.
        if (this.isLoadOK)
        {
            this.character.CharacterDeath -= new Character.DeathAfter(this.DeathEvent);
            this.character.ReviveEvent -= new Character.DeathAfter(this.ReviveEvent);
            GameManager.intance.StartRun -= new GameManager.GameEvent(this.StartRun);
            GameManager.intance.EndRun -= new GameManager.GameEvent(this.EndRun);
            GameManager.intance.ForceToEnd -= new GameManager.GameEvent(this.EndRun);
            GameControl.onDisableConnect -= new GameControl.NetworkEvent(this.OnDisableConnect);
        }
    }
}
