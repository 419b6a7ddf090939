/*
 * Fills and drives the character detail screen: attribute rows, six skill rows, the buy or upgrade
 * button for the role, and a button that upgrades every affordable skill at once. Awake builds the
 * rows from prefabs and caches their parts; FreshAttributeData, fired by CharacterShow events,
 * takes the shown character's RoleAttributes and RoleDatas and redraws everything, with
 * freshSkillData doing one skill row. Purchases go through SvrEventReceiver.ReqPayEvent with a
 * callback, and only a callback with flag 1 changes levels, saves through KBEMgr and redraws. The
 * bulk buttons first run FreshAllSkillUpGradeState or FreshAllUpGradeState, which fill shared
 * price fields and an index list that the callbacks parse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class CharacterAttribute_UI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; UISkillIndex reads CurShowEleNum through it while skills are sorted.
    /// </summary>
    public static CharacterAttribute_UI instance;
    public GameObject attributeBar;
    public GameObject skillBar;
    public GameObject BuyCharacterPanel;
    public EasyFontTextMesh characterInfoText;

    /// <summary>
    /// Only four attribute bars are built, so at most four of the nine attributes can be shown for
    /// a level.
    /// </summary>
    private const int attributeLength = 4;
    /// <summary>
    /// Names indexed by attribute slot 0 to 8, in the order FreshAttributeData fills CurAttribute.
    /// </summary>
    private string[] AttributeNameArr = { "速度加成", "最大速度加成", "经验加成", "金币加成", "碎片获得加成", "减速减免", "无敌时间加成", "星星能量加成", "复活时间缩短" };
    /// <summary>
    /// Intro text for a locked character, indexed by CurShowEleNum.
    /// </summary>
    private string[] characterInfoArr = { "小智", "擅长飞镖的忍者，小心你的身后！", "哆啦A梦的兄弟，全方位打击敌人！", "五行大山压不住你，蹦出个孙行者！", "据说她是白雪公主的孪生妹妹！", "公主！" };
    /// <summary>
    /// One row per skill slot; the bar, button and sprite arrays all have this length.
    /// </summary>
    private const int skillLength = 6;
    public EasyFontTextMesh nameText;
    public TextMesh CharacterLevelText;
    /// <summary>
    /// One row per shown attribute: column 0 the current value, 1 the next level's value (left 0 at
    /// max level), 2 the original slot stored as a float and used to look up the name.
    /// </summary>
    private float[,] AttributeDatas;
    private Transform[] AttributeBars;
    private EasyFontTextMesh[] AttributeNameTexts;
    private EasyFontTextMesh[] AttributeNumTexts;
    private EasyFontTextMesh[] AttributeNextNumTexts;
    private tk2dSprite[] AttributeArrows;
    ///////////////////////////////
    private Transform[] SkillBars;
    private tk2dUIItem[] SkillBtns;
    private tk2dSprite[] SkillSprites;
    private EasyFontTextMesh[] SkillNameTexts;
    private EasyFontTextMesh[] SkillInfoTexts;
    private tk2dUIItem[] SkillUpGradeBtns;
    private tk2dSprite[] SkillLockSprites;
    public tk2dUIItem AllSkillUpgradeBtn;
    public tk2dSprite AllSkillMaxLevelSprite;
    private tk2dSprite[] SkillUpGradePriceSprites;
    private EasyFontTextMesh[] SkillUpGradePriceTexts;
    private string[] SkillUpGradePriceType;
    private float[] SkillUpGradePriceValue;
    /// <summary>
    /// Zero-based index of the character on screen; adding one gives the BaseCharacterID used for
    /// every table lookup in this class.
    /// </summary>
    public int CurShowEleNum = 0;
    public tk2dUIItem UpgradeBtn;
    private tk2dSprite UpgradeBtnSprite;
    private tk2dSprite UpgradePriceSprite;
    private EasyFontTextMesh UpgradePriceText;
    private RoleAttribute RoleAttributes;
    /// <summary>
    /// Per-level rows for the shown character; row level - 1 holds the current level, and a level
    /// equal to the count is the top one.
    /// </summary>
    List<RoleDataManager> RoleDatas;
    Dictionary<SkillName, SkillData> skillData;
    Dictionary<SkillName, SkillStr> skillIntroduceData;


    Transform[] SkillMaxLevelSprite;  //技能满级的标志图片

    UIScrollableArea_zh skillScroll;  //包含6个技能的panel的滚动条
    Transform skillInfoPanel;         //当在技能的panel长按时，显示出的技能属性的panel
    TextMesh skillInfoText;           //技能属性的panel中的文本

    /// <summary>
    /// One entry per skill slot, re-sorted by current level before each bulk price pass.
    /// </summary>
    private List<UISkillIndex> skillIndexList = new List<UISkillIndex>();

    /// <summary>
    /// Orders skills by current level, then by slot.
    /// </summary>
    private mySkillIndex TaskBarComparer = new mySkillIndex();
    
    //点击技能升级时用
    private int AllSkilUpGradePriceCoinValue = 0;
    /// <summary>
    /// With the coin field above: running totals of the skills that fit the player's balance in the
    /// order walked; this is what a bulk skill upgrade charges.
    /// </summary>
    private int AllSkillUpGradePriceDiamondValue = 0;
	//如果金币不足
    private int AllSkilUpGradePriceCoinValueNotEnough = 0;
    /// <summary>
    /// Sums of skipped prices that would have passed the balance; when nothing fits, a positive
    /// value picks which not-enough event fires.
    /// </summary>
    private int AllSkillUpGradePriceDiamondValueNotEnough = 0;
    //
    private int AllSkilUpGradePriceCoinValueShow = 0;
    /// <summary>
    /// Totals of every upgradable skill, affordable or not, used only for the price printed on the
    /// bulk button.
    /// </summary>
    private int AllSkillUpGradePriceDiamondValueShow = 0;
    /// <summary>
    /// Skill indices, each followed by a comma, e.g. "0,3,"; sent as the pay request parameter and
    /// split again in the callback.
    /// </summary>
    private string AllSkilUpGradeParam = string.Empty;

    private int AllUpGradePriceCoinValue = 0;
    /// <summary>
    /// Same scheme for the combined role and skill upgrade; the role appears in AllUpGradeParam as
    /// -1 ahead of the skill indices.
    /// </summary>
    private int AllUpGradePriceDiamondValue = 0;
	//如果金币不足
	private int AllUpGradePriceCoinValueNotEnough = 0;
    private int AllUpGradePriceDiamondValueNotEnough = 0;
    //
    private int AllUpGradePriceCoinValueShow = 0;
    private int AllUpGradePriceDiamondValueShow = 0;
    private string AllUpGradeParam = string.Empty;



    public ParticleSystem SkillGradeUpPre;
    /// <summary>
    /// Most recently spawned level-up particle; replaced on each skill level-up.
    /// </summary>
    private ParticleSystem SkillGradeUpObj;


    //新添加的提示面板
    public Transform MaxSkillLevelHintPanel;
    public tk2dUIItem MaxSkillLevelHintBtn;

    public Transform MaxRoleLevelHintPanel;
    public tk2dUIItem MaxRoleLevelHintBtn;
    private void OpenMaxSkillLevelHint()
    {
        // The panel is moved into place before PanelMoveCtrl animates its Panel and MaskBG
        // children in over 0.3 s.
        MaxSkillLevelHintPanel.localPosition = new Vector3(-2.11f, 0, -0.35f);

        PanelMoveCtrl.instance.OpenPanel(MaxSkillLevelHintPanel.FindChild("Panel").gameObject, 0.3f, MaxSkillLevelHintPanel.FindChild("MaskBG").gameObject);

        if (GlobalData.isTVMode)
        {
            // In TV mode the hint's button takes focus so the remote can close it.
            TVCtrl_UI.instance.SetCurBtn(MaxSkillLevelHintBtn);
        }
    }
    private void OpenMaxRoleLevelHint()
    {
        // Same steps as OpenMaxSkillLevelHint, for the role level hint.
        MaxRoleLevelHintPanel.localPosition = new Vector3(-2.11f, 0, -0.35f);

        PanelMoveCtrl.instance.OpenPanel(MaxRoleLevelHintPanel.FindChild("Panel").gameObject, 0.3f, MaxRoleLevelHintPanel.FindChild("MaskBG").gameObject);
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SetCurBtn(MaxRoleLevelHintBtn);
        }
    }
    IEnumerator WaitForCloseMaxSkillLevelHintOfTV()
    {
        // Closes the hint by itself after 2 s.
        yield return new WaitForSeconds(2f);
        CloseMaxSkillLevelHint();
    }
    IEnumerator WaitForCloseMaxRoleLevelHintOfTV()
    {
        yield return new WaitForSeconds(2f);
        CloseMaxRoleLevelHint();
    }
    private void CloseMaxSkillLevelHint()
    {
        if (GlobalData.isTVMode)
        {
            // TV focus is handed back before the panel slides out.
            TVCtrl_UI.instance.BackToPreBtn(-1);
        }

        PanelMoveCtrl.instance.ClosePanel(MaxSkillLevelHintPanel.FindChild("Panel").gameObject, 0.3f, MaxSkillLevelHintPanel.FindChild("MaskBG").gameObject, MaxSkillLevelHintPanel);
    }
    private void CloseMaxRoleLevelHint()
    {
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.BackToPreBtn(-1);
        }
        PanelMoveCtrl.instance.ClosePanel(MaxRoleLevelHintPanel.FindChild("Panel").gameObject, 0.3f, MaxRoleLevelHintPanel.FindChild("MaskBG").gameObject, MaxRoleLevelHintPanel);
    }
    ////////////////////////

    //技能scroll的左右箭头
    public Transform[] SkillScrollArrows;
    void Update()
    {
        // The left arrow shows once the scroll passes 0.2 and the right one until it reaches 0.8,
        // so each hides near its own end.
        this.SkillScrollArrows[0].renderer.enabled = (skillScroll.Value > 0.2f);
        this.SkillScrollArrows[1].renderer.enabled = (skillScroll.Value < 0.8f);
    }

    void Awake()
    {
        // ScreenAdaptation runs before the rows are built, moving and scaling the whole panel.
        instance = this;
        //屏幕适配
        this.ScreenAdaptation();
        //初始化
        AttributeBars = new Transform[attributeLength];
        AttributeNumTexts = new EasyFontTextMesh[attributeLength];
        AttributeNextNumTexts = new EasyFontTextMesh[attributeLength];
        AttributeNameTexts = new EasyFontTextMesh[attributeLength];
        AttributeArrows = new tk2dSprite[attributeLength];

        Vector3 attributeBarPos_0 = Util_zh.Vector3Up * 0.297f;
        Vector3 deltaPos = Util_zh.Vector3Down * 0.26f;
        Transform attributePanel = transform.FindChild("Attribute/Bars");
        // Bar i sits i steps of deltaPos from attributeBarPos_0 inside Attribute/Bars.
        for (int i = 0; i < attributeLength; i++)
        {
            AttributeBars[i] = (Instantiate(attributeBar) as GameObject).transform;
            AttributeBars[i].SetParent(attributePanel);
            AttributeBars[i].localScale = Vector3.one;
            AttributeBars[i].localPosition = attributeBarPos_0 + i * deltaPos;
            AttributeBars[i].name = "Attribute_" + i;
        }

        for (int i = 0; i < AttributeBars.Length; i++)
        {
            // Parts are found by child name, so the attributeBar prefab needs NumText,
            // NextNumText, AttributeName and Arrow children.
            AttributeNumTexts[i] = AttributeBars[i].FindChild("NumText").GetComponent<EasyFontTextMesh>();
            AttributeNextNumTexts[i] = AttributeBars[i].FindChild("NextNumText").GetComponent<EasyFontTextMesh>();
            AttributeNameTexts[i] = AttributeBars[i].FindChild("AttributeName").GetComponent<EasyFontTextMesh>();
            AttributeArrows[i] = AttributeBars[i].FindChild("Arrow").GetComponent<tk2dSprite>();
        }

        UpgradeBtnSprite = UpgradeBtn.transform.FindChild("BtnSprite").GetComponent<tk2dSprite>();
        UpgradePriceSprite = UpgradeBtn.transform.FindChild("PriceUnit").GetComponent<tk2dSprite>();
        UpgradePriceText = UpgradeBtn.transform.FindChild("Num").GetComponent<EasyFontTextMesh>();

        //////////////////////////////////////////
        SkillBars = new Transform[skillLength];
        SkillBtns = new tk2dUIItem[skillLength];
        SkillSprites = new tk2dSprite[skillLength];
        SkillNameTexts = new EasyFontTextMesh[skillLength];
        SkillInfoTexts = new EasyFontTextMesh[skillLength];
        SkillUpGradeBtns = new tk2dUIItem[skillLength];
        SkillLockSprites = new tk2dSprite[skillLength];
        SkillUpGradePriceSprites = new tk2dSprite[skillLength];
        SkillUpGradePriceTexts = new EasyFontTextMesh[skillLength];
        SkillMaxLevelSprite = new Transform[skillLength];

        // The skill tables come from LoadingResources, which must be loaded before this panel
        // wakes.
        skillData = LoadingResources.Instance.skillData;
        skillIntroduceData = LoadingResources.Instance.skillIntroduceData;
        Vector3 skillBarPos_0 = Util_zh.Vector3Up * 1.03f;
        Vector3 skillDeltaPos = Util_zh.Vector3Down * 0.81f;
        Transform SixSkillPanel = transform.FindChild("SixSkills/Scroll/Content");
        for (int i = 0; i < skillLength; i++)
        {
            // Same layout as the attribute bars, with skillDeltaPos steps inside the scrollable
            // content.
            SkillBars[i] = (Instantiate(skillBar) as GameObject).transform;
            SkillBars[i].SetParent(SixSkillPanel);
            SkillBars[i].localScale = Vector3.one;
            SkillBars[i].localPosition = skillBarPos_0 + i * skillDeltaPos;
            SkillBars[i].name = "Skill_" + i;
        }

        for (int i = 0; i < SkillBars.Length; i++)
        {
            // The skill bar prefab needs a tk2dUIItem on its root plus SkillSprite, SkillName,
            // Introduce, UpgradeBtn, LockSprite and SkillMaxSprite children, with PriceUnit/Num
            // under UpgradeBtn.
            SkillBtns[i] = SkillBars[i].GetComponent<tk2dUIItem>();
            SkillSprites[i] = SkillBars[i].FindChild("SkillSprite").GetComponent<tk2dSprite>();
            SkillNameTexts[i] = SkillBars[i].FindChild("SkillName").GetComponent<EasyFontTextMesh>();
            SkillInfoTexts[i] = SkillBars[i].FindChild("Introduce").GetComponent<EasyFontTextMesh>();
            SkillUpGradeBtns[i] = SkillBars[i].FindChild("UpgradeBtn").GetComponent<tk2dUIItem>();
            SkillLockSprites[i] = SkillBars[i].FindChild("LockSprite").GetComponent<tk2dSprite>();
            SkillUpGradePriceSprites[i] = SkillUpGradeBtns[i].transform.FindChild("PriceUnit").GetComponent<tk2dSprite>();
            SkillUpGradePriceTexts[i] = SkillUpGradePriceSprites[i].transform.FindChild("Num").GetComponent<EasyFontTextMesh>();
            SkillMaxLevelSprite[i] = SkillBars[i].FindChild("SkillMaxSprite");
        }

        // The info panel lives inside the scroll content, so it moves with the rows it describes.
        skillInfoPanel = transform.FindChild("SixSkills/Scroll/Content/SkillInfo");
        skillInfoText = skillInfoPanel.FindChild("Info").GetComponent<TextMesh>();
        skillScroll = transform.FindChild("SixSkills/Scroll").GetComponent<UIScrollableArea_zh>();
    }

    /// <summary>
    /// Registers the skill upgrade buttons in TV scene 1's table from slot 2 on and links each to
    /// the buttons one and two rows above and below. Slots 0 and 1 hold buttons registered
    /// elsewhere; the first skill button links up to them and they link down to it. Example: skill
    /// 0 sits in slot 2 with upBtn slot 1, upBtn2 slot 0, downBtn slot 3 and downBtn2 slot 4.
    /// </summary>
    private void CreateBtnLink()
    {
        int skillUpgradeBtn = 2;

        int arrayLength = SkillUpGradeBtns.Length;
        for (int i = 0; i < SkillUpGradeBtns.Length; i++)
        {
            BtnLink temp = new BtnLink();
            temp.keyBtn = SkillUpGradeBtns[i];
            TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i] = temp;
        }
        for (int i = 0; i < SkillUpGradeBtns.Length; i++)
        {
            // A neighbour link is set only when Util_zh.CheckValue accepts that neighbour's index
            // against 0 and the button count.
            if (Util_zh.CheckValue(i - 1, 0, arrayLength) == true)
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].upBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i - 1].keyBtn;
            }
            if (Util_zh.CheckValue(i - 2, 0, arrayLength) == true)
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].upBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i - 2].keyBtn;
            }
            if (Util_zh.CheckValue(i + 1, 0, arrayLength) == true)
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].downBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i + 1].keyBtn;
            }
            if (Util_zh.CheckValue(i + 2, 0, arrayLength) == true)
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].downBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i + 2].keyBtn;
            }

            // The first two skill buttons have no skill row above them, so their up links point at
            // slots 1 and 0 instead, and those slots link back down.
            if (i == 0)
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].upBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[1].keyBtn;
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].upBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[0].keyBtn;

                TVCtrl_UI.instance.scenesArr[1].btnArr[1].downBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].keyBtn;
                TVCtrl_UI.instance.scenesArr[1].btnArr[0].downBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].keyBtn;
            }
            if (i == 1)
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].upBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[1].keyBtn;

                TVCtrl_UI.instance.scenesArr[1].btnArr[1].downBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[skillUpgradeBtn + i].keyBtn;
            }
        }
    }

    /// <summary>
    /// Example: an offset of 0.5 moves the panel 0.15 along Util_zh.Vector3Right; -0.5 moves it
    /// 0.15 along Util_zh.Vector3Left and shrinks its scale by 0.05 on every axis. An offset of 0
    /// changes nothing.
    /// </summary>
    private void ScreenAdaptation()//屏幕适配
    {
        float screenOffsetScale = UISceneManager.screenOffsetScale;//屏幕适配偏移程度
        if (screenOffsetScale > 0)//宽屏
        {
            transform.localPosition += Util_zh.Vector3Right * 0.3f * screenOffsetScale;
        }
        else if (screenOffsetScale < 0)//窄屏
        {
            screenOffsetScale = -screenOffsetScale;
            transform.localPosition += Util_zh.Vector3Left * 0.3f * screenOffsetScale;
            transform.localScale -= Vector3.one * 0.1f * screenOffsetScale;
        }
    }

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable, so re-enabling the panel doesn't
        // register it twice.
        CharacterShow.CurShowNumEvent += FreshAttributeData;
        CharacterShow.SelectRoleNumEvent += FreshAttributeData;
        for (int i = 0; i < SkillBtns.Length; i++)
        {
            // OnDownUIItem passes the pressed item, so one handler can serve all six rows by
            // comparing it against the arrays.
            SkillBtns[i].OnDownUIItem += SkillBtnDown;//长按响应
            SkillBtns[i].OnUp += SkillBtnUp;
            SkillUpGradeBtns[i].OnDownUIItem += SkillUpGradeBtnClick;//技能升级响应
        }
        AllSkillUpgradeBtn.OnDown += AllSkillUpgradeBtnClick;//所有技能升级响应
        UpgradeBtn.OnDown += BuyAndUpgradeBtnClick;//角色升级， 购买角色设定为最高级的角色

        MaxSkillLevelHintBtn.OnDown += CloseMaxSkillLevelHint;
        MaxRoleLevelHintBtn.OnDown += CloseMaxRoleLevelHint;
    }

    void OnDisable()
    {
        CharacterShow.CurShowNumEvent -= FreshAttributeData;
        CharacterShow.SelectRoleNumEvent -= FreshAttributeData;
        for (int i = 0; i < SkillBtns.Length; i++)
        {
            SkillBtns[i].OnDownUIItem -= SkillBtnDown;//移除长按响应
            SkillBtns[i].OnUp -= SkillBtnUp;
            SkillUpGradeBtns[i].OnDownUIItem -= SkillUpGradeBtnClick;//移除技能升级响应
        }
        AllSkillUpgradeBtn.OnDown -= AllSkillUpgradeBtnClick;
        UpgradeBtn.OnDown -= BuyAndUpgradeBtnClick;

        MaxSkillLevelHintBtn.OnDown -= CloseMaxSkillLevelHint;
        MaxRoleLevelHintBtn.OnDown -= CloseMaxRoleLevelHint;
    }

    void Start()
    {
        //创建新的index和temp值对应_最大值放到前面
        for (int i = 0; i < skillLength; i++)
        {
            // The list must be filled before InitData, since the first refresh sorts and walks it.
            UISkillIndex baseproxyitem = new UISkillIndex();
            baseproxyitem.index = i;
            skillIndexList.Add(baseproxyitem);
        }
        InitData();
        // Added in Start and removed in OnDestroy, so unlike the CharacterShow events it keeps
        // firing while the panel is disabled.
        AccountInformation.Instance.ValueUpdateEvent += OnValueUpdateEventArgs;

        if (GlobalData.isTVMode == true)
        {
            // TV links need the upgrade buttons built in Awake and the scene table from TVCtrl_UI.
            CreateBtnLink();
        }
    }

    void OnDestroy()
    {
        AccountInformation.Instance.ValueUpdateEvent -= OnValueUpdateEventArgs;
    }
    public tk2dUIItem[] GetSkillUpGradeBtn()
    {
        return this.SkillUpGradeBtns;
    }

    public void moveToValue(int index)
    {
        // Stopping first keeps a single scroll animation; the index travels as the coroutine
        // argument.
        StopCoroutine("movetovalue");
        StartCoroutine("movetovalue", index);
    }

    IEnumerator movetovalue(int index)
    {
        // Moves over six frames from the current value to 0.2 × index. Example: from 0.1 to index
        // 3 sets 0.1, 0.2, 0.3, 0.4, 0.5 and 0.6, one per frame.
        float cur = this.skillScroll.Value;
        float tar = 0.2f * index;
        float offset = tar - cur;

        int length = 6;
        for (int i = 0; i < length; i++)
        {
            this.skillScroll.Value = cur + (offset * i / (length - 1));
            yield return 1;
        }
    }

    void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs valueUpdateEventArgs)
    {
        // The buy price table is keyed by account level, so a level change re-reads the price.
        if (valueUpdateEventArgs.key == "AccountLevel")
        {
            IsCharacterBuy();
        }
    }
    void InitData()
    {
        // Starts on whatever character CharacterShow is showing.
        CurShowEleNum = CharacterShow.instance.CurShowEleNum;
        FreshAttributeData(CurShowEleNum);
    }
    public void PitchOnBtnClick()
    {
        // Only an unlocked character can become the selected one.
        if (RoleAttributes.isUnlock == true)
        {
            CharacterShow.instance.SelectRoleNum = CurShowEleNum;
        }
    }
    #region 角色逻辑
    public void BuyAndUpgradeBtnClick()
    {
        // Owned: upgrade the role, priced by this character's roleData row level - 1. Not owned:
        // buy it, priced by the current account level's row at this character's index.
        if (RoleAttributes.isUnlock == true)
        {
            // Role upgrades are held back by CheckUpGrade; a blocked press only opens the role
            // hint.
            if (CheckUpGrade() == false)//人物到最高等级
            {
                OpenMaxRoleLevelHint();
                return;
            }


            CurrencyType currencyName = LoadingResources.Instance.roleSaveData[(BaseCharacterID)(CurShowEleNum + 1)].roleData[RoleAttributes.level - 1].currencyName;
            int currencyNumber = LoadingResources.Instance.roleSaveData[(BaseCharacterID)(CurShowEleNum + 1)].roleData[RoleAttributes.level - 1].currencyNumber;
            // The level changes only when UpgradeBtnClickCallBack comes back with flag 1.
            SvrEventReceiver.ReqPayEvent(currencyName, currencyNumber, UpgradeBtnClickCallBack, string.Empty);
        }
        else
        {
            CurrencyType currencyName = LoadingResources.Instance.accountLevelData[AccountInformation.Instance.Level].currencyTypes[CurShowEleNum];
            int currencyNumber = LoadingResources.Instance.accountLevelData[AccountInformation.Instance.Level].currencyNumber[CurShowEleNum];
            SvrEventReceiver.ReqPayEvent(currencyName, currencyNumber, BuyCharacterBtnClickCallBack, string.Empty);
        }
    }

    /// <summary>
    /// The role may level up only while below its lowest skill level plus 10. Example: skill levels
    /// 3, 5, 4, 6, 7, 8 give a cap of 13, so level 12 may upgrade and level 13 may not.
    /// </summary>
    private bool CheckUpGrade()
    {
        List<int> level_skill = RoleAttributes.level_skill;
        int[] min_level_skill = level_skill.ToArray();
        if (RoleAttributes.level < Mathf.Min(min_level_skill) + 10)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Reached from the pay request and also from AllUpGradeBtnClickCallBack for each -1 entry. A
    /// role already at RoleDatas.Count is left unchanged.
    /// </summary>
    void UpgradeBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            if (RoleAttributes.isUnlock && RoleAttributes.level < RoleDatas.Count)
            {   
                RoleAttributes.level++;
                // Daily task counters record the upgrade before the server is told.
                LoadingSaveData.GetInstance().dailyTaskSaveData.roleUpgrade++;
                LoadingSaveData.GetInstance().dailyTaskSaveData.roleOrMountUpgrade++;
                KBEMgr.Instance.reqCharacterUpgradeNums(1);
                // Sends the new level to the server with the saved form of the attributes.
                KBEMgr.Instance.reqUpdateCharacterInfo(CurShowEleNum, RoleAttributes.ConvertToSavedDictionary(), RoleAttributes);
                // GlobalData and the main scene's level label follow only the selected character,
                // not every character viewed.
                if (CurShowEleNum == CharacterShow.instance.SelectRoleNum)
                {
                    GlobalData.RoleLevel = RoleAttributes.level;
                }
                CharacterLevelText.text = RoleAttributes.level.ToString();
                if (CurShowEleNum == CharacterShow.instance.SelectRoleNum)
                {
                    MainSceneManager.instance.CharacterLevelText.text = "Lv." + RoleAttributes.level;
                }
                // Redraws attributes, skills and the button for the new level.
                FreshAttributeData(CurShowEleNum, false);
                if (RoleAttributes.level < RoleDatas.Count)
                {
                    IsCharacterBuy();
                }
                CharacterShow.instance.CharacterGradeUpEffect(CurShowEleNum);
                LORVOTEC.Instance.Collector.OnPurchase("角色"+RoleAttributes.baseCharacterID.ToString()+"升级", 1, LoadingResources.Instance.roleSaveData[(BaseCharacterID)(CurShowEleNum + 1)].roleData[RoleAttributes.level - 1].currencyNumber);
            }
        }
        else if (flag == 0)
        {
            // flag 0 shows an error hint; any other flag is ignored.
            UIHintManager.instance.CreateHint("人物升级数据有误！");
        }
    }

    void BuyCharacterBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            // The buy panels close and the character is marked owned before anything is redrawn.
            BuyCharacterPanel.gameObject.SetActive(false);
            RoleAttributes.isUnlock = true;
            LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.unlockRoleNumber, 1);
            // baseCharacterID minus one turns the ID back into the zero-based character index the
            // server call takes.
            KBEMgr.Instance.reqUpdateCharacterInfo((int)RoleAttributes.baseCharacterID - 1, RoleAttributes.ConvertToSavedDictionary(), RoleAttributes);
            IsCharacterBuy();
            CharacterShow.instance.BuyPanel.gameObject.SetActive(false);
            CharacterScroll.instance.clickPitchOnTrans.renderer.enabled = true;
            CharacterScroll.instance.UnLockCharacter(CurShowEleNum);
            CharacterShow.instance.OpenUnlockPanel();
            // Redrawn last so the rows read the new isUnlock.
            FreshAttributeData(CurShowEleNum);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("购买人物数据有误！");
        }
    }

	/// <summary>
	///网络购买坤坤就发送
	/// </summary>
    public void GetCharacter(BaseCharacterID characterID) {
        Debug.Log("GetCharacter");
        // Unlocks the given character in the save data, which need not be the one on screen. The
        // flag was just set, so the panels below end in the owned state, and the shown character
        // is redrawn afterwards.
        RoleAttribute _roleAttributes = LoadingSaveData.GetInstance().roleDynamicData[characterID];
        _roleAttributes.isUnlock = true;
        LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.unlockRoleNumber, 1);
        KBEMgr.Instance.reqUpdateCharacterInfo((int)_roleAttributes.baseCharacterID - 1, _roleAttributes.ConvertToSavedDictionary(), _roleAttributes);
        BuyCharacterPanel.gameObject.SetActive(!_roleAttributes.isUnlock);
        AllSkillUpgradeBtn.gameObject.SetActive(_roleAttributes.isUnlock);
        AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").gameObject.SetActive(_roleAttributes.isUnlock);
        if (!_roleAttributes.isUnlock)
        {
            characterInfoText.text = Util_zh.TextOfNewline(characterInfoText, characterInfoArr[CurShowEleNum], 210);
            UpgradeBtnSprite.SetSprite("LockCharacterBuyBtn");
            UpgradePriceSprite.SetSprite(LoadingResources.Instance.accountLevelData[AccountInformation.Instance.Level].currencyTypes[CurShowEleNum].ToString());
            UpgradePriceText.text = LoadingResources.Instance.accountLevelData[AccountInformation.Instance.Level].currencyNumber[CurShowEleNum].ToString();
        }
        else
        {
            UpgradeBtnSprite.SetSprite("gradeUpBtn_1");
        }

        // The scroll takes the zero-based index, one less than the ID.
        CharacterScroll.instance.UnLockCharacter((int)characterID - 1);

        FreshAttributeData(CurShowEleNum);
    }

    //设置角色是否被购买，是否显示角色升级按钮
    public bool IsCharacterBuy()
    {
        // Called from most refreshes, including once per skill row from freshSkillData; it returns
        // the owned flag for the caller to branch on.
        BuyCharacterPanel.gameObject.SetActive(!RoleAttributes.isUnlock);
        AllSkillUpgradeBtn.gameObject.SetActive(RoleAttributes.isUnlock);
        AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").gameObject.SetActive(RoleAttributes.isUnlock);
        if (!RoleAttributes.isUnlock)
        {
            // A locked character shows its intro, wrapped at 210, and its buy price for the
            // current account level.
            characterInfoText.text = Util_zh.TextOfNewline(characterInfoText, characterInfoArr[CurShowEleNum], 210);
            UpgradePriceSprite.SetSprite(LoadingResources.Instance.accountLevelData[AccountInformation.Instance.Level].currencyTypes[CurShowEleNum].ToString());
            UpgradePriceText.text = LoadingResources.Instance.accountLevelData[AccountInformation.Instance.Level].currencyNumber[CurShowEleNum].ToString();
        }
        else
        {
        }
        return RoleAttributes.isUnlock;
    }

    /// <summary>
    /// An unlocked character's upgrade price is written, even at max level; a locked one keeps the
    /// buy price that IsCharacterBuy wrote. The texts are then hidden rather than cleared, which
    /// keeps roleData[level - 1] as a valid row.
    /// </summary>
    private void JugeUpgradeBtnState(bool isMaxLevel, int CurCharacterNum)
    {
        CurrencyType currencyName = LoadingResources.Instance.roleSaveData[(BaseCharacterID)(CurCharacterNum + 1)].roleData[RoleAttributes.level - 1].currencyName;
        int currencyNumber = LoadingResources.Instance.roleSaveData[(BaseCharacterID)(CurCharacterNum + 1)].roleData[RoleAttributes.level - 1].currencyNumber;
        if (RoleAttributes.isUnlock)
        {
            // Only coin and diamond have price sprites; another currency keeps the previous
            // sprite.
            if (currencyName == CurrencyType.Coin)
            {
                UpgradePriceSprite.SetSprite("Coin");
            }
            else if (currencyName == CurrencyType.Diamonds)
            {
                UpgradePriceSprite.SetSprite("Diamond");
            }
            UpgradePriceText.text = currencyNumber.ToString();
        }
        UpgradeBtn.enabled = !isMaxLevel;
        UpgradeBtn.transform.FindChild("PriceUnit").renderer.enabled = !isMaxLevel;
        UpgradeBtn.transform.FindChild("Num").renderer.enabled = !isMaxLevel;
		UpgradeBtn.transform.FindChild("xiaohao").renderer.enabled = !isMaxLevel;
		
		
        if (!isMaxLevel)
        {
            // -0.29 is the button's height when a price row shows; the branches that hide the
            // price move it to -0.15.
            Util_zh.SetLocalY(UpgradeBtn.transform, -0.29f);
            if (RoleAttributes.isUnlock)
            {
                UpgradeBtnSprite.SetSprite("gradeUpBtn_1");
            }
            else if (CurShowEleNum == 3)
            {
                UpgradeBtn.enabled = false;
                Util_zh.SetLocalY(UpgradeBtn.transform, -0.15f);
                UpgradeBtnSprite.SetSprite("fristChargeSprite");

                UpgradeBtn.transform.FindChild("PriceUnit").renderer.enabled = false;
                UpgradeBtn.transform.FindChild("Num").renderer.enabled = false;
				
                UpgradeBtn.transform.FindChild("xiaohao").renderer.enabled = false;
            }
            else
            {
                UpgradeBtnSprite.SetSprite("LockCharacterBuyBtn");
            }
        }
        else
        {
            // At max level the button shows the max sprite and stays disabled.
            Util_zh.SetLocalY(UpgradeBtn.transform, -0.15f);
            UpgradeBtnSprite.SetSprite("maxLevelSprite");
        }
    }

    private IEnumerator WaitForFreshUpgradePricePos()
    {
        // Waits a frame so the text bounds match the new price text. Example: a text 0.4 wide
        // places the price sprite at x -0.2, left of the centred number.
        yield return 1;
        float posX = UpgradePriceText.renderer.bounds.size.x / 2;
        UpgradePriceSprite.transform.localPosition = new Vector3(-posX, 0.52f, -0.01f);
        UpgradePriceText.renderer.enabled = true;
    }

    /// <summary>
    /// One-argument form for the CharacterShow.RoleShowEvent subscriptions.
    /// </summary>
    void FreshAttributeData(int Index)
    {
        FreshAttributeData(Index, true);
    }

    public void FreshAttributeData(int Index, bool isGradeUp = true)
    {
        // CharacterShow must already hold the RoleAttributes and RoleDatas for Index; they are
        // copied from it, not looked up by Index.
        CurShowEleNum = Index;
        RoleAttributes = CharacterShow.instance.RoleAttributes;
        RoleDatas = CharacterShow.instance.RoleDatas;
        CharacterLevelText.text = RoleAttributes.level.ToString();
        if (CurShowEleNum == CharacterShow.instance.SelectRoleNum)
        {
            MainSceneManager.instance.CharacterLevelText.text = "Lv." + RoleAttributes.level;
        }
        // Skills are redrawn before the buy state, and each skill row also re-checks ownership
        // itself.
        FreshSkillData(CurShowEleNum);
        if (IsCharacterBuy() == true)
        {
            CharacterShow.instance.BuyPanel.gameObject.SetActive(false);
            CharacterLevelText.gameObject.SetActive(true);
        }
        else
        {
            CharacterShow.instance.BuyPanel.gameObject.SetActive(true);
            CharacterLevelText.gameObject.SetActive(false);
        }
        float[] CurAttribute = new float[9];
        float[] NextAttribute = null;
        // Row level - 1 holds the current level's values; a value of -1 marks an attribute that
        // level doesn't show.
        CurAttribute[0] = RoleDatas[RoleAttributes.level - 1].velocityFront;
        CurAttribute[1] = RoleDatas[RoleAttributes.level - 1].maxVelocityFront;
        CurAttribute[2] = RoleDatas[RoleAttributes.level - 1].expPlus;
        CurAttribute[3] = RoleDatas[RoleAttributes.level - 1].goldBouns;
        CurAttribute[4] = RoleDatas[RoleAttributes.level - 1].pieceChance;
        CurAttribute[5] = RoleDatas[RoleAttributes.level - 1].decAvoidVelocityPlus;
        CurAttribute[6] = RoleDatas[RoleAttributes.level - 1].invincibleTime;
        CurAttribute[7] = RoleDatas[RoleAttributes.level - 1].mountStarNeed;
        CurAttribute[8] = RoleDatas[RoleAttributes.level - 1].reviveTime;
        bool isMaxLevel = false;
        // The next level's row exists only below RoleDatas.Count; otherwise the character is at
        // max level and NextAttribute stays null.
        if (RoleAttributes.level < RoleDatas.Count)
        {
            NextAttribute = new float[9];
            NextAttribute[0] = RoleDatas[RoleAttributes.level].velocityFront;
            NextAttribute[1] = RoleDatas[RoleAttributes.level].maxVelocityFront;
            NextAttribute[2] = RoleDatas[RoleAttributes.level].expPlus;
            NextAttribute[3] = RoleDatas[RoleAttributes.level].goldBouns;
            NextAttribute[4] = RoleDatas[RoleAttributes.level].pieceChance;
            NextAttribute[5] = RoleDatas[RoleAttributes.level].decAvoidVelocityPlus;
            NextAttribute[6] = RoleDatas[RoleAttributes.level].invincibleTime;
            NextAttribute[7] = RoleDatas[RoleAttributes.level].mountStarNeed;
            NextAttribute[8] = RoleDatas[RoleAttributes.level].reviveTime;
        }
        else
        {
            isMaxLevel = true;
        }
        JugeUpgradeBtnState(isMaxLevel, Index);
        // Keeps the slots whose value isn't -1 and packs them to the front. Example: values -1, 2,
        // -1, 5, -1, -1, -1, -1, 3 give three rows with slots 1, 3 and 8, so bars 0 to 2 show and
        // bar 3 hides.
        int temp = 0;
        for (int i = 0; i < CurAttribute.Length; i++)
        {
            if (CurAttribute[i] != -1)
            {
                temp++;
            }
        }
        AttributeDatas = new float[temp, 3];
        int j = 0;
        for (int i = 0; i < CurAttribute.Length; i++)
        {
            if (CurAttribute[i] != -1)
            {
                AttributeDatas[j, 0] = CurAttribute[i];
                // NextAttribute is null at max level, so it is read only below max.
                if (!isMaxLevel)
                    AttributeDatas[j, 1] = NextAttribute[i];
                AttributeDatas[j, 2] = i;
                j++;
            }
        }
        for (int i = 0; i < attributeLength; i++)
        {
            if (i < temp)
            {
                AttributeNameTexts[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                AttributeNameTexts[i].transform.parent.gameObject.SetActive(false);
            }
        }
        // The loop indexes the four bars by packed row, so a level may have at most four
        // attributes not equal to -1.
        for (int i = 0; i < temp; i++)
        {
            AttributeNameTexts[i].text = AttributeNameArr[(int)AttributeDatas[i, 2]] + ":";
            AttributeNumTexts[i].text = AttributeDatas[i, 0].ToString();
            // At max level the arrow hides and the next value reads MAX.
            AttributeArrows[i].renderer.enabled = !isMaxLevel;
            if (!isMaxLevel)
            {
                AttributeNextNumTexts[i].text = AttributeDatas[i, 1].ToString();
            }
            else
            {
                AttributeNextNumTexts[i].text = "MAX";
            }
        }

    }
    #endregion

    void FreshSkillData(int charaterIndex, int skillIndex = -1)
    {
        // A skill index of 0 or more redraws that row; the default -1 redraws all six.
        if (skillIndex >= 0)
        {
            freshSkillData(charaterIndex, skillIndex);
        }
        else
        {
            for (int i = 0; i < skillLength; i++)
            {
                freshSkillData(charaterIndex, i);
            }
        }
    }

    #region 技能升级的响应和刷新
    //所有技能升级按钮的逻辑
    //FreshAllSkillUpGradeState用来刷新按钮上的价格，并统计技能的总价格
    //AllSkillUpgradeBtnClick，AllSkillUpgradeBtnClickCallBack分别响应按钮的点击，响应发送技能请求后的返回
    void FreshAllSkillUpGradeState()
    {
        // Walks skills from lowest level up, ties by slot, adding each upgradable skill while the
        // running total per currency fits the balance. Example with 100 coins and prices 60, 50,
        // 30 in that order: 60 is taken, 50 would make 110 and goes to the not-enough sum, 30
        // makes 90 and is taken, so the first and third slots go into the list.
        skillIndexList.Sort(TaskBarComparer);    

        AllSkilUpGradePriceCoinValue = 0;
        AllSkillUpGradePriceDiamondValue = 0;
        AllSkilUpGradePriceCoinValueNotEnough = 0;
        AllSkillUpGradePriceDiamondValueNotEnough = 0;

        AllSkilUpGradePriceCoinValueShow = 0;
        AllSkillUpGradePriceDiamondValueShow = 0;
        AllSkilUpGradeParam = string.Empty;
        int priceValue = 0;
        bool isAllMaxLevel = true;
        for (int i = 0; i < skillIndexList.Count; i++ )
        {
            // Skills that can't level up now or are at max are left out of every total.
            if (Skill_LevelUp.GetInstance().IsLevelUpEnable((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index) == true &&
                Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index) == false)
            {
                CurrencyType currancyType = Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).currency_1;
                if (currancyType == CurrencyType.Coin)
                {
                    priceValue = AllSkilUpGradePriceCoinValue + Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                    AllSkilUpGradePriceCoinValueShow += Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                    if (priceValue <= AccountInformation.Instance.Coin)
                    {
                        AllSkilUpGradeParam += skillIndexList[i].index.ToString() + ",";
                        AllSkilUpGradePriceCoinValue = priceValue;
                    }
                    else
                    {
                        AllSkilUpGradePriceCoinValueNotEnough += Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                        // A skipped skill doesn't stop the walk, so a cheaper one later can still
                        // fit.
                        continue;
                    }
                }
                else if (currancyType == CurrencyType.Diamonds)
                {
                    priceValue = AllSkillUpGradePriceDiamondValue + Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                    AllSkillUpGradePriceDiamondValueShow += Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                    if (priceValue <= AccountInformation.Instance.Diamond)
                    {
                        AllSkilUpGradeParam += skillIndexList[i].index.ToString() + ",";
                        AllSkillUpGradePriceDiamondValue = priceValue;
                    }
                    else
                    {
                        AllSkillUpGradePriceDiamondValueNotEnough += Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                        continue;
                    }
                }
            }
        }
        // The button counts as maxed only when every skill is at max, whether or not it can level
        // up now.
        for (int i = 0; i < SkillUpGradeBtns.Length; i++)
        {
            if (Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)CurShowEleNum + 1, i) == false)
            {
                isAllMaxLevel = false;
            }
        }
        // The button is shown, then hidden again when every skill is maxed, where the max sprite
        // shows instead. PriceUnit_2 stays hidden unless both currencies have a price.
        AllSkillUpgradeBtn.gameObject.SetActive(true);
        AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").gameObject.SetActive(false);
        AllSkillUpgradeBtn.gameObject.SetActive(!isAllMaxLevel);
        AllSkillMaxLevelSprite.renderer.enabled = isAllMaxLevel;
        AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").gameObject.SetActive(!isAllMaxLevel);
        if (isAllMaxLevel == true)
        {
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").gameObject.SetActive(false);
        }
        // The printed price uses the Show totals, which include skills the player can't yet
        // afford; with neither total above 0 the last branch prints a coin price of 0.
        if (AllSkilUpGradePriceCoinValueShow > 0 && AllSkillUpGradePriceDiamondValueShow <= 0)
        {
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").GetComponent<tk2dSprite>().SetSprite("Coin");
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1/Num").GetComponent<EasyFontTextMesh>().text = AllSkilUpGradePriceCoinValueShow.ToString();
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").gameObject.SetActive(false);
        }
        else if (AllSkillUpGradePriceDiamondValueShow > 0 && AllSkilUpGradePriceCoinValueShow <= 0)
        {
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").GetComponent<tk2dSprite>().SetSprite("Diamond");
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1/Num").GetComponent<EasyFontTextMesh>().text = AllSkillUpGradePriceDiamondValueShow.ToString();
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").gameObject.SetActive(false);
        }
        else if (AllSkilUpGradePriceCoinValueShow > 0 && AllSkillUpGradePriceDiamondValueShow > 0)
        {
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").gameObject.SetActive(true);
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").GetComponent<tk2dSprite>().SetSprite("Coin");
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1/Num").GetComponent<EasyFontTextMesh>().text = AllSkilUpGradePriceCoinValueShow.ToString();
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").GetComponent<tk2dSprite>().SetSprite("Diamond");
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2/Num").GetComponent<EasyFontTextMesh>().text = AllSkillUpGradePriceDiamondValueShow.ToString();
        }
        else
        {
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1").GetComponent<tk2dSprite>().SetSprite("Coin");
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_1/Num").GetComponent<EasyFontTextMesh>().text = AllSkilUpGradePriceCoinValueShow.ToString();
            AllSkillUpgradeBtn.transform.parent.FindChild("PriceUnit_2").gameObject.SetActive(false);
        }
    }
	
    //升级全部技能和角色的总价格
    private void FreshAllUpGradeState()
    {
        // Same greedy walk as FreshAllSkillUpGradeState, but the role upgrade is priced first and
        // so gets the balance before any skill.
        skillIndexList.Sort(TaskBarComparer);

        AllUpGradePriceCoinValue = 0;
        AllUpGradePriceDiamondValue = 0;
        AllUpGradePriceCoinValueNotEnough = 0;
        AllUpGradePriceDiamondValueNotEnough = 0;

        AllUpGradeParam = string.Empty;
        int priceValue = 0;
        CurrencyType currancyType = CurrencyType.Coin;

        bool isAllMaxLevel = false;
        // isAllMaxLevel here only means the role is at its top level.
        if (RoleAttributes.level >= RoleDatas.Count)
        {
            isAllMaxLevel = true;
        }
        // A locked character returns with every total at 0, so AllUpgradeBtnClick ends in its
        // no-cost branch.
        if(!RoleAttributes.isUnlock)
        {
            return;
        }
        //角色
        if (!isAllMaxLevel && CheckUpGrade())
        {
            currancyType = LoadingResources.Instance.roleSaveData[(BaseCharacterID)CurShowEleNum + 1].roleData[RoleAttributes.level - 1].currencyName;
            if (currancyType == CurrencyType.Coin)
            {
                priceValue = AllUpGradePriceCoinValue + LoadingResources.Instance.roleSaveData[(BaseCharacterID)CurShowEleNum + 1].roleData[RoleAttributes.level - 1].currencyNumber;
                if (priceValue <= AccountInformation.Instance.Coin)
                {
                    AllUpGradeParam += "-1,";
                    AllUpGradePriceCoinValue = priceValue;
                }
                else
                {
                    AllUpGradePriceCoinValueNotEnough += LoadingResources.Instance.roleSaveData[(BaseCharacterID)CurShowEleNum + 1].roleData[RoleAttributes.level - 1].currencyNumber;
                }
            }
            else if (currancyType == CurrencyType.Diamonds)
            {
                priceValue = AllUpGradePriceDiamondValue + LoadingResources.Instance.roleSaveData[(BaseCharacterID)CurShowEleNum + 1].roleData[RoleAttributes.level - 1].currencyNumber;
                if (priceValue <= AccountInformation.Instance.Diamond)
                {
                    AllUpGradeParam += "-1,";
                    AllUpGradePriceDiamondValue = priceValue;
                }
                else
                {
                    AllUpGradePriceDiamondValueNotEnough += LoadingResources.Instance.roleSaveData[(BaseCharacterID)CurShowEleNum + 1].roleData[RoleAttributes.level - 1].currencyNumber;
                }
            }
        }
        //技能
        for (int i = 0; i < skillIndexList.Count; i++)
        {
            if (Skill_LevelUp.GetInstance().IsLevelUpEnable((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index) == true &&
                Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index) == false)
            {
                currancyType = Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).currency_1;
                if (currancyType == CurrencyType.Coin)
                {
                    priceValue = AllUpGradePriceCoinValue + Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                    if (priceValue <= AccountInformation.Instance.Coin)
                    {
                        AllUpGradeParam += skillIndexList[i].index.ToString() + ",";
                        AllUpGradePriceCoinValue = priceValue;
                    }
                    else
                    {
                        AllUpGradePriceCoinValueNotEnough += Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                        continue;
                    }
                }
                else if (currancyType == CurrencyType.Diamonds)
                {
                    priceValue = AllUpGradePriceDiamondValue + Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                    if (priceValue <= AccountInformation.Instance.Diamond)
                    {
                        AllUpGradeParam += skillIndexList[i].index.ToString() + ",";
                        AllUpGradePriceDiamondValue = priceValue;
                    }
                    else
                    {
                        AllUpGradePriceDiamondValueNotEnough += Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndexList[i].index).num_1;
                        continue;
                    }
                }
            }
        }
    }
	
	//刷新技能的数据，激活和禁用按钮
    private void freshSkillData(int charaterIndex, int skillIndex)
    {
        // isCharcterShow is true when the character is not owned; the row then shows its lock
        // sprite and hides its upgrade controls.
        bool isMaxLevel = Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)charaterIndex + 1, skillIndex);
        bool isLock = false;
        bool isCharcterShow = !IsCharacterBuy();
        SkillStr sysString = Skill_LevelUp.GetInstance().GetWord((BaseCharacterID)charaterIndex + 1, skillIndex);
        SkillInfoTexts[skillIndex].text = Util_zh.TextOfNewline(SkillInfoTexts[skillIndex], sysString.intro, 460);

        // Uses CurShowEleNum; every caller passes CurShowEleNum as charaterIndex, so both name the
        // same character.
        int SkillLevel = Skill_LevelUp.GetInstance().GetSkillLevel((BaseCharacterID)(CurShowEleNum + 1), skillIndex);
        // unlockLevel is text and parsed on each refresh; the skill stays locked while the role
        // level is below it. Example: unlockLevel "10" locks at role level 9 and unlocks at 10.
        if (RoleAttributes.level < int.Parse(sysString.unlockLevel))
        {
            isLock = true;
        }
        else
        {
            isLock = false;
        }

        // Example: character 2, skill 4 gives UISkillButtonSprite_2_4, or
        // UISkillButtonSprite_2_4_0 while locked.
        string SkillButtonSpriteName = "UISkillButtonSprite_" + CurShowEleNum + "_" + skillIndex;
        if (isLock)
        {
            SkillButtonSpriteName += "_0";
            SkillNameTexts[skillIndex].text = string.Format("{0}({1}级解锁)", sysString.name, sysString.unlockLevel);
        }
        else
        {
            int maxSkillLevel = Skill_LevelUp.GetInstance().GetLimitlevel((BaseCharacterID)charaterIndex + 1, skillIndex);
            // All three branches print the same name and level.
            if (SkillLevel < maxSkillLevel) //Max(角色最高等级,技能自己的最高等级)
            {
                SkillNameTexts[skillIndex].text = String.Format("{0} (等级: {1})", sysString.name, SkillLevel);
            }
            else if (!isMaxLevel) 	//达到技能最大等级了, 但是还没达到技能可用的最大等级, 具体是多大要看characterxml.[Lv][Skill][字段]
            {
                SkillNameTexts[skillIndex].text = String.Format("{0} (等级: {1})", sysString.name, SkillLevel);
            }
            else
                SkillNameTexts[skillIndex].text = String.Format("{0} (等级: {1})", sysString.name, SkillLevel);

        }
        SkillSprites[skillIndex].SetSprite(SkillButtonSpriteName);
        SkillLockSprites[skillIndex].renderer.enabled = isCharcterShow || isLock;
        // The upgrade button and price show only for an owned character, an unlocked skill and a
        // level below max; the max sprite shows for an owned, unlocked skill at max.
        bool isShow = !isCharcterShow && !isLock && !isMaxLevel;
        SkillMaxLevelSprite[skillIndex].renderer.enabled = (!isCharcterShow && !isLock && isMaxLevel);
        SkillUpGradeBtns[skillIndex].enabled = isShow;
        SkillUpGradePriceSprites[skillIndex].gameObject.SetActive(isShow);
        SkillUpGradeBtns[skillIndex].transform.FindChild("BtnSprite").renderer.enabled = isShow;
		
        // Bulk totals are recomputed on every row refresh, so a full refresh re-sorts and
        // re-prices the skills six times.
        FreshAllSkillUpGradeState();
        FreshAllUpGradeState();
        // Not owned: the button sprite and price text keep what an earlier refresh wrote, hidden
        // by the lines above.
        if (isCharcterShow)
        {
            return;
        }
        if (isLock)
        {
            SkillUpGradeBtns[skillIndex].transform.FindChild("BtnSprite").GetComponent<tk2dSprite>().SetSprite("UpGradeBtn_0");
        }
        else
        {
            SkillUpGradeBtns[skillIndex].transform.FindChild("BtnSprite").GetComponent<tk2dSprite>().SetSprite("gradeUpBtn_1");
        }
        if (!isMaxLevel && !isLock)
        {
            // The price sprite is set for coin or diamond only; the number is written either way.
            int numberTemp = Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)charaterIndex + 1, skillIndex).num_1;
            if (Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)charaterIndex + 1, skillIndex).currency_1 == CurrencyType.Coin)
            {
                SkillUpGradePriceSprites[skillIndex].SetSprite("Coin");
            }
            else if (Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)charaterIndex + 1, skillIndex).currency_1 == CurrencyType.Diamonds)
            {
                SkillUpGradePriceSprites[skillIndex].SetSprite("Diamond");
            }
            SkillUpGradePriceTexts[skillIndex].text = numberTemp.ToString();
        }
    }
    void SkillBtnDown(tk2dUIItem btn)
    {
        // Finds which row was pressed and starts its long press timer.
        for (int i = 0; i < SkillBtns.Length; i++)
        {
            if (btn == SkillBtns[i])
            {
                StartCoroutine("LongPressSkill", i);
            }
        }
    }

    void SkillBtnUp()
    {
        // Stopping by name cancels a pending long press, so a release before 0.3 s doesn't show
        // the panel.
        StopCoroutine("LongPressSkill");
        showSkillInfo(false);
    }

    IEnumerator LongPressSkill(int skillIndex)
    {
        yield return new WaitForSeconds(0.3f);
        showSkillInfo(true, skillIndex);
    }

    void showSkillInfo(bool isShow, int skillIndex = 0)
    {
        if (isShow)
        {
            // The panel is lined up with the held row's height.
            Util_zh.SetLocalY(skillInfoPanel.transform, SkillBars[skillIndex].localPosition.y);
            skillInfoPanel.gameObject.SetActive(true);
            SkillStr sysString = Skill_LevelUp.GetInstance().GetWord((BaseCharacterID)CurShowEleNum + 1, skillIndex);
            SkillAttribute skillAttribute = Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, skillIndex);
            // Starts null; string concatenation treats null as empty, so the first += works.
            string infoString = null;
            bool isMaxLevel = Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)CurShowEleNum + 1, skillIndex);
            string[] strAttributeNext = null;
            if (!isMaxLevel)
            {
                strAttributeNext = Skill_LevelUp.GetInstance().GetWord_NextData((BaseCharacterID)CurShowEleNum + 1, skillIndex);
                // One line per entry in attribute_ui, as name, current value and next value with
                // rich-text colours; e.g. property A with 10 and 12 reads "A: 10 → 12".
                // sysString.property and strAttributeNext need at least as many entries.
                for (int i = 0; i < skillAttribute.attribute_ui.Length; i++)
                {
                    infoString += string.Format("<color=#ffe375>{0}:</color> {1} → <color=#a9d774>{2}</color>\n", sysString.property[i], skillAttribute.attribute_ui[i], strAttributeNext[i]);
                }
            }
            else
            {
                // At max level the next value reads MAX in another colour.
                for (int i = 0; i < skillAttribute.attribute_ui.Length; i++)
                {
                    infoString += string.Format("<color=#ffe375>{0}:</color> {1} → <color=#fe660a>{2}</color>\n", sysString.property[i], skillAttribute.attribute_ui[i], "MAX");
                }
            }
            skillInfoText.text = infoString;
        }
        else
        {
            skillInfoPanel.gameObject.SetActive(false);
        }
    }

    void AllSkillUpgradeBtnClick()
    {
        FreshAllSkillUpGradeState();
        // isMaxLevel turns false if any skill is below max; isMaxLevel_2 turns false if any skill
        // can level up now.
        bool isMaxLevel = true;
        bool isMaxLevel_2 = true;
        for (int i = 0; i < SkillUpGradeBtns.Length; i++)
        {
            if (Skill_LevelUp.GetInstance().IsLevelUpEnable((BaseCharacterID)CurShowEleNum + 1, i) == true)
            {
                isMaxLevel_2 = false;
            }
            if (Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)CurShowEleNum + 1, i) == false)
            {
                isMaxLevel = false;
            }
        }
        // Some skills are below max but none can level up now, so the skill hint opens; the price
        // checks below still run.
        if (isMaxLevel == false && isMaxLevel_2 == true)
        {
            OpenMaxSkillLevelHint();
        }
        // Nothing fit the balance: a coin shortage is reported first, then diamonds; with no
        // shortage nothing happens.
        if (AllSkilUpGradePriceCoinValue == 0 && AllSkillUpGradePriceDiamondValue == 0)
        {
            if (AllSkilUpGradePriceCoinValueNotEnough > 0)
            {
                AccountInformation.Instance.NoEnoughEvent(CurrencyType.Coin);
            }
            else if (AllSkillUpGradePriceDiamondValueNotEnough > 0)
            {
                AccountInformation.Instance.NoEnoughEvent(CurrencyType.Diamonds);
            }
        }
        else
        {
            // One currency when only one total is non-zero, otherwise both in a single request;
            // the index list goes along as the parameter.
            if (AllSkillUpGradePriceDiamondValue == 0)
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Coin, AllSkilUpGradePriceCoinValue, AllSkillUpGradeBtnClickCallBack, AllSkilUpGradeParam);
            }
            else if (AllSkilUpGradePriceCoinValue == 0)
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Diamonds, AllSkillUpGradePriceDiamondValue, AllSkillUpGradeBtnClickCallBack, AllSkilUpGradeParam);
            }
            else
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Coin, AllSkilUpGradePriceCoinValue, CurrencyType.Diamonds, AllSkillUpGradePriceDiamondValue, AllSkillUpGradeBtnClickCallBack, AllSkilUpGradeParam);
            }
        }
    }

    void AllSkillUpGradeBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            // RemoveEmptyEntries drops the empty piece after the trailing comma. Example: "0,3,"
            // gives 0 and 3.
            string[] param1 = param.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);//结果[0, 1, 2, 3, 4, 5]
            for (int i = 0; i < param1.Length; i++)
            {
                // Each listed skill levels up locally, plays its effect and has its row redrawn.
                Skill_LevelUp.GetInstance().OnLevelUp((BaseCharacterID)CurShowEleNum + 1, int.Parse(param1[i]));
                SkillGradeUpEffect(int.Parse(param1[i]));
                FreshSkillData(CurShowEleNum, int.Parse(param1[i]));
            }
            FreshAllSkillUpGradeState();
            FreshAllUpGradeState();
            StopCoroutine("UpgradeHint");
            // Restarting by name ends any earlier hint run before the new list is shown.
            StartCoroutine("UpgradeHint", param);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("技能升级数据有误！");
        }
    }
    public void AllUpgradeBtnClick()
    {
        // Prices are recomputed at press time so the request uses the current balance.
        FreshAllUpGradeState();
        if (AllUpGradePriceCoinValue == 0 && AllUpGradePriceDiamondValue == 0)

        {
            if (AllUpGradePriceCoinValueNotEnough > 0)
            {
                AccountInformation.Instance.NoEnoughEvent(CurrencyType.Coin);
            }
            else if (AllUpGradePriceDiamondValueNotEnough > 0)
            {
                AccountInformation.Instance.NoEnoughEvent(CurrencyType.Diamonds);
            }
            else
            {
                // Nothing priced and no shortage, so a hint is shown instead of a request.
                UIHintManager.instance.CreateHint("角色等级已满！");
            }

        }
        else
        {
            if (AllUpGradePriceDiamondValue == 0)
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Coin, AllUpGradePriceCoinValue, AllUpGradeBtnClickCallBack, AllUpGradeParam);
            }
            else if (AllUpGradePriceCoinValue == 0)
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Diamonds, AllUpGradePriceDiamondValue, AllUpGradeBtnClickCallBack, AllUpGradeParam);
            }
            else
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Coin, AllUpGradePriceCoinValue, CurrencyType.Diamonds, AllUpGradePriceDiamondValue, AllUpGradeBtnClickCallBack, AllUpGradeParam);
            }
        }
    }
    private void AllUpGradeBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            // The spent hint uses the totals from the last FreshAllUpGradeState, naming whichever
            // currencies are non-zero.
            if (AllUpGradePriceCoinValue == 0 && AllUpGradePriceDiamondValue == 0)
            {
            }

			
			
			else if(AllUpGradePriceDiamondValue==0)
			{
				 UIHintManager.instance.CreateHint(string.Format("消耗了金币: {0}", AllUpGradePriceCoinValue), new Vector3(0,0.3f,-5), Space.World);
			}
			else if(AllUpGradePriceCoinValue==0)
			{
				 UIHintManager.instance.CreateHint(string.Format("消耗了钻石: {0}", AllUpGradePriceDiamondValue), new Vector3(0,0.3f,-5), Space.World);
			}
			else
			{
				 UIHintManager.instance.CreateHint(string.Format("消耗了金币: {0}，钻石: {1}", AllUpGradePriceCoinValue, AllUpGradePriceDiamondValue), new Vector3(0,0.3f,-5), Space.World);
			}
			
			
            string[] param1 = param.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);//结果[0, 1, 2, 3, 4, 5]
            for (int i = 0; i < param1.Length; i++)
            {
                // -1 is the role entry; it reuses UpgradeBtnClickCallBack with flag 1 so the role
                // path does its own saving and redrawing.
                if (int.Parse(param1[i]) == -1)
                {
                    UpgradeBtnClickCallBack(1, string.Empty);
                }
                else
                {
                    Skill_LevelUp.GetInstance().OnLevelUp((BaseCharacterID)CurShowEleNum + 1, int.Parse(param1[i]));
                    SkillGradeUpEffect(int.Parse(param1[i]));
                    FreshSkillData(CurShowEleNum, int.Parse(param1[i]));

                }
            }
            // Totals are recomputed after all entries, for the new balance and levels.
            FreshAllSkillUpGradeState();
            FreshAllUpGradeState();
            StopCoroutine("UpgradeHint");
            StartCoroutine("UpgradeHint", param);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("升级数据有误！");
        }
    }
    IEnumerator UpgradeHint(string param)
    {
        // One hint per entry, 0.1 s apart, each 0.3 lower than the last. Example: "-1,3," shows
        // the role hint at y 0 and skill 3's hint at y -0.3.
        string[] indexArr = param.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);//结果[0, 1, 2, 3, 4, 5]
        for (int i = 0; i < indexArr.Length; i++)
        {
            if (int.Parse(indexArr[i]) == -1)
            {
                UIHintManager.instance.CreateHint("人物等级 +1", new Vector3(0, -0.3f * i, -5), Space.World);
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                UIHintManager.instance.CreateHint(string.Format("技能: {0} 等级+1", Skill_LevelUp.GetInstance().GetWord((BaseCharacterID)(CurShowEleNum + 1), int.Parse(indexArr[i])).name), new Vector3(0, -0.3f * i, -5), Space.World);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    void SkillGradeUpEffect(int index)
    {
        UISoundMgr.instance.PlayerUpGradeSound();
        // Spawn is called on the prefab particle system; the instance is parented to the skill
        // icon so it follows the row.
        SkillGradeUpObj =SkillGradeUpPre.Spawn();
        SkillGradeUpObj.transform.SetParent(SkillSprites[index].transform);
        // A flat z scale, placed at z -0.03 relative to the icon.
        SkillGradeUpObj.transform.localScale = new Vector3(1f, 1f, 0.01f);
        SkillGradeUpObj.transform.localPosition = new Vector3(0, 0, -0.03f);
    }

    void SkillUpGradeBtnClick(tk2dUIItem btn)
    {


        // Stays -1 if the item isn't one of the upgrade buttons.
        int index = -1;
        for (int i = 0; i < SkillUpGradeBtns.Length; i++)
        {
            if (btn == SkillUpGradeBtns[i])
            {
                index = i;
                break;
            }
        }        
        // Can level up and below max: request payment with the slot as the parameter. Can't level
        // up: the skill hint opens. A maxed skill that can level up does nothing.
        if (Skill_LevelUp.GetInstance().IsLevelUpEnable((BaseCharacterID)CurShowEleNum + 1, index) == true)
        {

            if (Skill_LevelUp.GetInstance().IsMaxLevel((BaseCharacterID)CurShowEleNum + 1, index) == false)
            {
                CurrencyType currencyName = Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, index).currency_1;
                int currencyNumber = Skill_LevelUp.GetInstance().GetCurrency((BaseCharacterID)CurShowEleNum + 1, index).num_1;
                SvrEventReceiver.ReqPayEvent(currencyName, currencyNumber, SkillUpGradeBtnClickCallBack, index.ToString());
            }
        }
        else
        {
            OpenMaxSkillLevelHint();
        }
    }
    private void SkillUpGradeBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            // The slot comes back as the callback parameter, so it is read from there rather than
            // from the pressed button.
            int index = int.Parse(param);
            Skill_LevelUp.GetInstance().OnLevelUp((BaseCharacterID)CurShowEleNum + 1, index);
            SkillGradeUpEffect(index);
            FreshSkillData(CurShowEleNum, index);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("技能升级数据有误！");
        }
    }

    #endregion

    float GetSkillValue(SkillName SkillID, int SkillLevel)
    {
        // SkillLevel is 1-based, so row SkillLevel - 1 is used; its first attribute string is
        // parsed as a float.
        return float.Parse(skillData[SkillID].skilldata[SkillLevel - 1].skillAttribute[0]);
    }
}
