/*
 * Runs one racer in a side-scrolling race. Each frame, Update eases characterVelocity toward
 * targetVelocity, adjusts it for slope, adds clamped gravity and moves the CharacterController. It
 * also turns landing and take-off into StateMachine<Character> state changes. Trigger callbacks
 * turn hazards, belts, potions and finish volumes into deaths, hindrances, slowdowns, boosts or
 * rank animations, while shields, timed protection and a mount can absorb hits. In the PVP modes
 * deaths are reported through KBEMgr and then played locally, but hindrances are only reported and
 * arrive later through ActEvent; other modes play both at once. Start must run first, because it
 * builds the pools and the state machine and subscribes to GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class Character : BaseGameEntity
{

    /// <summary>
    /// One parameterless signature shared by every notification event below. Each event is raised
    /// directly after a null check, so an exception thrown by a subscriber stops the rest of the
    /// method that raised it.
    /// </summary>
    public delegate void DeathAfter();
    /// <summary>
    /// Raised by Refresh, CheckState and ThisPlayerGameEnd, and by EnterTiedState when the racer is
    /// not mounted, so subscribers hear about deaths, hindrances, the end of the race and being
    /// tied.
    /// </summary>
    public event DeathAfter DestoryEvent;
    /// <summary>
    /// Raised whenever the racer comes back into play: by ReBorn, by WaitFree after CrashedBlood,
    /// by InitState after bubble, hook or slip recovery, and by ReturnHeart after dizzy or electric
    /// recovery.
    /// </summary>
    public event DeathAfter ReviveEvent;
    public event DeathAfter JumpEvent;
    public event DeathAfter FallDownEvent;
    public event DeathAfter RunEvent;
    /// <summary>
    /// Raised when a mounted racer takes a hit in place of the rider: in both DeathEvent overloads,
    /// FallDownDie, Leafattack, Dizzy, Electric, EnterTiedState, Slip, Hooked and Bubble.
    /// </summary>
    public event DeathAfter MountCheck;
    /// <summary>
    /// SetNormalFromMount raises this, and ThisPlayerGameEnd and ReturnBackEnd raise it again right
    /// after calling SetNormalFromMount, so in those paths subscribers receive it twice in a row.
    /// </summary>
    public event DeathAfter MountDeath;
    public event DeathAfter CharacterDeath;
    /// <summary>
    /// Raised together with DestoryEvent and CharacterDeath in Refresh, CheckState and
    /// ThisPlayerGameEnd. It is also raised alone whenever a tied racer is released by a tool,
    /// skate or mount change.
    /// </summary>
    public event DeathAfter HeartEvent;
    /// <summary>
    /// Raised only from CheckSkillNormal, and only while stateStyle is something other than Normal.
    /// </summary>
    public event DeathAfter StopSkillEvent;

    /// <summary>
    /// Created in Start and ticked once per frame by SMUpdate in Update. Landing, take-off, jumps,
    /// deaths and revivals switch it. It is null until Start runs, so any state change requested
    /// before Start throws.
    /// </summary>
    private StateMachine<Character> m_pStateMachine;

   /// <summary>
   /// Overwritten by GetComponent in Start. Its velocity and isGrounded, read at the top of Update,
   /// drive landing and take-off detection.
   /// </summary>
   public CharacterController characterController;//角色CharacterController组件
    public  CharacterAnimation characterAnimation;//角色动画管理脚本
    public CharacterRagdoll characterRagdoll;
    /// <summary>
    /// Replaced by a new CharacterNormalAnim, CharacterImpactAnim, CharacterSkateAnim,
    /// CharacterTiedAnim or CharacterPetAnim whenever the look changes. Every animation request
    /// goes through whichever object is current at the time.
    /// </summary>
    private CharacterAnim characterAnim;//获取角色动画接口
    public CharacterAttribute characterAttribute;//角色属性管理器
    public ParticleSystem exhaust;
    /// <summary>
    /// When false, the exhaust is hidden in the air (moved to local z -15 and stopped) and played
    /// again on landing. When true, it keeps playing through jumps.
    /// </summary>
    private bool exhaustJumpAppear;
    private MOUNTID mountID;
    private MountBean mountBean;
    private TomatoTools tomatoTools;
    /// <summary>
    /// Motion per second. x is recomputed from the eased speed each racing frame and y collects
    /// jump speed minus gravity. The whole vector is turned into world space by TransformDirection
    /// and then scaled by deltaTime in Move.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;//行动方向
    /// <summary>
    /// Eased speed actually used for horizontal motion. It moves toward targetVelocity by a
    /// per-second step each frame instead of jumping to it.
    /// </summary>
    private float characterVelocity;//角色速度(实际速度)
    public float characterConstantVelocity;//角色的恒定速度
    private float addAccelerateVelocity;//加速时每秒增加的速度
    private float decAccelerateVelocity;//减速时每秒减少的速度
    /// <summary>
    /// Speed the eased speed heads for, clamped to maxVelocity every racing frame. Outside a
    /// slowdown it copies maybeVelocity. While isDecelerate is set it holds the lower value from
    /// StartDecelerate, and EndDecelerate restores it from maybeVelocity.
    /// </summary>
    private float targetVelocity;//目标速度
    private float maxVelocity;//速度上限
    /// <summary>
    /// Base speed plus active boosts, unaffected by slowdowns. StartAccelerate adds to it and
    /// EndAccelerate subtracts, never leaving it below characterConstantVelocity. Boosts gained
    /// during a slowdown are therefore kept here and take effect when the slowdown ends.
    /// </summary>
    private float maybeVelocity; //应该达到的速度（无视变速）
    /// <summary>
    /// Working value for one frame of easing; it is reloaded from characterVelocity before each
    /// step and copied back afterwards.
    /// </summary>
    private float transitionVelocity;//平滑过渡的速度
    private float jumpOnceSpeed;//一次跳下的初速度
    private float jumpTwiceSpeed;//二次跳下的初速度
    private float accelerateBeltVelocity;//加速带的加速度
    private float decelerateBeltVelocity;//减速带的减速度
    /// <summary>
    /// Copied from CharacterMessage in Initial. Every frame it is subtracted, scaled by deltaTime,
    /// from moveDirection.y.
    /// </summary>
    private float gravity;//重力.
    /// <summary>
    /// Controller velocity stored at the end of the previous frame. It is compared with this
    /// frame's velocity to detect stopping against an obstacle and crossing the 6.5 run-fast
    /// threshold.
    /// </summary>
    protected Vector3 velocityLastFrame;//获取上一帧的速度
    /// <summary>
    /// Paired with the current isGrounded to find edges: false to true is a landing and true to
    /// false is leaving the ground.
    /// </summary>
    private bool groundedLastFrame;//上一帧是否着地
    /// <summary>
    /// Setting either buff property recomputes speed at once. The two combine as
    /// (characterConstantVelocity + AddBuffSpeed) * SubBuffSpeed.
    /// </summary>
    public float AddBuffSpeed{
        get{return addBuffSpeed;}
        set{
            addBuffSpeed = value;
            ApplyBuffSpeedChange();
        }
    }
    public float SubBuffSpeed{
        get{return subBuffSpeed;}
        set{
            subBuffSpeed = value;
            ApplyBuffSpeedChange();
        }
    }
    /// <summary>
    /// Overwrites both maybeVelocity and targetVelocity whether or not a slowdown is active. Belt
    /// or potion boosts held in maybeVelocity and any slowdown target are replaced by the buff
    /// formula.
    /// </summary>
    public void ApplyBuffSpeedChange(){
        // Example: base 6, AddBuffSpeed 2 and SubBuffSpeed 0.5 give (6 + 2) * 0.5 = 4. With no
        // buffs, (6 + 0) * 1 = 6.
        maybeVelocity = (characterConstantVelocity + addBuffSpeed)*subBuffSpeed;
        targetVelocity = maybeVelocity;
    }
    /// <summary>
    /// The setter has three paths. While IsShieldProtect is set (the second after a shield breaks),
    /// writes are ignored and only isProtected is raised. A write of exactly one less than the
    /// count is a shield break: ShieldEvent fires, a one-second blink window starts and the count
    /// drops, while isProtected stays on until the window ends. Any other write stores the value,
    /// clamped at 0, and recomputes isProtected from it.
    /// </summary>
    public int ShieldNum {
        get { return shieldNum; }
        set {
            if(IsShieldProtect){
                isProtected = true;
                return;
            }
            // Example: with 2 shields, ShieldNum-- writes 1, takes this path and starts the
            // window. A second hit inside that second is swallowed by the IsShieldProtect check.
            // When the window ends, ApplyBuffShieldChange sees 1 and keeps isProtected true.
            if(value == shieldNum - 1){//适用于护盾被破坏的增益机制
                // Reached when a protected racer with no shields is hit, because its protection
                // came from ProtectedTimeWait or Refresh: the write of -1 is dropped and nothing
                // changes.
                if(shieldNum <= 0){
                    return;
                }
                if (ShieldEvent != null)
                {
                    ShieldEvent();
                }
                StartCoroutine(StartProtecedTime(1f));
                shieldNum = value;
                // The count never goes below zero.
                if(shieldNum < 0){
                    shieldNum = 0;
                }
            }else{
                // Direct assignments, such as the reset to 0 in Initial or a buff granting several
                // shields at once, land here.
                shieldNum = value;
                if(shieldNum < 0){
                    shieldNum = 0;
                }
                ApplyBuffShieldChange();
            }
        }
    }
    /// <summary>
    /// Makes isProtected depend only on the shield count, so a count of 0 also clears protection
    /// that came from other sources.
    /// </summary>
    public void ApplyBuffShieldChange(){
        if(shieldNum > 0){
            isProtected = true;
        }else{
            isProtected = false;
        }
    }
    /// <summary>
    /// The four flags gate input: JumpOnce, JumpTwice and ReleaseSkill return early while their
    /// flag is false. OperateType values not listed here leave every flag unchanged.
    /// </summary>
    public void ApplyBuffOperateChange(OperateType operateType,bool value){
        switch(operateType){
            case OperateType.JUMPTWO:
                jumpTwoFlag = value;
                break;
            case OperateType.JUMPONE:
                jumpOneFlag = value;
                break;
            case OperateType.SKILLONE:
                skillOneFlag = value;
                break;
            case OperateType.SKILLTWO:
                skillTwoFlag = value;
                 break;
        }
    }
    public Vector3 ServerPos = Vector3.zero;
    public List<Vector3> ServerPosList = new List<Vector3>();
    private Vector3 moveSpeed;
    /// <summary>
    /// Set by UnReachDeal to the spot beyond the finish. ReturnBackEnd places the racer 1 unit
    /// above it.
    /// </summary>
    private Vector3 EndPos = Vector3.zero;
    //FSM相关
    public StateName currentState;//状态机状态名
    /// <summary>
    /// Normal, Impact, Skate or Tied. SetNormalFromMount uses it to choose which animation object
    /// to rebuild, and IsReviewSpeed refuses to end a slowdown while it is Tied.
    /// </summary>
    public StateStyle stateStyle;
    /// <summary>
    /// The hindrance currently applied. Glue also marks being slowed by a surface, and
    /// SetNormalFromTied keeps the hindered animation while it is Glue.
    /// </summary>
    public HeartStyle heartStyle;
    /// <summary>
    /// Set by StartRun and Revive and cleared at a finish volume. It gates speed easing, landing
    /// events, hazard triggers and the position reports in FixedUpdate.
    /// </summary>
    private bool isRacing;//赛跑
    /// <summary>
    /// While true, hazard deaths are refused and hits spend shields instead. It is set by shields,
    /// ProtectedTimeWait, Refresh, ThisPlayerGameEnd and OnDisableConnect.
    /// </summary>
    private bool isProtected;//保护
    /// <summary>
    /// While true, targetVelocity is held by a slowdown: easing drops at decAccelerateVelocity, and
    /// any rise is snapped straight to the target.
    /// </summary>
    private bool isDecelerate;//减速
    public bool isEndRace;//比赛结束
    public bool isCompleteGame = false;//到达终点
    /// <summary>
    /// Respawn point filled by TestEarth, GetLandDownRebornPos, a GetRevivePosition marker or
    /// OnDeath. ReBorn teleports here and DeathTimeWait flies the soul here.
    /// </summary>
    private Vector3 positionOfBron;//死亡区域生成的位置
    private float protectedTime;//每次undead的时间设置
    private float deathTime;//死亡时间
    public bool isMount;
    /// <summary>
    /// Set on entering a belt or a potion boost, so a second one is not stacked before the first is
    /// left. Cleared on exit, or by CheckState and SetNormalFromMount, which undo both belt
    /// effects.
    /// </summary>
    private bool isBelt;
    /// <summary>
    /// Read by DeathBegin. True means the body is hidden (Refresh plus opacity 0) because a ragdoll
    /// replaces it. OutScreenDie, SmashedDie and LaunchBackDie clear it so their death animation
    /// stays visible.
    /// </summary>
    private bool isInvisible;
    /// <summary>
    /// Percentage of a surface slowdown that is resisted. An attribute value of -1 is mapped to 0,
    /// which means no resistance.
    /// </summary>
    private float decAvoidVelocityPlus;//减速抗性
    /// <summary>
    /// Depth captured in Initial. Update, ReBorn and the finish code pin position.z to it, so
    /// motion stays on one plane.
    /// </summary>
    private float deepCharacter;//人物的深度
    private bool isOpeningShield = false;//开启护盾的状态
    /// <summary>
    /// Set after slipping on a banana peel or Jindowin. Slip puts the racer in DeathState, which
    /// skips Update's main block, so this flag keeps gravity and Move running until the controller
    /// reports ground.
    /// </summary>
    private bool isOpenGravity = false;
    public float animPlaySpeed;
    /// <summary>
    /// Set by the rank coroutines once the podium jump ends. From then on Update stops applying
    /// gravity and Move, so iTween's final placement holds.
    /// </summary>
    public bool isfinal = false;

    /// <summary>
    /// Example: Slip sets 25 frames with moveSpeed (2.4, -5); at 60 fps that slides about 25/60 *
    /// 2.4 = 1 unit forward.
    /// </summary>
    private int moveFrame;//移动持续的受击时间，逐渐递减
    private bool isMoveEnable;
    public int rank;
     private Reborn soul;
    private MountTools mount;
    private UnityEngine.Transform mainPlayer;//主角自身transform
    public bool isAIEffect = false;
    /// <summary>
    /// Marks the locally controlled racer. It decides who reports events to the server, who sees
    /// the soul and camera during death, and who updates the star and rank UI.
    /// </summary>
    public bool isPlayer = false;
    /// <summary>
    /// Set by ReleaseMountAttack and cleared by SetNormalFromMount, so a mount can attack once each
    /// time it is summoned.
    /// </summary>
    public bool isMountAttack;
    public BuffMgr mBuffMgr;
    /// <summary>
    /// Invoked each time a shield breaks, before the blink window starts.
    /// </summary>
    public System.Action ShieldEvent;
    public Transform TargetsPool;
    
    private float addBuffSpeed = 0;
    public int shieldNum = 0;//护盾的数量
    /// <summary>
    /// True only inside StartProtecedTime. It makes the ShieldNum setter ignore further hits.
    /// </summary>
    private bool IsShieldProtect = false;

    //角色操作控制
    private bool jumpTwoFlag = true; //除buff之外影响二跳操作
    private bool jumpOneFlag = true;
    private bool skillTwoFlag = true;
    private bool skillOneFlag = true;
    /// <summary>
    /// Multiplier used in ApplyBuffSpeedChange. 1 leaves speed unchanged.
    /// </summary>
    private float subBuffSpeed = 1;
    private Stopwatch sw;//服务器延迟计算器

    #region 使用宝石相关
    public int currentSkillID;//单键发动宝石
    /// <summary>
    /// Pooled mount instance parented to the racer. It is created in Initial only when
    /// characterAttribute.mountBean is set, and ReleaseMount and ReleaseMountAttack use it.
    /// </summary>
    private MountTools mountCurrent;//当前宠物
    #endregion

    #region 减速带有关
    private float heartTick;//有延时的挂机判定计数器
    /// <summary>
    /// Re-set on every physics step while a slowing surface applies. WaitGlueLevel clears it and
    /// checks again 0.2 s later, so moving straight from one patch into an overlapping one keeps
    /// the slowdown.
    /// </summary>
    private bool isTriggerGlue;//在进入减速带后判定是否真的在减速带上
    #endregion

    //药水
    private float PotionSpeedUp;//药水加速

    /// <summary>
    /// Set by UnReachDeal on a racer that is dead at race end. It lets Update keep moving a racer
    /// in DeathState, makes OnDeath ignore later deaths, and lets ReturnBackEnd place the body at
    /// EndPos.
    /// </summary>
    private bool unReachFlag = false;

    /// <summary>
    /// ID, Level and name are working values for LaserDie's lookup into skill data.
    /// </summary>
    private int ID;
    private int Level;
    private SkillName name;
    /// <summary>
    /// Set by DeathEvent only when it receives a nonzero waitTime. It is the delay WaitDeath uses
    /// for animated deaths.
    /// </summary>
    private float waitTimeDeath;//死亡等待时间
    /// <summary>
    /// 1 after a first jump, 2 after a second jump, and 3 after HighJump. JumpTwice checks for 3 to
    /// wait until vertical speed has fallen to 6.
    /// </summary>
    private int jumpStyle;//跳跃类型等
    //物理属性相关操作
    //用于离线操作时二段跳的位置和时间设置
    private float jump2Time;
    private float jump1Time;
    private float skill1Time;
    private List<string> Data = new List<string>();
    private List<string> skillParam = new List<string>();
    #region 绕羊毛绕绳子相关
    public Transform woolReleaser;//羊毛释放者 
    #endregion

    /// <summary>
    /// Set in PVP when DeathTimeWait sends the rebirth request.
    /// </summary>
    private bool ReqReBornFlag;  //是否请求复活
    /// <summary>
    /// Physics-step counter for FixedUpdate. It is reset to 0 on every tenth step.
    /// </summary>
    private int  FTick;   //计数

    /// <summary>
    /// Order matters: characterAttribute and characterController are fetched before InitPool and
    /// Initial read them. The state machine is built after Initial and before the entity is
    /// registered.
    /// </summary>
    void Start()
    {        
        if (mBuffMgr == null)
        {
            mBuffMgr = new BuffMgr(this);
        }
        characterAttribute = GetComponent<CharacterAttribute>();
        characterController = GetComponent<CharacterController>();
        characterAnim = new CharacterNormalAnim();//初始化为普通奔跑状态
        characterAnimation = GetComponent<CharacterAnimation>();
        characterAnimation.UpdateRunSpeed(1f, 1f);
        InitPool();
        Initial();
        SetID(characterAttribute.characterID);//注册ID

        //创建角色的状态机,初始化状态机状态
        m_pStateMachine = new StateMachine<Character>(this);
        m_pStateMachine.SetCurrentState(Character_ReadyState.Instance());
        m_pStateMachine.SetGlobalStateState(Character_GloballState.Instance());
        EntityManager.Instance().RegisterEntity(this);//注册角色到管理类
    }
    #region  开始设置
    /// <summary>
    /// Loads the ragdoll prefab named by roleID, or by npc when roleID is 0, creates its pool and
    /// spawns one copy at (-20, 0, 0). The soul prefab is pooled the same way. tomatoTools comes
    /// from KBEMgr and later turns positions into strings for network messages.
    /// </summary>
    private void InitPool()
    {
        GameObject ragdollGameObject = new GameObject();
        // The ragdoll path uses roleID if it is nonzero and otherwise npc.
        if (characterAttribute.roleID != 0)
        {
            ragdollGameObject = Resources.Load("Ragdoll/Body/" + characterAttribute.roleID) as GameObject;
        }
        else if (characterAttribute.npc != 0)
        {
            ragdollGameObject = Resources.Load("Ragdoll/Body/" + characterAttribute.npc) as GameObject;
        }
        characterRagdoll = ragdollGameObject.GetComponent<CharacterRagdoll>();
        characterRagdoll.CreatePool();
        CharacterRagdoll ragdoll = characterRagdoll.Spawn(new Vector3(-20f, 0, 0));
        ragdoll.clothID = characterAttribute.clothID;
        ragdoll.faceAccessoryID = characterAttribute.faceAccessoryID;
        ragdoll.headAccessoryID = characterAttribute.headAccessoryID;
        ragdoll.Initialize();

        GameObject soulGameObject =  Resources.Load("Soul") as GameObject;
        soul = soulGameObject.GetComponent<Reborn>();
        soul.CreatePool();
        Reborn reborn = soul.Spawn(new Vector3(-20f, 0, 0));

        tomatoTools = MonoSingleton<KBEMgr>.Instance.tomato;
    }
    /// <summary>
    /// Takes the racer's attribute again: a racer set up after its Start (a remote player joining the
    /// race) races with the room's role, levels and mount.
    /// </summary>
    public void ReInitial()
    {
        // Unsubscribing before Initial subscribes again keeps StartRun and KillMyself from being
        // attached twice.
        GameManager.intance.StartRun -= StartRun;
        GameManager.intance.DeathSelf -= KillMyself;
        Initial();
    }
    /// <summary>
    /// Copies jump and gravity tuning from CharacterMessage and speed tuning from
    /// characterAttribute. It zeroes every speed field and flag, builds the mount and exhaust, and
    /// subscribes to GameManager. All speeds start at 0; StartRun gives the first push.
    /// </summary>
    private void Initial()
    {
        GameManager.intance.StartRun += StartRun;
        GameManager.intance.DeathSelf += KillMyself;

        stateStyle = StateStyle.Normal;
        heartStyle = HeartStyle.Null;
        jumpOnceSpeed = CharacterMessage.intance.jumpOnceSpeed;
        jumpTwiceSpeed = CharacterMessage.intance.jumpTwiceSpeed;
        gravity = CharacterMessage.intance.gravity;
        mountBean = characterAttribute.mountBean;

        characterConstantVelocity = characterAttribute.velocity;
        maxVelocity = characterAttribute.maxVelocity;
        addAccelerateVelocity = characterAttribute.addAccelerateVelocity;
        decAccelerateVelocity = characterAttribute.decAccelerateVelocity;
        protectedTime = characterAttribute.invincibleTime;
        deathTime = characterAttribute.deathTime;
        accelerateBeltVelocity = characterAttribute.accelerateBeltVelocity;
        decelerateBeltVelocity = characterAttribute.decelerateBeltVelocity;
        mountID = characterAttribute.mountID;
        decAvoidVelocityPlus = characterAttribute.decAvoidVelocityPlus;
        if (decAvoidVelocityPlus == -1)
        {
            decAvoidVelocityPlus = 0;
        }

        // All four speed fields start at 0, so the racer stands still until StartRun.
        characterVelocity = 0;
        maybeVelocity = 0;
        targetVelocity = 0;
        transitionVelocity = characterVelocity;
        maybeVelocity = characterVelocity;
        // Depth is taken from the current position before anything moves.
        deepCharacter = CacheTransform.position.z;
        positionOfBron = Vector3.zero;
        isRacing = false;
        isProtected = false;
        isDecelerate = false;
        isEndRace = false;
        isCompleteGame = false;
        isMount = false;
        isBelt = false;
        // True here means the first ragdoll death hides the live body.
        isInvisible = true;
        isOpenGravity = false;
        isMoveEnable = false;
        isfinal = false;
        moveFrame = 0;
        moveSpeed = Vector3.zero;
        isAIEffect = false;
        isMountAttack = false;
        mainPlayer = CharacterAttributeOfMainPlayer.instance.mainPlayer;
        // Without mountBean no mount is spawned and mountCurrent stays unset, so ReleaseMount
        // cannot be used.
        if (characterAttribute.mountBean !=null)
        {
            GameObject mountGameObject = Resources.Load("Mount/" + mountID.ToString()) as GameObject;
            mount = mountGameObject.GetComponent<MountTools>();
            mount.CreatePool();
            mountCurrent = mount.Spawn(new Vector3(-20, 0, 0));
            // Parenting makes the mount follow the racer.
            mountCurrent.transform.parent = CacheTransform;
            mountCurrent.mountData = mountBean;
            mountCurrent.skillLevel = characterAttribute.mountSkillLevel;
        }
        if (characterAttribute.exhaustAccessoryID != ExhaustAccessoryID.None)
        {
            exhaust = Instantiate(ResourceLoading.GetInstance().Exhausts[characterAttribute.exhaustAccessoryID]) as ParticleSystem;
            exhaust.transform.parent = CacheTransform.FindChild("RunSmoke");
            exhaust.transform.localPosition = Singleton<LoadingResources>.Instance.costumeExhaustData[characterAttribute.exhaustAccessoryID].inital_pos;
            exhaust.transform.localScale = new Vector3(1, 1, 1);

            //這是判斷斷Jump有沒有拖斷出現
            exhaustJumpAppear = Singleton<LoadingResources>.Instance.costumeExhaustData[characterAttribute.exhaustAccessoryID].appear;
            // Exhausts that do not appear during jumps start hidden (moved to z -15 and stopped);
            // StartRun shows and plays them.
            if (exhaustJumpAppear == false)
            {
                
                exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,-15f);
                GetTail().Stop();
            }
            else
            {
                
                exhaust.gameObject.SetActive(true);
                exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,0.2f);
                exhaust.Play();
            }
        }
        characterController.enabled = true;
        // Goes through the setter's direct path, so shieldNum and isProtected end at 0 and false,
        // unless a shield-break window is still running.
        ShieldNum = 0;

        jumpTwoFlag = true;
        jumpOneFlag = true;
        skillTwoFlag = true;
        skillOneFlag = true;
        unReachFlag = false;
    }

    /// <summary>
    /// Only ever snaps the racer forward. The reported position is applied while racing when the
    /// local x is at or behind it and the gap is at least 2 units; Vector2.Distance ignores z.
    /// Example: local x 10, server x 11.5 keeps the local position; server x 12.5 snaps.
    /// </summary>
    public void UpdateServerPosition(Vector3 pos,float time)
    {
        if(isRacing)
        {
            if (pos != CacheTransform.position)
            {
                if (CacheTransform.position.x <= pos.x && Vector2.Distance(pos,CacheTransform.position) >= 2f)
                {
                    CacheTransform.position  = pos;
                }
            }
        }
    }
    #endregion
    //计算角色移动速度
    private void TestUpdate()
    {
        // Repeats Update's speed easing and gravity without calling Move. JumpOnce and Jump_2 call
        // it several times in a row to replay frames lost to network delay, and each call reuses
        // the current Time.deltaTime.
        bool characterControllerGrounded = characterController.isGrounded;
        if(targetVelocity > maxVelocity )
        {
            targetVelocity = maxVelocity;
        }
        transitionVelocity = characterVelocity;
        if (characterVelocity < targetVelocity)
        {

            transitionVelocity += addAccelerateVelocity * Time.deltaTime;
            if (isDecelerate){
                transitionVelocity = targetVelocity;
            }
        }
        else if (characterVelocity > targetVelocity)
        {
            if (isDecelerate)
            {
                transitionVelocity -= decAccelerateVelocity * Time.deltaTime;
            }
            else
            {
                transitionVelocity -= 0.1f * addAccelerateVelocity * Time.deltaTime;
            }
        }

        characterVelocity = transitionVelocity;
        moveDirection.x = EarthChecking();//角色移动速度
        moveDirection = CacheTransform.TransformDirection(moveDirection);

        if (characterControllerGrounded)
        {//地面判定
            if (moveDirection.y >= -5.0f)//限制地面下降速度
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }
            else
            {
                moveDirection.y = -5.0f;
            }
        }
        else
        {//浮空判定
            if (moveDirection.y >= -20.0f)//限制浮空下降速度
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// The main block runs while the racer is not in DeathState, or while unReachFlag lets a caught
    /// racer keep moving. It eases speed, applies gravity and Move, handles landing and take-off,
    /// toggles run-fast particles, ticks the state machine and pins z. The slip fall, the slide
    /// push, keyboard shortcuts for characterID 1 and mBuffMgr.Update run afterwards whatever the
    /// state.
    /// </summary>
    private void Update()
    {
        // This local Vector3 shadows the float field. It is the controller's measured velocity,
        // while this.characterVelocity is the eased speed.
        Vector3 characterVelocity = characterController.velocity;
        bool characterControllerGrounded = characterController.isGrounded;
        if(currentState != StateName.DeathState||unReachFlag)
        {
            if (isRacing)
            {
                // The clamp is applied each frame, so boosts that push targetVelocity above
                // maxVelocity are capped here, not where they are added.
                if(targetVelocity > maxVelocity )
                {
                    targetVelocity = maxVelocity;
                }
                transitionVelocity = this.characterVelocity;
                // Example: addAccelerateVelocity 10 at 60 fps raises speed by about 0.167 per
                // frame. Speed is not clamped to the target, so the last step can overshoot by up
                // to that amount and is then pulled back by the slower fall below.
                if (this.characterVelocity < targetVelocity)
                {
                    transitionVelocity += addAccelerateVelocity * Time.deltaTime;
                    
                    // During a slowdown any rise jumps straight to the target instead of easing.
                    if (isDecelerate)
                    {
                        transitionVelocity = targetVelocity;
                    }
                }
                else if (this.characterVelocity > targetVelocity)
                {
                    // During a slowdown the drop uses decAccelerateVelocity per second.
                    if (isDecelerate)
                    {
                        transitionVelocity -= decAccelerateVelocity * Time.deltaTime;
                    }
                    else
                    {
                        // Outside a slowdown the speed falls at a tenth of the acceleration rate,
                        // so an ended boost fades gently. Example: rate 10 at 60 fps loses about
                        // 0.0167 per frame.
                        transitionVelocity -= 0.1f*addAccelerateVelocity * Time.deltaTime;
                    }
                }
                this.characterVelocity = transitionVelocity;
                // The slope-adjusted speed replaces x every frame; see EarthChecking.
                moveDirection.x = EarthChecking();//角色移动速度
                moveDirection = CacheTransform.TransformDirection(moveDirection);
                // Animation speed follows the real speed until that speed is 3 or more above base,
                // and from then on it is fed base + 4. Example: with base 6, speed 8.5 feeds 8.5
                // and speed 9 feeds 10.
                if(this.characterVelocity - characterConstantVelocity<3){
                    animPlaySpeed = characterAnimation.UpdateRunSpeed(this.characterVelocity, characterConstantVelocity - 1);
                }else{
                    animPlaySpeed = characterAnimation.UpdateRunSpeed(characterConstantVelocity + 4, characterConstantVelocity - 1);
                }
            }

            
            if(!isfinal)
            {

                // Grounded racers keep gaining downward speed until it passes -5 and is reset to
                // -5. Airborne racers keep falling faster until y drops below -20, after which it
                // stops growing. Example: gravity 30 at 60 fps adds -0.5 per frame.
                if (characterControllerGrounded)
                {//地面判定
                    if (moveDirection.y >= -5.0f)//限制地面下降速度
                    {
                        moveDirection.y -= gravity * Time.deltaTime;
                    }
                    else
                    {
                        moveDirection.y = -5.0f;
                    }
                }
                else
                {//浮空判定
                    if (moveDirection.y >= -20.0f)//限制浮空下降速度
                    {
                        moveDirection.y -= gravity * Time.deltaTime;
                    }
                }



                characterController.Move(moveDirection * Time.deltaTime);
            }


            // Landing and take-off events only fire during a live race, so finish animations do
            // not trigger them.
            if (!isCompleteGame&&isRacing)
            {
                if (!groundedLastFrame)
                {
                    // A landing is when the previous frame was airborne and this one is grounded
                    // while moving down. The exhaust is shown again, the run state starts,
                    // RunEvent fires and the landing position is reported.
                    if (characterControllerGrounded && moveDirection.y < 0.0f)
                    {//落地
                        if (GlobalData.isOpenTX && GetTail() != null )
                        {
                            if (characterAttribute.exhaustAccessoryID == ExhaustAccessoryID.TW1)
                            {
                                GetTail().gameObject.SetActive(true);
                            }
                            GetTail().transform.localPosition = new Vector3(GetTail().transform.localPosition.x,GetTail().transform.localPosition.y, 0.2f);
                            GetTail().Play();
                        }
                        m_pStateMachine.SetCurrentState(Character_RunState.Instance());//落地时切换起跳状态
                        if (RunEvent != null)
                        {
                            RunEvent();
                        }
                        // Reporting rule used throughout: the local player reports its own events.
                        // A racer whose dbid is below 0 or equal to 1, 2 or 3 is reported only by
                        // the client whose PVPSystem says it is master. Every other racer is left
                        // to its own client.
                        if(isPlayer){
                            MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(2,(int)characterAttribute.dbid,1,tomatoTools.PosToString(CacheTransform.position));
                        }
                        else if (characterAttribute.dbid < 0 || characterAttribute.dbid == 1 || characterAttribute.dbid == 2 || characterAttribute.dbid == 3)
                        {
                            if (MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster())
                            {
                                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(2, (int)characterAttribute.dbid, 1, tomatoTools.PosToString(CacheTransform.position));
                            }
                        }
                    }
                }
                else if (groundedLastFrame && !characterControllerGrounded)
                {//起跳
                    // On take-off, exhausts that do not appear during jumps are hidden, and the
                    // TW1 exhaust is also deactivated.
                    if (GlobalData.isOpenTX && GetTail() != null && !exhaustJumpAppear)
                    {
                        exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,-15f);
                        GetTail().Stop();
                        if (characterAttribute.exhaustAccessoryID == ExhaustAccessoryID.TW1)
                        {
                            GetTail().gameObject.SetActive(false);
                        }
                    }
                    // Leaving the ground while moving down means walking off an edge, not jumping.
                    // The falling state starts and y is zeroed so the fall begins from rest. A
                    // jump has positive y here and keeps its jump state.
                    if (moveDirection.y < 0.0f)
                    {//离地判定
                        m_pStateMachine.SetCurrentState(Character_DownState.Instance());//进入落下状态
                        if (FallDownEvent != null)
                        {
                            FallDownEvent();
                        }
                        moveDirection.y = 0;
                    }
                }
                // Forward controller speed dropped to 0 right after moving on the ground, for
                // example when blocked, so the exhaust is hidden.
                if (characterVelocity.x == 0.0f && velocityLastFrame.x > 0.0f && groundedLastFrame)
                {//落地
                    if (GlobalData.isOpenTX && GetTail() != null && !exhaustJumpAppear)
                    {
                        exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,-15f);
                        GetTail().Stop();
                    }
                }
            }
            // Comparing with the previous frame plays or stops the RunFast particles once per
            // crossing of 6.5 in either direction, not every frame.
            if (velocityLastFrame.x < 6.5f && characterVelocity.x >= 6.5f)
            {//奔跑加速状态下播放粒子特效
                CacheTransform.FindChild("RunFast").GetComponent<ParticleSystem>().Play();
            }
            else if (characterVelocity.x < 6.5f && velocityLastFrame.x >= 6.5f)
            {
                CacheTransform.FindChild("RunFast").GetComponent<ParticleSystem>().Stop();
            }


            // The state machine ticks after movement, so states see this frame's grounded change.
            m_pStateMachine.SMUpdate();
            //更新Z轴位置
            CacheTransform.position = new Vector3(CacheTransform.position.x, CacheTransform.position.y, deepCharacter);

            
            // The last-frame values must be stored last, otherwise the edge checks above would
            // compare a frame with itself.
            velocityLastFrame = characterVelocity;
            groundedLastFrame = characterControllerGrounded;
        }

        //开启重力下降
        if(isOpenGravity){
            // Runs outside the main block, so a slipping racer in DeathState still falls. Leaving
            // the ground check in place ends the fall as soon as the controller reports ground
            // after a Move.
            if (characterControllerGrounded)
            {//地面判定
                if (moveDirection.y >= -5.0f)//限制地面下降速度
                {
                    moveDirection.y -= gravity * Time.deltaTime;
                }
                else
                {
                    moveDirection.y = -5.0f;
                }
            }
            else
            {//浮空判定
                if (moveDirection.y >= -20.0f)//限制浮空下降速度
                {
                    moveDirection.y -= gravity * Time.deltaTime;
                }
            }
            characterController.Move(moveDirection * Time.deltaTime);
            if(characterController.isGrounded){
                isOpenGravity = false;
            }
        }
        // Slide push from Slip: each frame moves by moveSpeed * deltaTime until moveFrame reaches
        // 0, then the push switches itself off.
        if (isMoveEnable)
        {
            if (moveFrame > 0)
            {
                moveFrame--;
                characterController.Move(moveSpeed * Time.deltaTime);
            }
            else
            {
                isMoveEnable = false;
            }
        }

        // For characterID 1 only: X gives the same burst and jump as HighJump but leaves jumpStyle
        // at 1.
        if(Input.GetKeyDown(KeyCode.X)&&characterAttribute.characterID == 1){
            moveDirection.x += 2.5f;
            this.characterVelocity += 2.5f;
            EndAccelerate(2.5f);
            JumpOnce(16,0);
        }
        if(characterAttribute.characterID == 1){
            if(Input.GetKeyDown(KeyCode.Alpha1)){
                ReleaseSkill(1);
            }
            if(Input.GetKeyDown(KeyCode.Alpha2)){
                ReleaseSkill(2);
            }
            if(Input.GetKeyDown(KeyCode.Alpha3)){
                ReleaseSkill(3);
            }
            if(Input.GetKeyDown(KeyCode.Alpha4)){
                ReleaseSkill(4);
            }
            if(Input.GetKeyDown(KeyCode.Alpha5)){
                ReleaseSkill(5);
            }
            if(Input.GetKeyDown(KeyCode.Alpha6)){
                ReleaseSkill(6);
            }
            if(Input.GetKeyDown(KeyCode.Alpha7)){
                 // Keys 7, 8 and 9 add a speed buff, a slow buff and a shield buff for 5 seconds,
                 // each with the value passed as a string.
                 mBuffMgr.AddBuff(null,BuffID.ADDSPEED,5,"2");
            }
            if(Input.GetKeyDown(KeyCode.Alpha8)){
                 mBuffMgr.AddBuff(null,BuffID.SUBSPEED,5,"0.1");
            }
             if(Input.GetKeyDown(KeyCode.Alpha9)){
                mBuffMgr.AddBuff(null,BuffID.SHIELD,5,"2");
            }
            if(Input.GetKeyDown(KeyCode.Alpha0)){
                // Key 0 disables both jumps and both skill buttons for 3 seconds through four
                // buffs.
                mBuffMgr.AddBuff(this,BuffID.DISABLEJUMPTWO,3,OperateType.JUMPTWO.ToString());
                mBuffMgr.AddBuff(this,BuffID.DISABLEJUMPONE,3,OperateType.JUMPONE.ToString());
                mBuffMgr.AddBuff(this,BuffID.DISABLESKILLTWO,3,OperateType.SKILLTWO.ToString());
                mBuffMgr.AddBuff(this,BuffID.DISABLESKILLONE,3,OperateType.SKILLONE.ToString());
            }
        }
        // Buffs tick every frame whatever the racer's state, so they also expire while it is dead.
        mBuffMgr.Update();
    }


    //暂时关闭角色逻辑
    public void OnDisableConnect(){
        // Heart zeroes every speed field. StopAllCoroutines cancels blinking, protection, recovery
        // and respawn timers. isProtected is left true, so hits only spend shields until something
        // clears it.
        Heart();
        StopAllCoroutines();
        isProtected = true;
    }
    /// <summary>
    /// 增加速度（加速）
    /// </summary>
    /// <param name="IncreasingSpeed">增加的速度</param>
    public void StartAccelerate(float IncreasingSpeed)
    {
        // During a slowdown the boost is stored in maybeVelocity and only reaches targetVelocity
        // when EndDecelerate copies it. Example: maybe 6 plus a belt of 3 gives 9, and the target
        // becomes 9 at once unless the racer is slowed.
        maybeVelocity += IncreasingSpeed;
        if (!isDecelerate)
        {
            targetVelocity = maybeVelocity;
        }
    }
    /// <summary>
    /// 增加速度（加速）
    /// </summary>
    private void StartAccelerate()
    {
        // Resets the target to plain base speed and drops any stored boosts. During a slowdown it
        // changes nothing.
        if (!isDecelerate)
        {
            maybeVelocity = characterConstantVelocity;
            targetVelocity = maybeVelocity;
        }
    }
    /// <summary>
    /// 减少速度（加速）
    /// </summary>
    /// <param name="IncreasingSpeed">减少的速度</param>
    public void EndAccelerate(float IncreasingSpeed)
    {
        // Removes a boost without going below base. Example with base 6: maybe 9 minus 3 gives 6.
        // Maybe 7 minus 3 has only 1 above base, so it becomes 6, not 4. A maybeVelocity already
        // below base, such as 0 after Heart, is raised to base.
        if (maybeVelocity - characterConstantVelocity >= IncreasingSpeed)
        {
            maybeVelocity -= IncreasingSpeed;
        }
        else
        {
            maybeVelocity = characterConstantVelocity;
        }
        if (!isDecelerate)
        {
            targetVelocity = maybeVelocity;
        }
    }
    /// <summary>
    /// 开始减速
    /// </summary>
    /// <param name="target">减速目标速度</param>
    public void StartDecelerate(float target)
    {
        // Only lowers the target: a value at or above the current targetVelocity is ignored, so
        // the strongest of several overlapping slowdowns wins. maybeVelocity is left alone.
        if (target < targetVelocity)
        {
            targetVelocity = target;
            transitionVelocity = characterVelocity;
            isDecelerate = true;
        }
    }
    /// <summary>
    /// 开始减速
    /// </summary>
    /// <param name="value">减速系数,1.0为停住</param>
    public void StartDecelerateRate(float value)
    {
        // value is the fraction of the current target to remove. Example: 0.25 with target 8 asks
        // for 6, and 1.0 asks for 0. Because it goes through StartDecelerate, 0 or a negative
        // value changes nothing.
        float target = targetVelocity * (1.0f - value);
        StartDecelerate(target);
    }
    /// <summary>
    /// 结束减速
    /// </summary>
    public void EndDecelerate()
    {
        // Ending a slowdown never leaves the racer below base, because maybeVelocity is raised
        // first. There is a single isDecelerate flag, so one call ends every active slowdown at
        // once.
        if(maybeVelocity < characterConstantVelocity){
            maybeVelocity = characterConstantVelocity;
        }
        targetVelocity = maybeVelocity;
        isDecelerate = false;
    }
    /// <summary>
    /// 挂机
    /// </summary>
    public void Heart()
    {
        // Stops the racer dead; isDecelerate is untouched. Only RetrunHeart, StartAccelerate or a
        // revival starts it moving again.
        targetVelocity = 0.0f;
        maybeVelocity = 0.0f;
        transitionVelocity = 0.0f;
        characterVelocity = 0.0f;
    }
    /// <summary>
    /// 挂机结束
    /// </summary>
    public void RetrunHeart()
    {
        // Restarts from speed 2. StartAccelerate then adds base to maybeVelocity, which is 0 after
        // Heart, so the target becomes base unless the racer is slowed. Example: with base 6 the
        // speed eases from 2 up to 6.
        characterVelocity = 2.0f;
        transitionVelocity = 2.0f;
        targetVelocity = 2.0f;
        StartAccelerate(characterConstantVelocity);
    }



    private void OnDestroy()
    {
        // The handlers are removed so GameManager no longer calls into a destroyed racer.
        GameManager.intance.StartRun -= StartRun;
        GameManager.intance.DeathSelf -= KillMyself;
        IDCancle();
        // RemoveAllEntity clears EntityManager's whole registry, not only this racer.
        EntityManager.Instance().RemoveAllEntity();//角色销毁前移除已注册的角色
    }
    private ParticleSystem GetTail()
    {
        // Null when the racer has no exhaust accessory; every caller checks for that.
        return exhaust;
    }
    public void HeadDeal()
    {
        // Replaces any upward speed with a small downward one, so the racer starts to drop on the
        // next frame.
        moveDirection.y = -1.0f;
    }
    private void OnTriggerEnter(Collider collision)
    {//各种碰撞判定
        // Hazards count only while racing, alive and not finished. The finish volume needs only
        // isRacing, and the revive volume needs nothing.
        if (isRacing)
        {
            if (currentState != StateName.DeathState && !isEndRace)
            {
                if (isProtected == false)
                {
                    // AI-controlled racers more than 8 units behind the camera's x ignore these
                    // hazards.
                    if (isAIEffect && transform.position.x < Camera.main.transform.position.x - 8)
                    {
                        //超出屏幕 不触发
                    }
                    else
                    {
                        if (collision.CompareTag("nail"))
                        {
                            // Nails use the Transform overload of DeathEvent, which reads the
                            // nail's GetRevivePosition marker and picks NailBack or NailFont.
                            DeathEvent(DeathStyle.Nail, null, SkillName.Null, collision.transform);
                        }
                        if (collision.CompareTag("ThornsArmor"))//针刺膜碰撞
                        {
                            // ThornsArmor credits the racer that released it as the killer.
                            DeathEvent(DeathStyle.Nail, collision.GetComponent<ThornsArmor_seed>().Releaser, SkillName.ThornsArmor, collision.transform);
                        }
                        if (collision.CompareTag("BananaPal"))
                        {//香蕉皮碰撞
                            BananaPal mBanana = collision.GetComponent<BananaPal>();
                            // The racer stored as conjure on the peel is not affected by its own
                            // peel.
                            if (transform != mBanana.conjure)
                            {
                                mBanana.Disappear();
                                // Keeps gravity running during the slip, because Slip puts the
                                // racer in DeathState.
                                isOpenGravity = true;
                                // 1 is the slip duration that ReturnSlip waits. In PVP the
                                // hindrance is only reported here and is applied when ActEvent
                                // arrives.
                                Heart_NetWorkDone(HeartStyle.Slid, 1f);
                            }
                        }
                        if (collision.CompareTag("Jindowin"))
                        {
                            Jindowin mJindowin = collision.GetComponent<Jindowin>();
                            if (transform != mJindowin.conjure)
                            {
                                isOpenGravity = true;
                                Heart_NetWorkDone(HeartStyle.Slid, 1f);
                            }
                        }
                        if (collision.CompareTag("nut"))
                        {//榛子碰撞
                            LadyBugNut lg = collision.gameObject.GetComponent<LadyBugNut>();
                            // The nut supplies the electric stun duration.
                            Heart_NetWorkDone(HeartStyle.Electric, lg.GetTime);
                        }
                    }
                }
                else
                {
                    // Protected racers spend a shield on nails, nuts and peels. Jindowin and
                    // ThornsArmor cost nothing while protected.
                    if (collision.CompareTag("nut") || collision.CompareTag("nail") || collision.CompareTag("BananaPal"))
                    {
                        ShieldNum--;
                    }
                }
                // Cliffs and belts apply whatever the protection state.
                if (collision.CompareTag("landdown"))
                {//落入悬崖碰撞
                    DeathEvent(DeathStyle.LandDown, null, SkillName.Null, collision.transform);
                }
                // isBelt is shared by both belt kinds and potion boosts, so while one is active,
                // entering another of any kind does nothing.
                if (collision.CompareTag("decelerateBlet") && !isBelt)
                {//减速带碰撞
                    StartDecelerate(decelerateBeltVelocity);
                    isBelt = true;
                }
                if (collision.CompareTag("accelerateBlet") && !isBelt)
                {//加速带碰撞
                    StartAccelerate(accelerateBeltVelocity);
                    isBelt = true;
                }
            }
            // The finish volume ends the race for this racer: z is pinned, movement stops, the
            // exhaust is hidden and the podium animation for the current rank starts.
            if (collision.CompareTag("FinishJump"))//终点碰撞
            {
                CacheTransform.position = new Vector3(CacheTransform.position.x, CacheTransform.position.y, deepCharacter);
                isRacing = false;
                if (GlobalData.isOpenTX && GetTail() != null)
                {
                    exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,-15f);
                    GetTail().Stop();
                    if (characterAttribute.exhaustAccessoryID == ExhaustAccessoryID.TW1)
                    {
                        GetTail().gameObject.SetActive(false);
                    }
                }
                isCompleteGame = true;
                // rank must already be set by GetRankMessage or GetRank. Ranks 1 to 3 jump to the
                // matching child marker "1", "2" or "3"; any rank other than 1 to 4 plays nothing
                // here.
                switch (rank)
                {      
                    case 1:
                        StartCoroutine("FristRank", collision.transform.FindChild("1").position);
                        break;
                    case 2:
                        StartCoroutine("SecondRank", collision.transform.FindChild("2").position);
                        break;
                    case 3:
                        StartCoroutine("ThirdRank", collision.transform.FindChild("3").position);
                        break;
                    case 4:
                        ForthRank();
                        break;

                }
            }

        }
        // Touching a revive volume counts as a FallDown death. DeathEvent still refuses it when
        // the racer is not racing, is dead or has finished.
        if (collision.CompareTag("revive"))
        {
            DeathEvent(DeathStyle.FallDown, null, SkillName.Null, collision.transform);
        }
    }
    private void OnTriggerStay(Collider collision)
    {
        // Runs every physics step while overlapping. The slowdowns below are therefore re-applied
        // again and again, with repeats ignored by StartDecelerate unless lower, and isTriggerGlue
        // is re-set each time, which keeps WaitGlueLevel from releasing the racer.
        if (isRacing)
        {
            if (currentState != StateName.DeathState && !isEndRace)
            {
                if (isProtected != true)
                {//无敌状态
                    if (isAIEffect && transform.position.x < Camera.main.transform.position.x - 8)
                    {
                        //超出屏幕则 不触发
                    }
                    else
                    {
                        // glue.Check decides whether this racer is affected by this patch.
                        if (collision.CompareTag("glue"))
                        {
                            Glue glue = collision.transform.GetComponent<Glue>();
                            if (glue.Check(CacheTransform))
                            {
                                isTriggerGlue = true;
                                heartStyle = HeartStyle.Glue;
                                if (currentState == StateName.RunState)
                                {
                                    GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
                                }
                                // Resistance blends the surface speed toward base speed: slow =
                                // pct / 100 * (base - surface) + surface. Example with base 6 and
                                // glue 2: resistance 25 gives 0.25 * 4 + 2 = 3, resistance 0 gives
                                // 2, and resistance 100 gives 6, which is ignored when the target
                                // is already 6.
                                float slow = decAvoidVelocityPlus / 100 * (characterConstantVelocity - glue.GetSpeed) + glue.GetSpeed;
                                StartDecelerate(slow);
                            }
                        }
                        if (collision.CompareTag("shit")) //触发毛毛虫减速带
                        {
                            CaterpillarShit shit = collision.transform.parent.GetComponent<CaterpillarShit>();
                            if (shit.check(CacheTransform))
                            {
                                isTriggerGlue = true;
                                if (currentState == StateName.RunState)
                                {
                                    GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
                                }
                                heartStyle = HeartStyle.Glue;
                                float slow = decAvoidVelocityPlus / 100 * (characterConstantVelocity - shit.GetSpeed) + shit.GetSpeed;
                                StartDecelerate(slow);
                            }
                        }
                    }
                }
                else
                {

                    if (collision.CompareTag("shit")) //触发毛毛虫减速带
                    {
                        CaterpillarShit shit = collision.transform.parent.GetComponent<CaterpillarShit>();
                        if (shit.check(CacheTransform))
                        {

                        }
                    }
                }
                // These surfaces apply whether or not the racer is protected; only the off-screen
                // AI check skips them.
                if (isAIEffect && transform.position.x < Camera.main.transform.position.x - 8)
                {
                    //超出屏幕 不触发
                }
                else
                {

                    if (collision.CompareTag("decemagic"))
                    {//减速毒雾碰撞
                        Decemagic decemagic = collision.transform.GetComponent<Decemagic>();
                        if (decemagic.Check(CacheTransform))
                        {
                            isTriggerGlue = true;
                            heartStyle = HeartStyle.Glue;
                            if (currentState == StateName.RunState)
                            {
                                GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
                            }
                            // Adds a 10-second DECEMAGIC buff on every physics step while
                            // overlapping. BuffMgr decides how the repeats combine, and leaving
                            // the area removes the buff.
                            Buff bf = mBuffMgr.AddBuff(decemagic.CacheCharacter, BuffID.DECEMAGIC, 10, decemagic.subSpeed);
                        }
                    }
                }
                if (isAIEffect && transform.position.x < Camera.main.transform.position.x - 8)
                {
                    //超出屏幕 不触发
                }
                else
                {
                    if (collision.CompareTag("KeyStand"))
                    {//减速钥匙碰撞
                        KeyStand keyStand = collision.transform.parent.GetComponent<KeyStand>();
                        if (keyStand.Check(CacheTransform))
                        {
                            isTriggerGlue = true;
                            heartStyle = HeartStyle.Glue;
                            if (currentState == StateName.RunState)
                            {
                                GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
                            }
                            Buff bf = mBuffMgr.AddBuff(keyStand.CacheCharacter, BuffID.DECEMAGIC, 10, keyStand.subSpeed);
                        }
                    }
                }
                if (isAIEffect && transform.position.x < Camera.main.transform.position.x - 8)
                {
                    //超出屏幕 不触发
                }
                else
                {
                    if (collision.CompareTag("Potion"))
                    {//加速药水碰撞
                        Potion_flower pot = collision.transform.GetComponent<Potion_flower>();
                        // Check chooses between the potion's two effects. True applies the
                        // SpeedDown buff the same way as decemagic. False gives a one-time SpeedUp
                        // boost, guarded by isBelt.
                        if (pot.Check(CacheTransform))
                        {
                            isTriggerGlue = true;
                            heartStyle = HeartStyle.Glue;
                            if (currentState == StateName.RunState)
                            {
                                GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
                            }
                            Buff bf = mBuffMgr.AddBuff(pot.CacheCharacter, BuffID.DECEMAGIC, 10, pot.SpeedDown);

                        }
                        else if (!isBelt)
                        {
                            // The boost amount is stored so that leaving the potion subtracts
                            // exactly this much.
                            PotionSpeedUp = pot.SpeedUp;
                            StartAccelerate(PotionSpeedUp);
                            isBelt = true;
                        }
                    }
                }
            }
            // Finish handling for a racer still racing and not yet complete. Unlike the enter
            // handler, it does not hide the exhaust, and it resolves an unknown rank.
            if (collision.CompareTag("FinishJump") && !isCompleteGame)
            {
                CacheTransform.position = new Vector3(CacheTransform.position.x, CacheTransform.position.y, deepCharacter);
                isRacing = false;
                isCompleteGame = true;

                switch (rank)
                {
                    case 1:
                        StartCoroutine("FristRank");
                        break;
                    case 2:
                        StartCoroutine("SecondRank");
                        break;
                    case 3:
                        StartCoroutine("ThirdRank");
                        break;
                    case 4:
                        ForthRank();
                        break;
                    default:
                        // A rank outside 1 to 4 is looked up from CharacterMessage by position and
                        // then dispatched the same way.
                        rank = CharacterMessage.intance.GetRank(CacheTransform);
                        switch (rank)
                        {
                            case 1:
                                StartCoroutine("FristRank");
                                break;
                            case 2:
                                StartCoroutine("SecondRank");
                                break;
                            case 3:
                                StartCoroutine("ThirdRank");
                                break;
                            case 4:
                                ForthRank();
                                break;
                        }
                        break;
                }
            }

        }
    }
    private void OnTriggerExit(Collider collision)
    {
        // Unlike the enter handler, belt and potion exits are handled here even while protected,
        // so their speed changes are always undone if the racer is alive and racing.
        if (isRacing && currentState != StateName.DeathState && !isEndRace)
        {
            if(isProtected == false){
                if(isAIEffect && transform.position.x < Camera.main.transform.position.x - 8){
                    //超出屏幕范围 不触发
                }
                else{
                    // Leaving a slowing surface does not end the slowdown at once: WaitGlueLevel
                    // waits 0.2 s and restores speed only if no surface has re-set isTriggerGlue
                    // in the meantime.
                    if(collision.CompareTag("glue")){
                        if(collision.transform.GetComponent<Glue>().Check(CacheTransform)){
                            StartCoroutine("WaitGlueLevel");
                        }
                    }
                    else if (collision.CompareTag("shit")) //触发毛毛虫减速带
                    {
                        StartCoroutine("WaitGlueLevel");
                    }
                }
            }
            // Decemagic, KeyStand and Potion exits also remove the DECEMAGIC buff immediately.
            if (collision.CompareTag("decemagic"))
            {
                StartCoroutine("WaitGlueLevel");
                mBuffMgr.RemoveBuffID(BuffID.DECEMAGIC);
            }
            if (collision.CompareTag("KeyStand"))
            {
                StartCoroutine("WaitGlueLevel");
                mBuffMgr.RemoveBuffID(BuffID.DECEMAGIC);
            }
            if (collision.CompareTag("Potion"))
            {
                StartCoroutine("WaitGlueLevel");
                 mBuffMgr.RemoveBuffID(BuffID.DECEMAGIC);
            }
            // Belt and potion exits undo the speed change and free isBelt only if a boost or belt
            // was recorded on entry.
            if(isBelt){
                if (collision.CompareTag("decelerateBlet"))
                {
                    // The decelerate-belt exit uses IsReviewSpeed, so a tied racer keeps its
                    // slowdown.
                    IsReviewSpeed();
                    isBelt = false;
                }
                if (collision.CompareTag("accelerateBlet"))
                {
                    // Removes the belt boost, never below base; see EndAccelerate.
                    EndAccelerate(accelerateBeltVelocity);
                    isBelt = false;
                }
                if (collision.CompareTag("Potion"))
                {
                    EndAccelerate(PotionSpeedUp);
                    isBelt = false;
                }
            }
        }
    }
    private IEnumerator WaitGlueLevel()
    {
        // Cleared before the wait so a later OnTriggerStay can prove the racer is still on a
        // surface. Several of these coroutines can run at once, and all of them read the same
        // flag.
        isTriggerGlue = false;
        // The 0.2 s grace lets the racer cross seams between adjoining patches without regaining
        // speed.
        yield return new WaitForSeconds(0.2f);
        if(!isTriggerGlue)
        {
            if (currentState == StateName.RunState)
            {
                GetCharacterAnim().SetToRunAnimation(CacheGameObject, true, false);
            }
            heartStyle = HeartStyle.Null;
            IsReviewSpeed();
        }
        // heartTick is zeroed whether or not the slowdown ended.
        heartTick = 0;
    }
    ///////////////////////////////////////////
    #region 判断是否正常
    public bool GetIsNormal()
    {
        // The two halves differ only in isProtected, so this is true whenever the racer is racing,
        // alive and not finished.
        return (GetIsNormalNoProtected() || GetIsNormalProtected());
    }
    public bool GetIsNormalProtected()
    {
        return (isRacing && currentState != StateName.DeathState && !isEndRace && isProtected == true);
    }
    public bool GetIsNormalNoProtected()
    {
        return (isRacing && currentState != StateName.DeathState && !isEndRace && isProtected == false);
    }
    #endregion
    private void IsReviewSpeed()
    {
        // A tied racer keeps its slowdown; SetNormalFromTied ends it.
        if (stateStyle != StateStyle.Tied)
        {
            EndDecelerate();
        }
    }
    /// <summary>
    /// 返回角色当前状态
    /// </summary>
    /// <returns></returns>
    public StateMachine<Character> GetFSM()
    {
        return m_pStateMachine;
    }
    public override bool HandleMessage(Telegram telegram)
    {
        // Telegrams are forwarded to the current state machine state.
        return m_pStateMachine.HandleMessage(telegram);
    }
    /// <summary>
    /// 获取正在使用的角色动画
    /// </summary>
    /// <returns></returns>
    public CharacterAnim GetCharacterAnim()
    {
        // Callers get whichever animation object is current at the time of the call.
        return characterAnim;
    }
    /// <summary>
    /// 获取上一帧速度
    /// </summary>
    /// <returns></returns>
    public Vector3 GetVelocityLastFrame()
    {
        return velocityLastFrame;
    }
    /// <summary>
    /// 获取本帧速度
    /// </summary>
    /// <returns></returns>
    public float GetVelocityCurrentFrame()
    {
        // This returns the eased float speed, while GetVelocityLastFrame returns the controller's
        // Vector3 from the previous frame, so the two are not interchangeable.
        return characterVelocity;
    }
    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="stateName"></param>
    public void ChangeState(StateName stateName)
    {
        // Only records the name; the state machine is not switched. Many checks read currentState,
        // and hindrance and death methods write it directly too.
        currentState = stateName;
    }




    /// <summary>/////////////////////////////////
    /// 开始赛跑
    /// </summary>
    private void StartRun()
    {
        m_pStateMachine.SetCurrentState(Character_RunState.Instance());
        // Starts at half base with base as the target. Example: with base 6 the speed is 3,
        // maybeVelocity goes from 0 to 6, and the speed eases up at addAccelerateVelocity.
        characterVelocity = characterConstantVelocity / 2;
        StartAccelerate(characterConstantVelocity);
        isRacing = true;
        if (GlobalData.isOpenTX && GetTail()!=null)
        {
            
            exhaust.gameObject.SetActive(true);
            GetTail().transform.localPosition = new Vector3(GetTail().transform.localPosition.x,GetTail().transform.localPosition.y, 0.2f);
            GetTail().Play();
        }
    }
    private void Revive()
    {
        // Revival in place at half base. Setting maybeVelocity to half base and then adding
        // another half leaves the target at base. Example: 3 + 3 = 6 with base 6.
        m_pStateMachine.SetCurrentState(Character_RunState.Instance());
        characterVelocity = characterConstantVelocity * 0.5f;
        maybeVelocity = characterConstantVelocity * 0.5f;
        moveDirection = new Vector3(characterConstantVelocity * 0.5f, 0, 0);
        StartAccelerate(characterConstantVelocity * 0.5f);
        isRacing = true;
    }

    /// <summary>
    /// 设置角色排名的消息
    /// 1、当角色到达终点时,触发消息
    /// </summary>
    /// <param name="dbid">角色的dbid</param>
    public void SetRankMessage(int dbid)
    {
        // Sends the dbid, position, controller velocity and elapsed time, joined by commas,
        // through reqTriggerRoomEvent.
        MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(13, dbid, 0, string.Empty + dbid +
                                                            "," + MonoSingleton<KBEMgr>.Instance.tomato.PosToString(CacheTransform.position) +
                                                            "," + MonoSingleton<KBEMgr>.Instance.tomato.PosToString(characterController.velocity) +
                                                            "," + CharacterAttributeOfMainPlayer.instance.GetSpendTime(), -2);
    }
    public void GetRankMessage(int value,Vector3 pos,Vector3 vec){

        // Remote racers more than 5 units from the server position are snapped to it; the local
        // player keeps its own position.
        if ((!isPlayer) && Vector3.Distance(CacheTransform.position,pos) > 5f)
        {
            CacheTransform.position = pos;
        }
        // The received velocity becomes moveDirection before the race ends. The local player also
        // stores the rank and calls GameManager.OnEnd.
        moveDirection = vec;
        ThisPlayerGameEnd();
        rank = value;
        if(isPlayer){
            CharacterAttributeOfMainPlayer.instance.rank = rank;
            GameManager.intance.OnEnd();
        }
    }

    public void GetRank(int value)
    {
        // Sets the rank, tells CharacterMessage the racer has arrived, and ends the race for this
        // racer.
        rank = value;
        CharacterMessage.intance.OnArrival();
        ThisPlayerGameEnd();
    }
    public void UnReachDeal(){
        // Does nothing for a racer whose race has already ended.
        if(!isEndRace){
            // A dead racer has its respawn timer stopped and unReachFlag set. Update then keeps
            // moving it, and the soul flight's ReturnBackEnd can place it later.
            if(currentState == StateName.DeathState){
                StopCoroutine("DeathTimeWait");
                unReachFlag = true;
            }
            ThisPlayerGameEnd();
            Transform end = GameObject.Find("Map/Finish(Clone)").transform;
            // Places the racer past the finish object by 22 - 2 * rank in x and 1.4 lower.
            // Example: rank 1 lands 20 ahead and rank 4 lands 14 ahead.
            CacheTransform.position = new Vector3(end.position.x + (22 - rank * 2), end.position.y - 1.4f, CacheTransform.position.z);
            EndPos = CacheTransform.position;
            if(isPlayer){
                CameraMove_zh.Instance.ForceToEnd();
            }
        }
    }
    private void ThisPlayerGameEnd()
    {
        // Protection and isEndRace are set first so no hazard can kill the racer during the
        // cleanup.
        isProtected = true;
        isEndRace = true;
        if (DestoryEvent != null)
        {
            DestoryEvent();
        }
        if (HeartEvent != null)
        {
            HeartEvent();
        }
        if (CharacterDeath != null)
        {
            CharacterDeath();
        }
        if (isMount)
        {
            SetNormalFromMount();
            if (MountDeath != null)
            {
                MountDeath();
            }

        }

        SetNormalState();
        // The target returns to plain base speed, not maybeVelocity, so remaining boosts are
        // dropped.
        targetVelocity = characterConstantVelocity;
        ShowRoleRankInGame.instance.RoleArriveFinish();
    }
    /// <summary>
    /// 射线检测地面起伏
    /// </summary>
    public float EarthChecking()
    {
        // Casts 1 unit straight down.
        Ray ray = new Ray(CacheTransform.position, Vector3.down);
        RaycastHit hit;
        // 1 << 9 limits the ray to physics layer 9.
        LayerMask mask = 1 << 9;
        if (Physics.Raycast(ray, out hit, 1.0f, mask))
        {
            UnityEngine.Debug.DrawRay(ray.origin, ray.direction);
            if (hit.collider.CompareTag("earth"))
            {//射线检测到地面
                // The tilt of the floor collider, taken from its z rotation, picks the formula.
                float angle = hit.collider.transform.eulerAngles.z;
                //一次项判断
                if (angle > 0 && angle <= 180)
                {
                    // For angles in (0, 180], speed is scaled by cos * 1.2 and capped at the
                    // current speed, so gentle tilts up to about 33.6 degrees lose nothing.
                    // Example at speed 6: 30 degrees gives 6.24, capped to 6; 60 degrees gives
                    // 3.6.
                    return Math.Min(characterVelocity * Mathf.Cos((angle * Mathf.PI) / 180) * 1.2f, characterVelocity);
                }
                else if (angle > 180 && angle < 360)
                {
                    // For angles in (180, 360), speed is divided by cos and capped at 10. Example
                    // at speed 6: 330 degrees gives 6 / 0.866 = 6.93.
                    return Math.Min(characterVelocity / Mathf.Cos((angle * Mathf.PI) / 180), 10);
                }
            }
        }
        // A flat floor at exactly 0 degrees, a floor not tagged earth, or no hit returns the speed
        // unchanged.
        return characterVelocity;
    }
    public void OnDeath(Vector3 postion, int deathstyle, Vector3 rebornPos, int onlyID, int releaser, int skillName)
    {
        // Racers caught by UnReachDeal ignore any later death.
        if (unReachFlag)
        {
            return;
        }
        positionOfBron = rebornPos;
        CacheTransform.position = postion;
        Transform character = null;
        // The loop keeps the last racer whose characterID matches. A releaser of -1 matches none,
        // so the kill is credited to no one.
        for (int i = 0; i < CharacterMessage.intance.character.Count; i++)
        {
            if (CharacterMessage.intance.character[i].GetComponent<CharacterAttribute>().characterID == releaser)
            {
                character = CharacterMessage.intance.character[i];
            }
        }
        DoDeath((DeathStyle)deathstyle, onlyID, character, (SkillName)skillName);
    }

    /// <summary>
    /// 执行不同原因的死亡
    /// </summary>
    /// <param name="deathStyle">死亡类型</param>
    /// <param name="OnlyID">在场景创建该技能的唯一id</param>
    /// <param name="releaser">伤害制造者</param>
    void DoDeath(DeathStyle deathStyle, int OnlyID, Transform releaser, SkillName skillName)
    {
        // Each style has its own branch. Nail has none, because DeathEvent turns it into NailBack
        // or NailFont first, and any other style not listed does nothing.
        if (deathStyle == DeathStyle.NailBack)
        {
            NailBackDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.NailFont)
        {
            NailFrontDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Fire)
        {
            FireDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Catch)
        {
            CatchDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Sheel)
        {
            SheelDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Quake)
        {
            QuakeDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Mine)
        {
            MineDie(OnlyID, releaser, skillName);
        }
        if (deathStyle == DeathStyle.Boom)
        {
            BoomDie(OnlyID, releaser, skillName);
        }
        if (deathStyle == DeathStyle.Physical)
        {
            PhysicalDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Through)
        {
            ThroughDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Laser)  //laser
        {
            LaserDie(releaser, skillName);

        }

        if (deathStyle == DeathStyle.Blowfly)
        {
            BlowflyDie(releaser, skillName);
        }

        if (deathStyle == DeathStyle.Hit)
        {
            HitDie(OnlyID, releaser, skillName);
        }
        if (deathStyle == DeathStyle.CrashedBlood)
        {
            CrashedBlood(OnlyID, releaser, skillName);
        }
        if (deathStyle == DeathStyle.OutScreen)
        {
            OutScreenDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.Smashed)
        {
            SmashedDie(releaser, skillName);
        }
        // FallDown and LandDown share one handler; they differ only in how positionOfBron was
        // chosen.
        if (deathStyle == DeathStyle.FallDown || deathStyle == DeathStyle.LandDown)
        {
            FallDownDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.LaunchBack)
        {
            LaunchBackDie(releaser, skillName, OnlyID);
        }
        if (deathStyle == DeathStyle.Kaqiu)
        {
            KaqiuDie(releaser, skillName);
        }
        if (deathStyle == DeathStyle.ArrowMagic)
        {
            ArrowDie(releaser, skillName);
        }
    }

    /// <summary>
    /// 收到服务器的消息进行死亡状态切换
    /// </summary>
    public void ReceiveServerDeath(DeathStyle deathStyle, Transform releaser, SkillName skillName, int only = 0)
    {
        // -1 is sent when there is no releaser.
        int releaserID = -1;
        if (releaser != null)
        {
            releaserID = releaser.GetComponent<CharacterAttribute>().characterID;

        }
        // In PVP the racer's owner, as described in Update, sends position, style, respawn point,
        // skill id, skill name and releaser, then plays the death locally. Every other client
        // returns here and waits for OnDeath.
        if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
            if (isPlayer)
            {
                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(5, (int)characterAttribute.dbid, 1, tomatoTools.PosToString(CacheTransform.position) + "," + ((int)deathStyle).ToString() + "," +tomatoTools.PosToString(positionOfBron) + "," + only.ToString() + "," + ((int)skillName).ToString()+ "," + releaserID.ToString());
            }
            else
            {
                if (characterAttribute.dbid < 0 || characterAttribute.dbid == 1 || characterAttribute.dbid == 2 || characterAttribute.dbid == 3)
                {
                    if (MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster())
                    {
                        MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(5, (int)characterAttribute.dbid, 1, tomatoTools.PosToString(CacheTransform.position) + "," + ((int)deathStyle).ToString() + "," + tomatoTools.PosToString(positionOfBron) + "," + only.ToString() + "," + ((int)skillName).ToString()+ "," + releaserID.ToString());
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        // Reached outside PVP, or after the report was sent.
        DoDeath(deathStyle, only, releaser, skillName);
    }
    private void KaqiuDie(Transform releaser, SkillName skillName)
    {
        // The effect is parented to the racer; ThroughDie is played 0.1 s later.
        Transform effectTransform = MonoSingleton<AssembleModel>.Instance.Spawner("KaqiuBombEffect", CacheTransform.position + new Vector3(-0.2f, 0.2f, 0) , Quaternion.identity, string.Empty,"prefabs");
        effectTransform.parent = CacheTransform;
        StartCoroutine(WaitThroughDie(releaser,skillName));
    }
    private void ArrowDie(Transform releaser, SkillName skillName)
    {
        UnityEngine.Debug.Log("ArrowDie");
        Transform effectTransform = MonoSingleton<AssembleModel>.Instance.Spawner("ArrowEffect", CacheTransform.position + new Vector3(0f, 0.2f, 0), Quaternion.identity, string.Empty,"prefabs");
        effectTransform.parent = CacheTransform;
        StartCoroutine(WaitThroughDie(releaser,skillName));
    }
    private IEnumerator WaitThroughDie(Transform releaser, SkillName skillName)
    {
        // The short delay lets the effect spawn before the ragdoll takes over.
        yield return new WaitForSeconds(0.1f);
        ThroughDie(releaser,skillName);
    }

    private void BlowflyDie(Transform releaser, SkillName skillName)
    {
        // Ragdoll deaths share one pattern: spawn a dressed ragdoll from the pool at the racer,
        // push it, credit the kill, and enter Character_DeathState.
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_5"], CacheTransform.position, 1f, false, 0f);
        CharacterRagdoll ec = RagdollTurn();
        ec.FlipInAir(new Vector2(4f, 1.0f));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }

    private void ThroughDie(Transform releaser, SkillName skillName)
    {
        // The ragdoll bursts with the Blood2 effect and an impulse of (1, 4).
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_1"], CacheTransform.position, 1f, false, 0f);
        CharacterRagdoll ec = RagdollTurn();
        ec.ExplodeRagdollWithVelocity("Blood2", 5, new Vector2(1f, 4f), 1f, new Vector3(0f, 0f, -0.1f));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }

    private void LaserDie(Transform releaser, SkillName skillName)
    {
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_1"], CacheTransform.position, 1f, false, 0f);
        CharacterRagdoll ec = RagdollTurn();
        ec.ExplodeRagdollWithVelocity("Blood2", 5, new Vector2(1f, 4f), 1f, new Vector3(0f, 0f, -0.1f));
        //星星值被雷达破坏效果
        if (isPlayer)
        {
            // For the local player a laser death also costs stars.
            CharacterControlOfMianPlayer CCOfMP = GetComponent<CharacterControlOfMianPlayer>();

            name = SkillName.LaserMagic;
            // The index into the releaser's skillLevels is the LaserMagic value minus (roleID - 1)
            // * 6, which treats skills as blocks of six per role.
            ID = (int)name - (((int)(releaser.GetComponent<CharacterAttribute>().roleID) - 1) * 6);
            Level = releaser.GetComponent<CharacterAttribute>().skillLevels[ID - 1];
            Data = Singleton<LoadingResources>.Instance.skillData[name].skilldata[Level - 1].skillAttribute;
            // Example: 10 stars with a fraction of 0.3 from the skill data lose 3, leaving 7. A
            // result of 0 or less is raised to 1.
            CCOfMP.starNumbers -= (int)(CCOfMP.starNumbers * float.Parse(Data[1]));
            if (CCOfMP.starNumbers <= 0)
            {
                CCOfMP.starNumbers = 1;
            }
            UIPetEnergyProgress.instance.ProgressNum = CCOfMP.starNumbers;

        }
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    private void PhysicalDie(Transform releaser, SkillName skillName)
    {
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_1"], CacheTransform.position, 1f, false, 0f);
        CharacterRagdoll ec = RagdollTurn();
        ec.ExplodeRagdollWithVelocity("Blood2", 5, new Vector2(3f, 0f), 1f, new Vector3(0f, 0f, -0.1f));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void BoomDie(int OnlyID, Transform releaser, SkillName skillName)
    {
        // Applies only if the skill object still exists in skillLibrary; otherwise no death is
        // played.
        if (CharacterMessage.intance.skillLibrary.ContainsKey(OnlyID) && CharacterMessage.intance.skillLibrary[OnlyID]!=null)
        {
            CharacterMessage.intance.skillLibrary[OnlyID].GetComponent<SkillManager>().CauseDamage();
            CharacterRagdoll ec = RagdollTurn();
            // The backward push is random in [1, 4] and the upward push is fixed at 4.
            float backF = tomatoTools.GetFloatRandom(1, 4);
            float upForce = 4;
            ec.ExplodeRagdollWithVelocity("Blood2", (int)(10), new Vector2(backF, upForce), 1f, new Vector3(0f, 0f, -0.1f));
            CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
            m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
        }
    }
    void MineDie(int OnlyID, Transform releaser, SkillName skillName)
    {
        if (CharacterMessage.intance.skillLibrary.ContainsKey(OnlyID) && CharacterMessage.intance.skillLibrary[OnlyID]!=null)
        {
            CharacterMessage.intance.skillLibrary[OnlyID].GetComponent<SkillManager>().CauseDamage();
            CharacterRagdoll ec = RagdollTurn();
            if (ec != null && tomatoTools != null)
            {
                // Random sideways push in [-2, 2] and upward push in [3, 8].
                float backF = tomatoTools.GetFloatRandom(-2, 2);
                float upForce = tomatoTools.GetFloatRandom(3, 8);
                ec.ExplodeRagdollWithVelocity("Blood3", 4, new Vector2(backF, upForce), 1f, new Vector3(0.1f, 0.72f, -0.1f));
            }
            CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
            m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
        }
    }
    void QuakeDie(Transform releaser, SkillName skillName)
    {
        CharacterRagdoll ec = RagdollTurn();
        // Almost no impulse: the ragdoll just trips.
        ec.TrippedUp(new Vector2(0f, 0.01f));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void SheelDie(Transform releaser, SkillName skillName)
    {
        CharacterRagdoll ec = RagdollTurn();
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void CatchDie(Transform releaser, SkillName skillName)
    {
        CharacterRagdoll ec = RagdollTurn();
        ec.Repelled(new Vector2(0f, 0f));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void FireDie(Transform releaser, SkillName skillName)
    {
        CharacterRagdoll ec = RagdollTurn();
        ec.ReEnqueueHelper();
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void NailFrontDie(Transform releaser, SkillName skillName)
    {
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_5"], CacheTransform.position, 1f, false, 0f);
        CharacterRagdoll ec = RagdollTurn();
        // Front nail deaths push the ragdoll -2 in x and back nail deaths push it +2. Both set
        // isInvisible, so DeathBegin hides the live body.
        ec.Repelled(new Vector2(-2f, 2));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        isInvisible = true;
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void NailBackDie(Transform releaser, SkillName skillName)
    {
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_5"], CacheTransform.position, 1f, false, 0f);
        CharacterRagdoll ec = RagdollTurn();
        ec.Repelled(new Vector2(2f, 2));
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        isInvisible = true;
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    void FallDownDie(Transform releaser, SkillName skillName)
    {
        CharacterRagdoll ec = RagdollTurn();
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        // A mounted racer that falls also tells the mount through MountCheck.
        if (isMount && MountCheck != null)
        {
            MountCheck();
        }
    }
    void HitDie(int OnlyID, Transform releaser, SkillName skillName)
    {
        if (CharacterMessage.intance.skillLibrary.ContainsKey(OnlyID) && CharacterMessage.intance.skillLibrary[OnlyID]!=null)
        {
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Hit_1"], CacheTransform.position, 1f, false, 0f);
            CharacterMessage.intance.skillLibrary[OnlyID].GetComponent<SkillManager>().CauseDamage();
            CharacterRagdoll ec = RagdollTurn();
            // The projectile and the spawned blood are parented to the ragdoll's head with fixed
            // offsets, so they travel with it.
            CharacterMessage.intance.skillLibrary[OnlyID].transform.parent = ec.transform.FindChild("Head").transform;
            Transform BloodEmit = MonoSingleton<AssembleModel>.Instance.Spawner("Blood4", CacheTransform.position + new Vector3(1f, 0f, -0.1f), Quaternion.identity, string.Empty,"prefabs");
            BloodEmit.parent = ec.transform.FindChild("Head").transform;
            BloodEmit.localPosition = new Vector3(-5f, 1f, -0.1f);
            Transform hit75 = MonoSingleton<AssembleModel>.Instance.Spawner("Flash_Hit75", BloodEmit.position + new Vector3(1.451f, 0f, -1f), Quaternion.identity, string.Empty,"prefabs");
            hit75.parent = CharacterMessage.intance.skillLibrary[OnlyID].transform;
            hit75.localPosition = new Vector3(0.7f, -0.19f, -1f);
            CharacterMessage.intance.skillLibrary[OnlyID].transform.localPosition = new Vector3(-0.87f, 0.96f, -1.2f);
            CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
            m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
        }
    }
    void CrashedBlood(int OnlyID, Transform releaser, SkillName skillName)
    {
        if (CharacterMessage.intance.skillLibrary.ContainsKey(OnlyID) && CharacterMessage.intance.skillLibrary[OnlyID]!=null)
        {
            // No ragdoll here. Refresh stops every coroutine, so WaitFree has to be started after
            // it.
            Refresh();
            currentState = StateName.DeathState;
            CharacterMessage.intance.skillLibrary[OnlyID].GetComponent<SkillManager>().CauseDamage();
            iTween.ScaleTo(CacheTransform.FindChild("People").gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(CacheGameObject, iTween.Hash("position", CharacterMessage.intance.skillLibrary[OnlyID].transform.position, "time", 0.5f, "easetype", iTween.EaseType.linear));
            CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
            // After 2 s WaitFree restores the body's scale and revives the racer in place.
            StartCoroutine("WaitFree", 2f);
        }
    }
    void OutScreenDie(Transform releaser, SkillName skillName)
    {
        // Animated deaths play on the live body instead of a ragdoll. isInvisible is cleared so
        // DeathBegin does not hide it, and WaitDeath enters the death state after waitTimeDeath.
        Refresh();
        currentState = StateName.DeathState;
        GetCharacterAnim().SetAnimationDeath(CacheGameObject, DeathStyle.OutScreen);
        isInvisible = false;
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        // waitTimeDeath is the value left by the last DeathEvent that passed a nonzero wait.
        StartCoroutine("WaitDeath", waitTimeDeath);
    }
    void SmashedDie(Transform releaser, SkillName skillName)
    {
        Refresh();
        currentState = StateName.DeathState;
        GetCharacterAnim().SetAnimationDeath(CacheGameObject, DeathStyle.Smashed);
        isInvisible = false;
        CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
        StartCoroutine("WaitDeath", waitTimeDeath);
    }
    void LaunchBackDie(Transform releaser, SkillName skillName, int onlyID)
    {
        if (CharacterMessage.intance.skillLibrary.ContainsKey(onlyID) && CharacterMessage.intance.skillLibrary[onlyID] != null)
        {
            CharacterMessage.intance.skillLibrary[onlyID].GetComponent<SkillManager>().CauseDamage();
            Refresh();
            // Lifts the racer 1.5 units over 1 second before the death animation.
            iTween.MoveAdd(CacheGameObject, iTween.Hash("y", 1.5f, "time", 1, "easetype", iTween.EaseType.linear));
            currentState = StateName.DeathState;
            GetCharacterAnim().SetAnimationDeath(CacheGameObject, DeathStyle.LaunchBack);
            isInvisible = false;
            CharacterAttributeOfMainPlayer.instance.ReceiveKillEventData(releaser, CacheTransform, skillName);
            StartCoroutine("WaitDeath", waitTimeDeath);
        }
    }

    /// <summary>
    /// 发生死亡事件
    /// </summary>
    /// <param name="deathStyle">死亡类型</param>
    /// <param name="releaser">伤害制造者</param>
    /// <param name="onlyID">在场景创建该技能的唯一id</param>
    /// <param name="waitTime">死亡等待时间</param>
    /// <returns>true:死亡,false:无敌相应</returns>
    public bool DeathEvent(DeathStyle deathStyle, Transform releaser, SkillName skillName, float waitTime = 0, int onlyID = 0)
    {
        // Returns true only when the mount absorbs the hit. A real death, a spent shield or being
        // out of the race all return false.
        if(isRacing && !isEndRace && currentState != StateName.DeathState)
        {
            // Mounted: the mount takes the hit and the skill object still runs CauseDamage.
            if (isMount)
            {//骑宠无敌
                if (MountCheck != null)
                {
                    MountCheck();
                }
                if (onlyID != 0 && CharacterMessage.intance.skillLibrary.ContainsKey(onlyID) && CharacterMessage.intance.skillLibrary[onlyID]!=null)
                {
                    CharacterMessage.intance.skillLibrary[onlyID].GetComponent<SkillManager>().CauseDamage();
                }
                return true;
            }
            else
            {
                if (isProtected == false)
                {
                    // With no wait, the respawn point is sampled now, except for CrashedBlood,
                    // which revives in place.
                    if (waitTime == 0)
                    {//马上死
                        if (deathStyle != DeathStyle.CrashedBlood)
                        {
                            TestEarth();//获取复活位置
                        }
                    }
                    else
                    {
                        TestEarth();
                        // Only a nonzero wait overwrites waitTimeDeath; a wait of 0 keeps the
                        // previous value.
                        waitTimeDeath = waitTime;
                    }
                    ReceiveServerDeath(deathStyle, releaser, skillName,onlyID);
                }
                else
                {
                    // Protected: one shield is spent; see the ShieldNum setter. The skill object
                    // still runs CauseDamage.
                    ShieldNum --;
                    if (onlyID != 0 && CharacterMessage.intance.skillLibrary.ContainsKey(onlyID) && CharacterMessage.intance.skillLibrary[onlyID]!=null)
                    {
                        CharacterMessage.intance.skillLibrary[onlyID].GetComponent<SkillManager>().CauseDamage();
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取复活位置
    /// </summary>
    private void TestEarth()
    {
        Ray ray = new Ray(CacheTransform.position, Vector3.down);
        RaycastHit hit;
        LayerMask mask = 1 << 9;
        // Casts up to 20 units down on layer 9.
        if (Physics.Raycast(ray, out hit, 20, mask))
        {
            if (hit.collider.CompareTag("nail"))
            {
                if (hit.collider.GetComponent<GetRevivePosition>())
                {
                    GameObject go = hit.collider.GetComponent<GetRevivePosition>().getPosition;
                    if (go == null)
                    {
                        Debuger.Log(hit.collider.gameObject.transform.position);
                    }
                    // A nail or revive hit that carries GetRevivePosition uses its marker. Without
                    // the component, the code falls through to the default at the end.
                    positionOfBron = go.transform.position;
                    return;
                }
            }
            else if (hit.collider.CompareTag("revive"))
            {
                if (hit.collider.GetComponent<GetRevivePosition>())
                {
                    GameObject go = hit.collider.GetComponent<GetRevivePosition>().getPosition;
                    if (go == null)
                    {
                        Debuger.Log(hit.collider.gameObject.transform.position);
                    }
                    positionOfBron = go.transform.position;
                    return;
                }
            }
            else if (hit.collider.CompareTag("earth") && hit.distance < 1)
            {
                // Earth less than 1 unit below gives the hit point raised by 1.2.
                positionOfBron = hit.point + new Vector3(0, 1.2f, 0);
                return;
            }
        }
        // Default for no hit or far ground: 0.3 above the current position.
        positionOfBron = CacheTransform.position + new Vector3(0, 0.3f, 0);
    }
    /// <summary>
    /// 自我毁灭
    /// </summary>
    /// <param name="value">释放该事件的transform</param>
    /// <param name="distance">释放者的坐标</param>
    /// <param name="range">范围</param>
    /// <param name="deathStyle">死亡模式</param>
    /// <param name="skillName">释放技能名</param>
    void KillMyself(Transform value, Vector3 distance, float range, DeathStyle deathStyle, SkillName skillName)
    {
        // Area death from GameManager.DeathSelf. It skips the racer that caused it and any racer
        // that has finished, and needs the x gap within range.
        if ((CacheTransform != value) && !isCompleteGame)
        {
            if ((distance.x - CacheTransform.position.x) <= range)
            {
                if ((distance.x - CacheTransform.position.x) >= -range)
                {
                    // Sheel also needs the y gap within 1 either way.
                    if (deathStyle == DeathStyle.Sheel)
                    {
                        if ((distance.y - CacheTransform.position.y) <= 1f)
                        {
                            if ((distance.y - CacheTransform.position.y) >= -1)
                            {
                                DeathEvent(deathStyle, value, skillName);
                            }
                        }
                    }
                    else if ((deathStyle == DeathStyle.Fire))
                    {
                        // Fire needs the racer less than 1 below and at most range above the
                        // source. Example with range 3 and source y 0: y 2 dies, y -1 survives and
                        // y 4 survives.
                        if ((CacheTransform.position.y - distance.y) <= range)
                        {
                            if ((CacheTransform.position.y - distance.y) > -1)
                            {
                                DeathEvent(deathStyle, value, skillName);
                            }
                        }
                    }
                    else
                    {
                        DeathEvent(deathStyle, value, skillName);
                    }
                }
            }
        }
    }

    #region 角色的碎片化
    CharacterRagdoll RagdollTurn()
    {
        // Dresses the pooled copy with this racer's cloth and accessories before initializing it.
        CharacterRagdoll ec = characterRagdoll.Spawn(CacheTransform.position);
        ec.clothID = characterAttribute.clothID;
        ec.faceAccessoryID = characterAttribute.faceAccessoryID;
        ec.headAccessoryID = characterAttribute.headAccessoryID;
        ec.Initialize();
        return ec;
    }
    #endregion
    /// <summary>
    /// 获取坠落死亡时的重生点
    /// </summary>
    /// <returns></returns>
    Vector3 GetLandDownRebornPos()
    {
        // Default respawn point 15 units above the racer.
        Vector3 rebonpos = CacheTransform.position + new Vector3(0, 15, 0);
        Ray ray = new Ray(CacheTransform.position, Vector3.up);
        RaycastHit hit;
        LayerMask mask = 1 << 9;
        // Casts 50 units up on layer 9.
        if (Physics.Raycast(ray, out hit, 50, mask))
        {
            if (hit.collider.CompareTag("earth"))
            {
                // Earth overhead within 5 units in x gives a point 3 above it. Example: a racer at
                // y -8 under earth at y 2 respawns at y 5.
                if (Mathf.Abs(hit.point.x - CacheTransform.position.x)<5)
                {
                    rebonpos = hit.point + new Vector3(0, 3, 0);                    
                }

            }
        }
        else
        {
            // With nothing overhead the respawn point is 10 units up.
            rebonpos = CacheTransform.position + new Vector3(0, 10, 0);
        }
        return rebonpos;
    }
    public bool DeathEvent(DeathStyle deathStyle, Transform releaser, SkillName skillName, Transform value)
    {
        // Overload used by trigger hazards, with value being the hazard's own Transform.
        if (!isEndRace && currentState != StateName.DeathState && isRacing)
        {
            #region 掉死亡
            // Falls ignore the mount and protection and always count as deaths while racing; value
            // must carry GetRevivePosition for a FallDown.
            if (deathStyle == DeathStyle.FallDown)
            {
                GameObject go = value.GetComponent<GetRevivePosition>().getPosition;
                if (go == null)
                {
                    Debuger.LogError(value.position);
                }
                positionOfBron = go.transform.position;
                ReceiveServerDeath(DeathStyle.FallDown, releaser, skillName);
                return true;
            }
            else if (deathStyle == DeathStyle.LandDown)
            {
                // A cliff death searches upward for ground to respawn on.
                positionOfBron = GetLandDownRebornPos();
                ReceiveServerDeath(DeathStyle.LandDown, releaser, skillName);
                return true;
            }
            #endregion
            // Mounted: the hazard object is destroyed, except nails, which stay in place.
            if (isMount)
            {//骑宠无敌
                if (MountCheck != null)
                {
                    MountCheck();
                }
                if (deathStyle != DeathStyle.Nail)
                {
                    Destroy(value.gameObject);
                }

                return true;
            }
            else
            {
                if (isProtected == false)
                {
                    // AI racers off-screen survive hits they did not get from the main player.
                    if (releaser != mainPlayer && isAIEffect)
                    {
                        if (transform.position.x < Camera.main.transform.position.x - 8)
                        {
                            return false;
                        }
                    }
                    // Only Nail is handled here; any other style returns true without a death.
                    switch (deathStyle)
                    {
                        case DeathStyle.Nail:
                            GameObject go = value.GetComponent<GetRevivePosition>().getPosition;
                            if (go == null)
                            {
                                Debuger.LogError(value.position);
                            }
                            positionOfBron = go.transform.position;
                            // Racer left of the nail gives NailBack, otherwise NailFont.
                            if (transform.position.x < value.position.x)
                            {
                                ReceiveServerDeath(DeathStyle.NailBack, releaser, skillName);
                            }
                            else
                            {
                                ReceiveServerDeath(DeathStyle.NailFont, releaser, skillName);
                            }
                            break;
                    }
                    // true means the hit was handled; for Nail it means a death was started.
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
    }
    private IEnumerator WaitFree(float time)
    {
        yield return new WaitForSeconds(time);
        // The shrink from CrashedBlood is undone.
        CacheTransform.FindChild("People").localScale = new Vector3(1, 1, 1);
        isDecelerate = false;
        moveDirection.y = 0;
        // The revival in place starts at half base and accelerates to base, as in StartRun.
        characterVelocity = characterConstantVelocity / 2;
        targetVelocity = 0;
        maybeVelocity = 0;
        transitionVelocity = 0;
        StartAccelerate(characterConstantVelocity);
        if (ReviveEvent != null)
        {
            ReviveEvent();
        }
        // Clears the protection Refresh set, with no blinking window.
        isProtected = false;
        m_pStateMachine.SetCurrentState(Character_DownState.Instance());
    }
    /// <summary>
    /// 死亡延迟播放
    /// </summary>
    public void DeathBegin()
    {
        // Ragdoll deaths hide the live body here; animated deaths cleared the flag, so their body
        // stays visible.
        if (isInvisible)
        {
            Refresh();
            characterAnimation.SetCharacterOpacity(0f);
        }
        // The flag is restored so the next ragdoll death hides the body again.
        isInvisible = true;
        // Started after Refresh because Refresh stops all coroutines.
        StartCoroutine("DeathTimeWait");
    }
    /// <summary>
    /// 改变计数器
    /// </summary>
    private void Refresh()
    {
        // Shared cleanup for deaths: hide the exhaust, notify listeners, stop every coroutine,
        // zero the targets and reset style and animation.
        if (GlobalData.isOpenTX && GetTail() != null)
        {
            exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,-15f);
            GetTail().Stop();
            if (characterAttribute.exhaustAccessoryID == ExhaustAccessoryID.TW1)
            {
                GetTail().gameObject.SetActive(false);
            }
        }
        if (DestoryEvent != null)
        {
            DestoryEvent();
        }
        if (HeartEvent != null)
        {
            HeartEvent();
        }
        if (CharacterDeath != null)
        {
            CharacterDeath();
        }
        // This also cancels blinking, protection windows, glue timers and recovery coroutines that
        // were running.
        StopAllCoroutines();
        characterController.Move(Vector3.zero);
        // characterVelocity itself is left as it was; only the targets are zeroed.
        targetVelocity = 0;
        maybeVelocity = 0;
        transitionVelocity = 0;
        isDecelerate = false;
        // Protection stays on until ReBorn's timer or WaitFree clears it.
        isProtected = true;
        isTriggerGlue = false;
        heartStyle = HeartStyle.Null;
        stateStyle = StateStyle.Normal;
        characterAnim = new CharacterNormalAnim();
        // The name label is made fully transparent; ReBorn restores it.
        CacheTransform.FindChild("People").FindChild("DisplayName").GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 0);
    }
    /// <summary>
    /// 受伤事件（达到护盾保护值）
    /// </summary>
    /// <param name="value">伤害类型</param>
    private void HurteEvent(int value)
    {
        characterAnim = new CharacterNormalAnim();
    }
    /// <summary>
    /// 重生
    /// </summary>
    public void ReBorn()
    {
        // Back to normal looks, visible again, at positionOfBron on the racer's depth.
        characterAnim = new CharacterNormalAnim();
        characterAnim.SetToRunAnimation(CacheGameObject, false, true);
        CacheTransform.FindChild("People").FindChild("DisplayName").GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 1f);
        characterAnimation.SetCharacterOpacity(1f);
        // positionOfBron must have been filled by the death path, otherwise the racer lands at the
        // origin's x and y.
        CacheTransform.position = new Vector3(positionOfBron.x, positionOfBron.y, deepCharacter);
        moveDirection.y = 0;
        characterVelocity = 0;
        targetVelocity = 0;
        maybeVelocity = 0;
        transitionVelocity = 0;
        isDecelerate = false;
        // protectedTime seconds of blinking invincibility start before the speed-up.
        StartCoroutine("ProtectedTimeWait", protectedTime);
        StartAccelerate(characterConstantVelocity);
        if (ReviveEvent != null)
        {
            ReviveEvent();
        }
        if (GlobalData.isOpenTX && GetTail() != null)
        {
            exhaust.transform.localPosition = new Vector3(exhaust.transform.localPosition.x,exhaust.transform.localPosition.y,0.2f);
            GetTail().Play();
            if (characterAttribute.exhaustAccessoryID == ExhaustAccessoryID.TW1)
            {
                GetTail().gameObject.SetActive(true);
            }
        }
        // The falling state makes the next landing switch to running through Update.
        m_pStateMachine.SetCurrentState(Character_DownState.Instance());
    }
    #region 满足技能配方的一跳，包括禁用起跳功能的召唤
    //超高跳起跳
        public void HighJump()
        {
        // Adds 2.5 to speed now, while EndAccelerate takes 2.5 off maybeVelocity (not below base),
        // so the burst fades back. The speed change happens even if jumpOneFlag blocks the jump.
        moveDirection.x += 2.5f;
        characterVelocity += 2.5f;
        EndAccelerate(2.5f);
        JumpOnce(16, 0);
        // jumpStyle 3 makes JumpTwice wait until vertical speed drops to 6.
        jumpStyle = 3;
        }
     //高跳起跳
        public void ShortJump()
        {
        // A smaller burst of 1 and a jump speed of 13; jumpStyle stays 1.
        moveDirection.x += 1f;
        characterVelocity += 1f;
        EndAccelerate(1f);
        JumpOnce(13, 0);
        }
    #endregion

    /// <summary>
    /// 一连跳的第一跳
    /// </summary>
    /// <param name="time">在服务器上消耗的时间</param>
    public void JumpOnce(float jumpSpeed = 0,float time = 0,string posStr = null)
    {
        // Disabled by DISABLEJUMPONE buffs through ApplyBuffOperateChange.
        if(!jumpOneFlag){
            return;
        }
        // A jumpSpeed of 0 means the configured jumpOnceSpeed.
        if (jumpSpeed == 0)
        {
            jumpSpeed = jumpOnceSpeed;
        }
        // No ground check: the first jump is refused only while dead.
        if (currentState != StateName.DeathState)
        {
            m_pStateMachine.SetCurrentState(Character_JumpOneState.Instance());//播放起跳动画
            moveDirection.y = jumpSpeed;
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["CharacterJump"], CacheTransform.position, 1.0f, false, 0f);
            if (isMount && JumpEvent != null)
            {
                JumpEvent();
            }
            jumpStyle = 1;
            // A nonzero time replays frames lost to delay. The height they would have gained is
            // summed and added to the position, and y is then set to jumpTwiceSpeed.
            if(time != 0)
            {
                //超过时间 模拟跳跃
                int lostFrame = Mathf.CeilToInt((time + GlobalData.NetTripTime)*0.025f);
                float lostHeight = 0;
                for (int i = 0; i < lostFrame;i ++)
                {
                    TestUpdate();
                    lostHeight += moveDirection.y * Time.deltaTime;
                }
                moveDirection.y = jumpTwiceSpeed;
                DateSetting.SetPositionY(CacheTransform, CacheTransform.position.y + lostHeight);
            }
        }
    }
    #region 一连跳第二次跳
    public void JumpTwice(float time = 0,string posStr = null)
    {
        if(!jumpTwoFlag){
            return;
        }
        // Refused during a second jump or while dead; nothing here requires being airborne.
        if (currentState != StateName.JumpTwiceState && currentState != StateName.DeathState)
        {
            // After HighJump the second jump waits until the controller's vertical speed is at
            // most 6.
            if(jumpStyle == 3){
                if(characterController.velocity.y <= 6.0f){
                    Jump_2(time,posStr);
                }
            }
            else{
                Jump_2(time,posStr);
            }
        }
    }
    private void Jump_2(float time = 0,string posStr = null)
    {
        // Mounted racers raise JumpEvent; unmounted ones spawn the JumpAnim effect below them.
        m_pStateMachine.SetCurrentState(Character_JumpTwoState.Instance());//进入二段跳状态
        moveDirection.y = jumpTwiceSpeed;
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["CharacterJump"], CacheTransform.position, 1.0f, false, 0f);
        if (isMount)
        {
            if (JumpEvent != null)
            {
                JumpEvent();
            }
        }
        else
        {
            MonoSingleton<AssembleModel>.Instance.Spawner("JumpAnim", CacheTransform.position - new Vector3(0.3f, 0.3f, 0), Quaternion.identity, string.Empty,"prefabs");
        }
        jumpStyle = 2;
        
        // Catch-up for delayed input: snaps to posStr if given, then replays the lost frames with
        // real Move calls instead of adding height directly as JumpOnce does.
        if(time != 0)
        {
            //超过时间 模拟跳跃
            if(posStr != null){

                CacheTransform.position = MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(posStr);
            }
            // Same frame count as JumpOnce: ceil((time + NetTripTime) * 0.025).
            int lostFrame = Mathf.CeilToInt((time + GlobalData.NetTripTime)*0.025f);
            float lostHeight = 0;
            for (int i = 0; i < lostFrame;i ++)
            {
                TestUpdate();
                characterController.Move(moveDirection * Time.deltaTime);
            }
        }
    }
    #endregion
    /// <summary>
    /// 开始减速（用于发售技能减速）
    /// </summary>
    public void SkillBtnDecelerationStart()
    {
        // Slows to 1 with the glue look while racing and alive.
        if (isRacing && currentState != StateName.DeathState && !isEndRace)
        {
            StartDecelerate(1f);
            heartStyle = HeartStyle.Glue;
            if(currentState == StateName.RunState)
            {
                GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
            }
        }
    }
    /// <summary>
    /// 结束减速（用于发售技能减速）
    /// </summary>
    public void SkillBtnDecelerationEnd()
    {
        // Restores the run animation and speed unless the racer is tied.
        if (isRacing && currentState != StateName.DeathState && !isEndRace)
        {
            if(currentState == StateName.RunState)
            {
                GetCharacterAnim().SetToRunAnimation(CacheGameObject, true, false);
            }
            heartStyle = HeartStyle.Null;
            IsReviewSpeed();
        }
    }
    #region 释放宝石
    /// <summary>
    /// 释放宝石
    /// </summary>
    /// <param name="skillID">宝石id</param>
    public bool ReleaseSkill(int skillID,int buttonID = 1)
    {
        // && binds tighter than ||, so button 1 checks skillOneFlag and button 2 checks
        // skillTwoFlag. Other button ids ignore both flags.
        if(buttonID == 1 && !skillOneFlag || buttonID == 2 && !skillTwoFlag){
            return false;
        }
        if (currentState != StateName.DeathState)
        {
            // A racer with both roleID and npc set triggers SkillManager twice. Returns true while
            // alive, even if neither is set.
            if (characterAttribute.roleID != 0)
            {
                CharacterMessage.intance.SkillManager(characterAttribute.roleID, skillID, CacheTransform);
            }
            if (characterAttribute.npc != 0)
            {
                CharacterMessage.intance.SkillManager(characterAttribute.npc, skillID, CacheTransform);
            }
            return true;
        }
        return false;
    }
    #endregion   
    public void CheckSkillNormal(){
        //再次切换常态动画
        if(StopSkillEvent != null && stateStyle != StateStyle.Normal){
            StopSkillEvent();
        }
    }
    /// <summary>
    /// 技能动画(释放完)
    /// </summary>
    /// <param name="currentSkill">技能枚举</param>
    public void AnimOfReleseSkill(SkillName currentSkill)
    {
        // Chainsaw and Skateboard switch style after StopSkillEvent. Charge and Electric change
        // nothing, and Glove switches style without StopSkillEvent. Any other skill just plays the
        // tool animation and sound.
        if (currentSkill == SkillName.Chainsaw)
        {
            CheckSkillNormal();
            EnterToolsState();
        }
        else if (currentSkill == SkillName.Skateboard)
        {
            CheckSkillNormal();
            EnterSkateState();
        }
        else if (currentSkill == SkillName.Charge)
        {
            
        }
        else if (currentSkill == SkillName.Electric)
        {
            
        }
        else if(currentSkill == SkillName.Glove){
            EnterToolsState();
        }
        else
        {
            GetCharacterAnim().SetToToolsAnimation(CacheGameObject);
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Spear"], CacheTransform.position, 1.0f, false, 0f);
        }
    }
    #region 阻碍技能动画
    /// <summary>
    /// 攻击动画
    /// </summary>
    private void EnterToolsState()
    {

        // A mounted racer only records the style, and SetNormalFromMount rebuilds the matching
        // animation later. Entering Impact frees a tied racer.
        if (isMount == false)
        {
            if (stateStyle == StateStyle.Tied)
            {
                SetNormalFromTied();
                if (HeartEvent != null)
                {
                    HeartEvent();
                }
            }
            characterAnim = new CharacterImpactAnim();
            GetCharacterAnim().SetToRunAnimation(CacheGameObject, false, false);
        }
        stateStyle = StateStyle.Impact;
    }
    /// <summary>
    /// 滑板动画
    /// </summary>
    private void EnterSkateState()
    {
        // Same rules as EnterToolsState, but for the skate style.
        if (isMount == false)
        {
            if (stateStyle == StateStyle.Tied)
            {
                SetNormalFromTied();
                if (HeartEvent != null)
                {
                    HeartEvent();
                }
            }
            characterAnim = new CharacterSkateAnim();
            GetCharacterAnim().SetToRunAnimation(CacheGameObject, false, false);
        }
        stateStyle = StateStyle.Skate;
    }
    #endregion
    /// <summary>
    /// 阻碍事件(分析是与服务器互动还是单机互动)
    /// </summary>
    /// <param name="HS">阻碍类型</param>
    /// <param name="num">阻碍时间参数</param>
    /// <param name="num_Copy">阻碍动作位移参数</param>
    /// <param name="onlyID">只读宝石ID，用于网络阻碍</param>
    /// <param name="id">代表服务器的id，用于网络阻碍</param>
    public void Heart_NetWorkDone(HeartStyle HS,float num, float num_Copy = 0, int onlyID = 0, long id = 0)
    {
        // In PVP the hindrance is only reported, using the same ownership rule as landing reports;
        // ActEvent applies it when it comes back. Other modes apply it locally at once.
        if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
            if (isPlayer)
            {
                MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(7, (int)characterAttribute.dbid, 0, tomatoTools.PosToString(CacheTransform.position) + "," + ((int)HS).ToString() + "," + num.ToString() + "," + num_Copy.ToString() + "," + id.ToString(), onlyID);
            }
            else
            {
                if (characterAttribute.dbid < 0 || characterAttribute.dbid == 1 || characterAttribute.dbid == 2 || characterAttribute.dbid == 3)
                {
                    if (MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster())
                    {
                        MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(7, (int)characterAttribute.dbid, 0, tomatoTools.PosToString(CacheTransform.position) + "," + ((int)HS).ToString() + "," + num.ToString() + "," + num_Copy.ToString() + "," + id.ToString(), onlyID);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            ActEvent(CacheTransform.position,(int)HS,num,num_Copy,onlyID);
        }
    }
    /// <summary>
    /// 解析服务器发来的阻碍事件
    /// </summary>
    /// <param name="hs">类型</param>
    public void ActEvent(Vector3 pos,int hs,float num, float num_Copy, int onlyID, long id = 0)
    {
        // Most styles move the racer to the reported position first; Slid, Leafattack, the silence
        // styles and Messfiled do not. Messfiled leaves heartStyle unchanged.
        HeartStyle tempHS = (HeartStyle)hs;
        switch (tempHS)
        {
            case HeartStyle.Null:
                break;
            case HeartStyle.Electric:
                heartStyle = tempHS;
                CacheTransform.position = pos;
                Electric(num);
                break;
            case HeartStyle.Dizzy:
                heartStyle = tempHS;
                CacheTransform.position = pos;
                Dizzy(num);
                break;
            case HeartStyle.Wool:
                heartStyle = tempHS;
                CacheTransform.position = pos;
                EnterTiedState(num, onlyID, id);
                break;
            case HeartStyle.Slid:
                heartStyle = tempHS;
                Slip(num);
                break;
            case HeartStyle.GoBack:
                heartStyle = tempHS;
                CacheTransform.position = pos;
                Hooked(num, num_Copy, onlyID, (int)id);
                break;
            case HeartStyle.Bubble:
                heartStyle = tempHS;
                CacheTransform.position = pos;
                Bubble(num, onlyID, id);
                break;
            case HeartStyle.Leafattack://落叶挂机
                heartStyle = tempHS;
                Leafattack(num,num_Copy, id);
                break;
            case HeartStyle.Silentmagic:
            case HeartStyle.SuperSilent:
                heartStyle = tempHS;
                SilentAttack(tempHS,num,id);
                break;
            case HeartStyle.Messfiled:
                MessAttack(num,id);
                break;
        }
    }
    private void MessAttack(float time,long id)
    {
         // GetTarget finds racers only in PVP, and Practice targets itself. In other modes the
         // target is null and nothing happens.
         Transform cacheTarget = GetTarget(id);
        if(GlobalData.gameModeType == GameModeType.Practice){
            cacheTarget = CacheTransform;
        }
        if (cacheTarget != null)
        {
            // The effect is spawned only if BuffMgr accepted the buff.
            Buff buff = mBuffMgr.AddBuff(null,BuffID.MESSOPERATE,time);
            if(buff != null){
               Transform t = MonoSingleton<AssembleModel>.Instance.Spawner("MessfiledEffect", cacheTarget.position + new Vector3(0.0f, 0.2f, 0), Quaternion.identity, string.Empty,"prefabs");
               t.parent = cacheTarget;
               t.GetComponent<MessfiledEffect>().Play(time,this);
            }
        }
    }
    private void SilentAttack(HeartStyle hs,float level,long id)
    {
        // level is a 1-based index into skill data, and values of 0 or less are treated as 1.
        if(level <= 0){
            level = 1;
        }
        // The two skills store their durations at different offsets in the attribute list.
        if(hs == HeartStyle.Silentmagic){
             skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Silentmagic].skilldata[(int)level - 1].skillAttribute;
             jump2Time = float.Parse(skillParam[0]);
             jump1Time = float.Parse(skillParam[1]);
             skill1Time = float.Parse(skillParam[2]);
        }else if(hs == HeartStyle.SuperSilent){
            // SuperSilent also clamps the level to 1..50.
            level = Mathf.Clamp(level,1,50);
            skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.SuperSilent].skilldata[(int)level - 1].skillAttribute;
            jump2Time = float.Parse(skillParam[1]);
            jump1Time = float.Parse(skillParam[2]);
            skill1Time = float.Parse(skillParam[3]);
        }
        Transform cacheTarget = GetTarget(id);
        if(GlobalData.gameModeType == GameModeType.Practice){
            cacheTarget = CacheTransform;
        }
        // The local player gets a BuffExplain object showing the durations, even if no target is
        // found.
        if(isPlayer){
            GameObject go = Instantiate(Resources.Load("Prefab/MonkeyKing/SuperSilent/BuffExplain") as GameObject,transform.position,Quaternion.identity) as GameObject;
            BuffExplain buffE = go.GetComponent<BuffExplain>();
            buffE.jump2Time = jump2Time;
            buffE.jump1Time = jump1Time;
            buffE.skill1Time = skill1Time;
        }
        if (cacheTarget != null)
        {
               Transform t = MonoSingleton<AssembleModel>.Instance.Spawner("SilentmagicEffect", cacheTarget.position + new Vector3(0.0f, 0.2f, 0), Quaternion.identity, string.Empty,"prefabs");
               t.parent = cacheTarget;
               UnityEngine.Debug.Log("SilentAttack : " + jump2Time + ", 1 : " + jump1Time + ", skill : " + skill1Time);
               SilentmagicEffect effect = t.GetComponent<SilentmagicEffect>();
               effect.jump2Time = jump2Time;
               effect.jump1Time = jump1Time;
               effect.skill1Time = skill1Time;
               
               // The effect lasts as long as the longest duration. Example: times 3, 0 and 2 play
               // for 3.
               effect.Play(Mathf.Max(new float[] {jump2Time ,jump1Time ,skill1Time}),this);

               // The second jump is disabled whenever a target is found; the first jump and skill
               // one only when their times are positive.
               mBuffMgr.AddBuff(null,BuffID.DISABLEJUMPTWO,jump2Time,OperateType.JUMPTWO.ToString());
               if(jump1Time > 0){
                    mBuffMgr.AddBuff(null,BuffID.DISABLEJUMPONE,jump1Time,OperateType.JUMPONE.ToString());
               }
               if(skill1Time > 0){
                    mBuffMgr.AddBuff(null,BuffID.DISABLESKILLONE,skill1Time,OperateType.SKILLONE.ToString());
               }
               
               heartStyle = HeartStyle.Null;
        }
    }
    private IEnumerator ReturnNullHeartStyle(float time)
    {//返回常态
        yield return new WaitForSeconds(time);
        heartStyle = HeartStyle.Null;
    }
    private void Leafattack(float skillTime, float skillValue,long id)
    {//落叶减速
        // A mount absorbs the leaves; otherwise the racer gets a SUBSPEED buff for skillTime, with
        // skillValue passed as a string.
        if (isMount)
        {
            if (MountCheck != null)
            {
                MountCheck();
            }
        }
        else
        {
            Transform cacheTarget = GetTarget(id);
            if(GlobalData.gameModeType == GameModeType.Practice){
                cacheTarget = CacheTransform;
            }
            if (cacheTarget != null)
            {
                Transform t = MonoSingleton<AssembleModel>.Instance.Spawner("LeafEffect", cacheTarget.position + new Vector3(0.0f, 0.1f, 0), Quaternion.identity, string.Empty,"prefabs");
                t.parent = cacheTarget;
                t.GetComponent<Leafeffect>().Play(skillTime, this);
                
                    mBuffMgr.AddBuff(null,BuffID.SUBSPEED,skillTime,"" + skillValue);
                    heartStyle = HeartStyle.Null;
            }
        }

    }
    private void Dizzy(float time)
    {//眩晕
        // Mounted: the mount takes the hit and the racer gets 1 second of protection.
        if (isMount)
        {
            if (MountCheck != null)
            {
                MountCheck();
            }
            StartCoroutine("ProtectedTimeWait", 1f);
        }
        else
        {
            // CheckState notifies listeners and undoes belts before the stun.
            CheckState();
            characterAnim = new CharacterNormalAnim();
            // Writing DeathState directly skips Update's movement block and blocks jumps and
            // skills, without entering the state machine's death state.
            currentState = StateName.DeathState;
            // A quick 0.3 hop, then ReturnHeart recovers after time seconds.
            iTween.MoveAdd(CacheGameObject, iTween.Hash("y", 0.3f, "time", 0.06f, "easetype", iTween.EaseType.linear));
            GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, HeartStyle.Dizzy);
            StartCoroutine("ReturnHeart", time);
        }

    }
    private void Electric(float time)
    {//电击
        if (isMount)
        {
            if (MountCheck != null)
            {
                MountCheck();
            }
            StartCoroutine("ProtectedTimeWait", 1f);
        }
        else
        {
            CheckState();
            characterAnim = new CharacterNormalAnim();
            currentState = StateName.DeathState;
            iTween.MoveAdd(CacheGameObject, iTween.Hash("y", 0.3f, "time", 0.06f, "easetype", iTween.EaseType.linear));
            // The electrocution sound loops for the stun's length.
            SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Electrocution"], CacheTransform.position, 1.0f, true, time);
            GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, HeartStyle.Electric);
            StartCoroutine("ReturnHeart", time);
        }
    }
    private void EnterTiedState(float v, int onlyID, long id)
    {//捆绑
        // Needs the skill object in skillLibrary; without it nothing happens, even to a mounted
        // racer.
        if (CharacterMessage.intance.skillLibrary.ContainsKey(onlyID) && CharacterMessage.intance.skillLibrary[onlyID]!=null)
        {
            if (CharacterMessage.intance.skillLibrary[onlyID].GetComponent<Wool>())
            {
                // A nonzero id gives the damage to the racer found by dbid; otherwise this racer
                // takes it.
                if (id != 0)
                {
                    CharacterMessage.intance.skillLibrary[onlyID].GetComponent<Wool>().CauseDamage(GetTarget(id));
                }
                else
                {
                    CharacterMessage.intance.skillLibrary[onlyID].GetComponent<Wool>().CauseDamage(CacheTransform);
                }
            }
            // Mounted: the mount takes the hit, the racer gets 1 second of protection, and
            // listeners are told the tie is over.
            if (isMount)
            {
                if (MountCheck != null)
                {
                    MountCheck();
                }
                StartCoroutine("ProtectedTimeWait", 1f);
                if (HeartEvent != null)
                {
                    HeartEvent();
                }
            }
            else
            {
                if (DestoryEvent != null)
                {
                    DestoryEvent();
                }
                characterAnim = new CharacterTiedAnim();
                GetCharacterAnim().SetToRunAnimation(CacheGameObject, false, false);
                // Tied racers jump with speed 4 until SetNormalFromTied restores the configured
                // values.
                jumpOnceSpeed = 4;
                jumpTwiceSpeed = 4;
                StartDecelerate(v);
                heartStyle = HeartStyle.Wool;
                // Tied style makes IsReviewSpeed keep the slowdown when surfaces are left.
                stateStyle = StateStyle.Tied;
            }
        }
    }
    private void Slip(float time)
    {//滑倒
        if (isMount)
        {
            if (MountCheck != null)
            {
                MountCheck();
            }
        }
        else
        {
            CheckState();
            characterAnim = new CharacterNormalAnim();
            currentState = StateName.DeathState;
            // Speed is zeroed and a 25-frame slide of (2.4, -5) per second replaces normal motion;
            // ReturnSlip recovers after time seconds.
            isMoveEnable = true;
            moveFrame = 25;
            characterVelocity = 0;
            moveSpeed = new Vector3(2.4f, -5, 0);
            GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, HeartStyle.Slid);
            StartCoroutine("ReturnSlip", time);
        }
    }
    private void Hooked(float x, float y, int onlyID, int level)
    {//钩锁
        if (CharacterMessage.intance.skillLibrary.ContainsKey(onlyID) && CharacterMessage.intance.skillLibrary[onlyID]!=null)
        {
            CharacterMessage.intance.skillLibrary[onlyID].GetComponent<SkillManager>().CauseDamage();

            if (isMount)
            {
                if (MountCheck != null)
                {
                    MountCheck();
                }
            }
            else
            {
                CheckState();
                currentState = StateName.DeathState;
                // The pull moves 40 units per second in x. Example: a racer at x 100 pulled to x
                // 80 arrives after 0.5 s.
                float time = (CacheTransform.position.x - x) / 40f;
                iTween.MoveTo(CacheGameObject, iTween.Hash("x", x, "y", y, "time", time, "easetype", iTween.EaseType.linear));
                StartCoroutine("ReturnHooked", time);
            }
        }
    }
    public void Bubble(float t, int onlyID,long id)
    {//气泡
        if (CharacterMessage.intance.skillLibrary.ContainsKey(onlyID) && CharacterMessage.intance.skillLibrary[onlyID]!=null)
        {
            if (CharacterMessage.intance.skillLibrary[onlyID].GetComponent<Bubble>())
            {
                CharacterMessage.intance.skillLibrary[onlyID].GetComponent<Bubble>().CauseDamage(GetTarget(id));
            }
            // Mounted: the bubble object is destroyed and only the mount reacts.
            if (isMount)
            {
                if (MountCheck != null)
                {
                    MountCheck();
                }
                Destroy(CharacterMessage.intance.skillLibrary[onlyID]);
            }
            else
            {
                CheckState();
                characterController.Move(Vector3.zero);
                currentState = StateName.DeathState;
                characterAnim = new CharacterNormalAnim();
                // The racer floats up 0.8 over t seconds and then falls again through
                // ReturnBubble.
                iTween.MoveAdd(CacheGameObject, iTween.Hash("y", 0.8f, "time", t, "easetype", iTween.EaseType.easeOutQuad));
                GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, HeartStyle.Bubble);
                StartCoroutine("ReturnBubble", t);
            }
        }
    }
    private Transform GetTarget(long id)
    {
        Transform cacheTarget = null;
        // Only PVP looks racers up by dbid; other modes return null.
        if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
            for (int i = 0; i < CharacterMessage.intance.character.Count; i++)
            {
                if (CharacterMessage.intance.character[i].GetComponent<CharacterAttribute>().dbid == id)
                {
                    // Keeps the last match.
                    cacheTarget = CharacterMessage.intance.character[i];
                }
            }
        }
        return cacheTarget;
    }
    private void CheckState()
    {
        // Shared start for hindrances: notify listeners and undo any belt.
        if (DestoryEvent != null)
        {
            DestoryEvent();
        }
        if (HeartEvent != null)
        {
            HeartEvent();
        }
        if (CharacterDeath != null)
        {
            CharacterDeath();
        }
        // Both belt effects are undone whichever belt was entered: the slowdown ends and the
        // acceleration boost is removed, never below base.
        if (isBelt)
        {
            EndDecelerate();
            EndAccelerate(accelerateBeltVelocity);
            isBelt = false;
        }
    }
    private void InitState()
    {
        // Shared recovery: half base speed, easing up to base.
        if (ReviveEvent != null)
        {
            ReviveEvent();
        }
        isDecelerate = false;
        moveDirection.y = 0;
        characterVelocity = characterConstantVelocity / 2;
        targetVelocity = 0;
        maybeVelocity = 0;
        transitionVelocity = 0;
        StartAccelerate(characterConstantVelocity);
        GetCharacterAnim().SetToRunAnimation(CacheGameObject, false, false);
    }
    private IEnumerator ReturnBubble(float t)
    {
        yield return new WaitForSeconds(t);
        InitState();
        heartStyle = HeartStyle.Null;
        // The falling state lets Update's landing check switch to running.
        currentState = StateName.FallState;
        GetCharacterAnim().SetToFallAnimation(CacheGameObject);
    }
    private IEnumerator ReturnHooked(float time)
    {
        yield return new WaitForSeconds(time);
        InitState();
        heartStyle = HeartStyle.Null;
        currentState = StateName.RunState;
    }
    private IEnumerator ReturnSlip(float time)
    {
        yield return new WaitForSeconds(time);
        InitState();
        heartStyle = HeartStyle.Null;
        currentState = StateName.RunState;
    }
    #region 宠物相关
    /// <summary>
    /// 释放宠物
    /// </summary>
    public bool ReleaseMount()
    {
        // Refused while already mounted or dead; a tied racer is freed first.
        if (isMount == false && currentState != StateName.DeathState)
        {
            if (stateStyle == StateStyle.Tied)
            {
                SetNormalFromTied();
                if (HeartEvent != null)
                {
                    HeartEvent();
                }
            }
            isMount = true;
            // Lifts the racer 0.3 and shrinks the rider to 0.8 at a fixed offset so it sits on the
            // mount.
            CacheTransform.position += new Vector3(0, 0.3f, 0);
            CacheTransform.FindChild("People").localPosition = new Vector3(-0.4665259f, 3.175909f, 0f);
            CacheTransform.FindChild("People").localScale = new Vector3(0.8f, 0.8f, 1);
            // mountCurrent exists only when Initial found a mountBean.
            mountCurrent.Initial();
            characterAnim = new CharacterPetAnim();
            GetCharacterAnim().SetToRunAnimation(CacheGameObject, false, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 释放宠物攻击
    /// </summary>
    public bool ReleaseMountAttack()
    {
        if (isMount && !isMountAttack)
        {
            // Allowed once per mounting; SetNormalFromMount clears the flag.
            isMountAttack = true;
            mountCurrent.Attack();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取消宠物状态（无敌宠物死亡）
    /// </summary>
    public void SetNormalFromMount()
    {
        // Ignored after finishing, so the podium pose is not disturbed.
        if (!isCompleteGame)
        {
            isMount = false;
            isMountAttack = false;
            CacheTransform.position += new Vector3(-0.5f, 0, 0);
            CacheTransform.FindChild("People").localPosition = new Vector3(0, 0, 0);
            CacheTransform.FindChild("People").localScale = new Vector3(1, 1, 1);
            iTween.MoveAdd(CacheGameObject, iTween.Hash("y", 1f, "time", 0.04f, "easetype", iTween.EaseType.linear));
            // The animation rebuilt matches the style kept while mounted; a tied style returns as
            // normal and listeners are told.
            switch (stateStyle)
            {
                case StateStyle.Normal:
                    characterAnim = new CharacterNormalAnim();
                    break;
                case StateStyle.Impact:
                    characterAnim = new CharacterImpactAnim();
                    break;
                case StateStyle.Skate:
                    characterAnim = new CharacterSkateAnim();
                    break;
                case StateStyle.Tied:
                    characterAnim = new CharacterNormalAnim();
                    if (HeartEvent != null)
                    {
                        HeartEvent();
                    }
                    break;
            }
            if (MountDeath != null)
            {
                MountDeath();
            }
            // Belts are undone as in CheckState.
            if (isBelt)
            {
                EndDecelerate();
                EndAccelerate(accelerateBeltVelocity);
                isBelt = false;
            }
            GetFSM().ChangeState(Character_DownState.Instance());
            heartStyle = HeartStyle.Null;
            stateStyle = StateStyle.Normal;
            // One second of blinking invincibility after losing the mount.
            StartCoroutine("ProtectedTimeWait", 1f);
        }
    }
    #endregion
    /// <summary>
    /// 设置角色为常态（触网设置）
    /// </summary>
    public void SetNormalState()
    {
        // Skipped while mounted or finished, but stateStyle is still set to Normal at the end in
        // every case.
        if (!isMount && !isCompleteGame)
        {
            characterAnim = new CharacterNormalAnim();
            if (currentState == StateName.RunState)
            {
                GetCharacterAnim().SetToRunAnimation(CacheGameObject, true, false);
            }
            else if (stateStyle != StateStyle.Normal && heartStyle != HeartStyle.Null)
            {//受阻碍时
                // A hindered racer not running is lifted 0.2 and sent to the falling state.
                CacheTransform.position += new Vector3(0, 0.2f, 0);
                GetFSM().ChangeState(Character_DownState.Instance());
            }
            if (stateStyle == StateStyle.Tied)
            {
                SetNormalFromTied();
            }
            characterAnimation.SetCharacterOpacity(1f);
        }
        stateStyle = StateStyle.Normal;
    }
    /// <summary>
    ///取消捆绑状态
    /// </summary>
    public void SetNormalFromTied()
    {
        // Restores the configured jump speeds that EnterTiedState lowered.
        jumpOnceSpeed = CharacterMessage.intance.jumpOnceSpeed;
        jumpTwiceSpeed = CharacterMessage.intance.jumpTwiceSpeed;
        if (!isMount)
        {
            characterAnim = new CharacterNormalAnim();
        }
        GetCharacterAnim().SetToRunAnimation(CacheGameObject, false, false);
        // Resets maybeVelocity to base before EndDecelerate, so stored boosts are dropped and
        // every slowdown ends, including a glue one.
        maybeVelocity = characterConstantVelocity;
        EndDecelerate();
        // A glue slow keeps its hindered animation; a wool hindrance is cleared.
        if (heartStyle == HeartStyle.Glue)//被减速状态需要特殊处理
        {
            GetCharacterAnim().SetToHeartedAnimation(CacheGameObject, heartStyle);
        }
        else if (heartStyle == HeartStyle.Wool)
        {
            heartStyle = HeartStyle.Null;
        }
        stateStyle = StateStyle.Normal;
    }
    private IEnumerator ProtectedTimeWait(float t)
    {//避免狂战模式影响无敌时间
        isProtected = true;
        // Surface slowdowns end when protection starts.
        if(isTriggerGlue){
           EndDecelerate();
        }
        // Timed with Time.time in 0.04 s polls, so protection lasts t plus up to one poll.
        float time = Time.time;
        float jTime = Time.time - time;
        StartCoroutine("OpacityChange");
        while (t >= jTime)
        {
            yield return new WaitForSeconds(0.04f);
            jTime = Time.time - time;
        }
        // StopCoroutine with a name stops every blink cycle started by that name.
        StopCoroutine("OpacityChange");
        characterAnimation.SetCharacterOpacity(1f);
        isProtected = false;
    }
    /// <summary>
    /// 护盾的无敌操作
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    private IEnumerator StartProtecedTime(float t){
        // Blocks further shield hits for t seconds while blinking.
        IsShieldProtect = true;
        StartCoroutine("OpacityChange");
        yield return new WaitForSeconds(t);
        StopCoroutine("OpacityChange");
        characterAnimation.SetCharacterOpacity(1f);
        IsShieldProtect = false;
        // Afterwards protection follows the remaining shield count.
        ApplyBuffShieldChange();
    }
    /// <summary>
    /// 角色闪烁
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpacityChange()
    {
        characterAnimation.SetCharacterOpacity(0.5f);
        yield return new WaitForSeconds(0.2f);
        characterAnimation.SetCharacterOpacity(1f);
        yield return new WaitForSeconds(0.2f);
        // Each cycle starts the next one by name and then ends, so the blink repeats until stopped
        // by name or by StopAllCoroutines.
        StartCoroutine("OpacityChange");
    }
    /// <summary>
    /// 死亡表现
    /// </summary>
    /// <returns></returns>
    private IEnumerator DeathTimeWait()
    {
        // The 0.5 s delay lets the death effect play first.
        yield return new WaitForSeconds(.5f);
        // && binds tighter than ||: the local player, or characterID 1 in Practice, gets the soul
        // flight and camera follow.
        if(isPlayer || GlobalData.gameModeType == GameModeType.Practice && characterAttribute.characterID == 1){
            
            Reborn mreborn = soul.Spawn(CacheTransform.position);
            // The soul's timer is shortened by the 0.5 s already spent. Example: deathTime 2 gives
            // 1.5.
            mreborn.RebornTime = deathTime - 0.5f;
            CameraMove_zh.Instance.SetCharacter(mreborn.transform);
            iTween.MoveTo(mreborn.gameObject, iTween.Hash("x", positionOfBron.x, "y", positionOfBron.y, "time", deathTime, "easetype", iTween.EaseType.easeOutQuad));
            // The body follows the soul to the respawn point, and iTween calls ReturnBackEnd when
            // it arrives.
            iTween.MoveTo(CacheGameObject, iTween.Hash("x", positionOfBron.x, "y", positionOfBron.y, "time", deathTime, "onComplete", "ReturnBackEnd", "easetype", iTween.EaseType.easeOutQuad));
            
            // The camera follows the soul for 1 second and then returns to the racer.
            yield return new WaitForSeconds(1f);
            CameraMove_zh.Instance.SetCharacter(CacheTransform);
        }
        else{
            yield return new WaitForSeconds(1f);
        }
        // PVP sends the rebirth request under the usual ownership rule and stops here; the revival
        // comes later through OnReBorn.
        if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
            ReqReBornFlag = true;

            if (isPlayer)
            {
                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(6, (int)characterAttribute.dbid, 0, string.Empty);
            }
            else
            {
                if (characterAttribute.dbid < 0 || characterAttribute.dbid == 1 || characterAttribute.dbid == 2 || characterAttribute.dbid == 3)
                {
                    if (MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster())
                    {
                        MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(6, (int)characterAttribute.dbid, 0, string.Empty);
                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    yield break;
                }
            }
        }
        else
        {
            // Guide mode adds 0.7 s for characterID 1 before reviving locally.
            if(GlobalData.gameModeType == GameModeType.Guide&&characterAttribute.characterID==1)
            {
                yield return new WaitForSeconds(0.7f);
            }
            ReBorn();
        }
    }
    private void ReturnBackEnd(){
        // Acts only for racers caught dead by UnReachDeal.
        if(!unReachFlag){
            return;
        }
        // Placed 1 unit above the spot beyond the finish. Remote racers are also dismounted and
        // reset.
        CacheTransform.position = EndPos + new UnityEngine.Vector3(0,1f,0);
        if(!isPlayer){
            if (isMount)
            {
                SetNormalFromMount();
                if (MountDeath != null)
                {
                    MountDeath();
                }

            }
            SetNormalState();
        }
        if(isPlayer){
            CameraMove_zh.Instance.ForceToEnd();
        }
    }
    public void OnReBorn()
    {
        ReBorn();
    }

    #region 控制角色台词
    
    #region 落幕动画相关
    /// <summary>
    /// 到达终点开始播放狂战模式前的动画
    /// </summary>
    /// <param name="finalPosition"></param>
    /// <returns></returns>
    private IEnumerator FristRank(Vector3 finalPosition)
    {
        // Podium jump for rank 1: extra jump speed of 3.5 while iTween slides to the marker's x
        // over 0.6 s.
        GetCharacterAnim().SetToJumpAnimation(CacheGameObject, false);
        // Ranks 2 and 3 use the same steps with +2.5 over 0.5 s and +5 over 0.7 s.
        moveDirection.y = jumpOnceSpeed + 3.5f;
        moveDirection.x = 0;
        iTween.MoveAdd(CacheGameObject, iTween.Hash("x", finalPosition.x - CacheTransform.position.x, "time", 0.6f, "easetype", iTween.EaseType.linear));
        MinCamera_zh.Instance.ShowMinCamera(CacheTransform);
        yield return new WaitForSeconds(.61f);
        // The wait is slightly longer than the slide so it finishes first. isfinal then stops
        // gravity and Move, and the final snap takes 0.06 s.
        isfinal = true;
        iTween.MoveTo(CacheGameObject, iTween.Hash("position", finalPosition, "time", 0.06f, "easetype", iTween.EaseType.linear));
        GetCharacterAnim().SetAnimationPlaceLoop(CacheGameObject, rank);
    }
    private IEnumerator SecondRank(Vector3 finalPosition)
    {
        GetCharacterAnim().SetToJumpAnimation(CacheGameObject, false);
        moveDirection.y = jumpOnceSpeed + 2.5f;
        moveDirection.x = 0;
        iTween.MoveAdd(CacheGameObject, iTween.Hash("x", finalPosition.x - CacheTransform.position.x, "time", .5f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(.51f);
        isfinal = true;
        iTween.MoveTo(CacheGameObject, iTween.Hash("position", finalPosition, "time", 0.06f, "easetype", iTween.EaseType.linear));
        GetCharacterAnim().SetAnimationPlaceLoop(CacheGameObject, rank);
    }
    private IEnumerator ThirdRank(Vector3 finalPosition)
    {
        GetCharacterAnim().SetToJumpAnimation(CacheGameObject, true);
        moveDirection.y = jumpOnceSpeed + 5f;
        moveDirection.x = 0;
        iTween.MoveAdd(CacheGameObject, iTween.Hash("x", finalPosition.x - CacheTransform.position.x, "time", 0.7f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(.71f);
        isfinal = true;
        iTween.MoveTo(CacheGameObject, iTween.Hash("position", finalPosition, "time", 0.06f, "easetype", iTween.EaseType.linear));
        GetCharacterAnim().SetAnimationPlaceLoop(CacheGameObject, rank);
    }
    private void ForthRank()
    {
        // Rank 4 stops in place and loops its pose without jumping.
        moveDirection.x = 0;
        GetCharacterAnim().SetAnimationPlaceLoop(CacheGameObject, rank);
    }
    #endregion
    /// <summary>
    /// 等待减速时间
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public IEnumerator WaitForEndDecelerate(float time)
    {
        // Clears the glue look and ends every slowdown after time seconds.
        yield return new WaitForSeconds(time);
        heartStyle = HeartStyle.Null;
        EndDecelerate();
    }
    private IEnumerator ReturnHeart(float time)
    {
        // Recovery after dizzy or electric: listeners are told, then the racer falls from rest and
        // accelerates back to base.
        yield return new WaitForSeconds(time);
        if (ReviveEvent != null)
        {
            ReviveEvent();
        }
        isDecelerate = false;
        moveDirection.y = 0;
        characterVelocity = 0;
        GetCharacterAnim().SetToFallAnimation(CacheGameObject);
        heartStyle = HeartStyle.Null;
        currentState = StateName.FallState;
        // StartAccelerate with no argument sets base as the target; isDecelerate was cleared
        // above, so it always applies here.
        StartAccelerate();
        StartCoroutine("ProtectedTimeWait", 1f);
    }
    #endregion
    #region 摩豆使用小动物后的狂战模式
    private IEnumerator WaitDeath(float time)
    {
        // Hides the body 0.8 s into the death animation.
        yield return new WaitForSeconds(0.8f);
        characterAnimation.SetCharacterOpacity(0f);
        CacheTransform.FindChild("People").localScale = new Vector3(1, 1, 1);
        // With a wait under 0.8 s, this second wait ends almost immediately.
        yield return new WaitForSeconds(time - 0.8f);
        m_pStateMachine.SetCurrentState(Character_DeathState.Instance());
    }
    public void SetMissPetBtn()
    {
        // Only the local player's control script is told that the mount died.
        if (isPlayer)
        {
            CharacterControlOfMianPlayer.instance.MountDeath();
        }
    } 
    #endregion

    private void FixedUpdate() { 
        // Reports position on every tenth physics step while racing, under the same ownership rule
        // as landing reports. At Unity's default 0.02 s fixed step that is every 0.2 s.
        if(isRacing){
                FTick = FTick + 1;
            if(FTick % 10 ==0)
            {
                FTick = 0;
                if(isPlayer){
                    MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(18,(int)characterAttribute.dbid,1,tomatoTools.PosToString(CacheTransform.position));
                }
                else if (characterAttribute.dbid < 0 || characterAttribute.dbid == 1 || characterAttribute.dbid == 2 || characterAttribute.dbid == 3)
                {
                        if(MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster())
                        {
                            MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(18,(int)characterAttribute.dbid,1,tomatoTools.PosToString(CacheTransform.position));
                        }
                }
            }
        }
    }
}
