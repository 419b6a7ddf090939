/*
 * Shows the five playable characters side by side, tracks which one is on screen and which one is
 * selected for play, and announces both through static events. Awake sets the static instance,
 * adjusts the layout and creates the spawn pool. Start then spawns the models and sets the shown
 * index from GlobalData, which also loads that character's attributes and name. Paging writes
 * CurShowEleNum and choosing writes SelectRoleNum; both update shared state before firing their
 * event. Dress panels call the Change and SaveChange methods, which act on the shown character,
 * and SaveChange also sends its attributes through KBEMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterShow : MonoBehaviour
{
    /// <summary>
    /// Both events pass a 0-based character index; the matching BaseCharacterID is that index + 1.
    /// </summary>
    public delegate void RoleShowEvent(int index);
    public static event RoleShowEvent CurShowNumEvent;
    public static event RoleShowEvent SelectRoleNumEvent;
    private int selectRoleNum;
    /// <summary>
    /// 已选中使用的角色数,转职赋值 然后触发SelectRoleNum事件 通知形象和属性刷新
    /// </summary>
    public int SelectRoleNum
    {
        get
        {
            return selectRoleNum;
        }
        set
        {
            selectRoleNum = value;

            // GlobalData stores the role 1-based, so selecting index 2 gives RoleTypeNum 3, and
            // the level is read from the save entry for that same ID.
            GlobalData.RoleTypeNum = selectRoleNum + 1;
            GlobalData.RoleLevel = LoadingSaveData.GetInstance().roleDynamicData[(BaseCharacterID)(selectRoleNum + 1)].level;

            // Copies the four dress slots of the chosen role from the per-role table into the
            // active array; the table's first index is the slot and the second is the role.
            for (int i = 0; i < 4; i++)
            {
                GlobalData.DressIDArr[i] = GlobalData.DressIDOfAllArr[i, selectRoleNum];
            }
            // The event fires last, so listeners read GlobalData already updated for the new role.
            TriggerSelectRoleNumEvent(selectRoleNum);
        }
    }

    private int curShowEleNum;
    /// <summary>
    /// 当前展示的角色数，左右滑动操作 翻页赋值 然后触发CurShowNum事件 通知形象和属性的刷新
    /// </summary>
    public int CurShowEleNum
    {
        get
        {
            return curShowEleNum;
        }
        set
        {
            // Effects are swapped only when the index actually changes: the old model's effect
            // goes off and the new one's comes on. The checks skip slots that hold no model.
            if (curShowEleNum != value)
            {
                if (CharacterObj[curShowEleNum] != null)
                {

                    CharacterObj[curShowEleNum].ShowEffect(false);
                }
                if (CharacterObj[value] != null)
                {

                    CharacterObj[value].ShowEffect(true);
                }
            }
            // Even for an unchanged index the value is stored, the info is reloaded and the event
            // fires, so assigning the same index again makes every listener refresh.
            curShowEleNum = value;
            FreshInfo();
            TriggerCurShowNum(curShowEleNum);
        }
    }

    /// <summary>
    /// Static, so the event can be raised without an instance; the null check covers the case where
    /// nothing has subscribed.
    /// </summary>
    public static void TriggerCurShowNum(int index)
    {
        if (CurShowNumEvent != null)
        {
            CurShowNumEvent(index);
        }
    }

    public static void TriggerSelectRoleNumEvent(int index)
    {
        if (SelectRoleNumEvent != null)
        {
            SelectRoleNumEvent(index);
        }
    }
    /// <summary>
    /// True when the character on screen is the one selected for play; ClothesManager uses it to
    /// decide whether an outfit change also goes into the active dress array.
    /// </summary>
    public bool isUseCurEle
    {
        get { return CurShowEleNum == SelectRoleNum; }
    }
    public RoleAttribute RoleAttributes;
    public List<RoleDataManager> RoleDatas;
    public static CharacterShow instance;
    private Vector3 CharacterPreLocalScale = new Vector3(0.8f, 0.8f, 0.01f);
    public CharacterAnimationControl CharacterPrefab;
    private CharacterAnimationControl[] CharacterObj;
    public Transform CharacterTrans;
    //角色属性信息
    public Dictionary<BaseCharacterID, List<string>> roleIntroduceData;
    private Vector4 RoleNameTextColor;
    private Vector4 RoleIntroductionTextColor;
    private Vector4 RoleIntroductionBGColor;
    private float RoleIntroductionColorA = 0.0f;
    public GameObject CharacterGradeUpPre;
    private GameObject CharacterGradeUpObj;
    private GameObject CharacterGradeUpObj2;

    
    public Transform BuyPanel;//购买面板
    public EasyFontTextMesh infoText;//购买解锁文本

    //角色解锁数据
    private string[] characterInfoArr = new string[] {"已解锁角色小智", "擅长飞镖的忍者，小心你的身后！", "哆啦A梦的兄弟，全方位打击敌人！", "五行大山压不住你，蹦出个孙行者！", "据说她是白雪公主的孪生妹妹！", "公主！" };
    /// <summary>
    /// Indexed by CurShowEleNum in FreshInfo, so positions 0 to 4 line up with the five spawned
    /// models.
    /// </summary>
    private string[] roleNameArr = new string[] { "小智", "樱", "机器人", "孙悟空", "公主" };
    //角色解锁分页
    public Transform UnlockPanel;
    //解锁页面关闭
    public tk2dUIItem closeUnlockPanelBtn;


    void Awake()
    {
        // The instance is set in Awake so that other scripts' Start methods, such as
        // ClothesManager's, can reach it; the pool must exist before Start spawns from it.
        instance = this;
        ScreenAdaptation();
        CharacterPrefab.CreatePool();
    }

    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a disabled object gets no close
        // clicks.
        closeUnlockPanelBtn.OnClick += CloseUnlockPanel;
    }

    void OnDisable()
    {
        closeUnlockPanelBtn.OnClick -= CloseUnlockPanel;
    }

    void Start()
    {
        InitInfo();
    }

    #region 初始化角色模型，展示信息，调整屏幕适配
    /// <summary>
    /// 分辨率不同情况下，进行人物调整适配
    /// </summary>
    void ScreenAdaptation()
    {
        // A positive offset of 0.5 moves the group 0.15 left; a negative one of -0.5 is made
        // positive, moves the group 0.15 right and shrinks every scale axis by 0.05.
        float offsetScale = UISceneManager.screenOffsetScale;
        if (offsetScale > 0.0f)
        {
            transform.localPosition += Vector3.left * 0.3f * offsetScale;
        }
        else if (offsetScale < 0.0f)
        {
            offsetScale = -offsetScale;
            transform.localPosition += Vector3.right * 0.3f * offsetScale;
            transform.localScale -= Vector3.one * 0.1f * offsetScale;
        }

    }

    void InitInfo()
    {
        roleIntroduceData = LoadingResources.Instance.roleIntroduceData;
        // StartCoroutine runs CreateCharacter up to its yield at once, so CharacterObj holds all
        // five models when the CurShowEleNum assignment below toggles their effects; clothes are
        // applied a frame later.
        StartCoroutine(CreateCharacter());
        CurShowEleNum = GlobalData.RoleTypeNum - 1;
        FreshInfo();
    }
    void FreshInfo()
    {
        // Loads the attribute and role data for the shown character, using CurShowEleNum + 1 as
        // the BaseCharacterID key, and writes its name into the attribute UI.
        RoleAttributes = LoadingSaveData.GetInstance().roleDynamicData[(BaseCharacterID)(CurShowEleNum + 1)];
        RoleDatas = LoadingResources.Instance.roleSaveData[(BaseCharacterID)(CurShowEleNum + 1)].roleData;
        CharacterAttribute_UI.instance.nameText.text = roleNameArr[CurShowEleNum];
    }

    public void JugeSelectCharacter(int SelectCharacterIndex)
    {

        // Only an unlocked character can be selected, and the choice is taken from CurShowEleNum.
        if (LoadingSaveData.GetInstance().roleDynamicData[(BaseCharacterID)(CurShowEleNum + 1)].isUnlock)
        {
            SelectRoleNum = CurShowEleNum;
        }
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <returns>The character.</returns>
    IEnumerator CreateCharacter()
    {
        // Exactly five models are built, one per character, at indices 0 to 4.
        CharacterObj = new CharacterAnimationControl[5];

        for (int i = 0; i < CharacterObj.Length; i++)
        {
            CharacterObj[i] = CharacterPrefab.Spawn();

            CharacterObj[i].GetComponent<CharacterAnimationControl>().characterType = CharacterAnimationControl.CharacterType.click;
            CharacterObj[i].SetCharacterNum(i + 1);
            CharacterObj[i].name = "Element_" + i;
            CharacterObj[i].transform.parent = CharacterTrans;
            // Models are laid out along x at a fixed spacing from CharacterScroll; with a spacing
            // of 4, index 2 sits at x = 8.
            CharacterObj[i].transform.localPosition = new Vector3(GetComponent<CharacterScroll>().ElementOffsetPos.x * i, 0, 0);
            CharacterObj[i].transform.localScale = CharacterPreLocalScale;
            CharacterObj[i].transform.FindChild("Shadow").renderer.enabled = true;
        }
        // Waits one frame before dressing the models.
        yield return 1;
        FreshCloth();
    }

    #endregion

    #region 刷新角色模型形象
    /// <summary>
    /// 刷新角色形象
    /// </summary>
    void FreshCloth()
    {
        // Dresses each model from its own column of the dress table, passing slots 0, 2 and 1 in
        // that order and 0 as the last argument.
        for (int i = 0; i < CharacterObj.Length; i++)
        {
            CharacterObj[i].InitCharacter(i + 1, GlobalData.DressIDOfAllArr[0, i], GlobalData.DressIDOfAllArr[2, i], GlobalData.DressIDOfAllArr[1, i], 0);
        }
    }

    /// <summary>
    /// 判断是否显示特效动画
    /// </summary>
    public void ShowEffect()
    {
        // ShowEffect applies each model's stored slot-3 value, and HideEffect below sets every
        // model to 0.
        for (int i = 0; i < CharacterObj.Length; i++)
        {
            CharacterObj[i].ChangeEffects(GlobalData.DressIDOfAllArr[3, i]);
        }
    }
    public void HideEffect()
    {
        for (int i = 0; i < CharacterObj.Length; i++)
        {
            CharacterObj[i].ChangeEffects(0);
        }
    }

    /// <summary>
    /// 角色动画复位
    /// </summary>
    public void ResetAnimation()
    {
        // Resets every model's animation and then reapplies the stored clothes.
        for (int i = 0; i < CharacterObj.Length; i++)
        {
            CharacterObj[i].ChangeAnimation(0, false, 1);
        }
        FreshCloth();
    }

    /// <summary>
    /// 切换衣服
    /// </summary>
    /// <param name="index"></param>
    public void ChangeClothes(int index)
    {
        // The Change methods only alter the shown model's look; nothing is stored until SaveChange
        // is called.
        CharacterObj[CurShowEleNum].ChangeClothes(index);
    }

    /// <summary>
    /// 切换帽子
    /// </summary>
    /// <param name="index"></param>
    public void ChangeHats(int index)
    {
        CharacterObj[CurShowEleNum].ChangeHats(index);
    }


    /// <summary>
    /// 切换脸(腕)
    /// </summary>
    /// <param name="index"></param>
    public void ChangeFaces(int index)
    {
        CharacterObj[CurShowEleNum].ChangeFaces(index);
    }

    public void ChangeEffects(int index)
    {
        CharacterObj[CurShowEleNum].ChangeEffects(index);


    }

    /// <summary>
    /// 存储服装切换数据
    /// </summary>
    /// <param name="costumeType"></param>
    /// <param name="index"></param>
    public void SaveChange(int costumeType, int index)
    {
        CommitServerData(costumeType, index);
    }

    protected void CommitServerData(int costumeType, int index)
    {
        // costumeType maps to a slot: 2 is clothing, 0 head, 1 face and 3 exhaust. Any other value
        // changes nothing but the request is still sent.
        RoleAttribute roleAttribute = LoadingSaveData.GetInstance().roleDynamicData[(BaseCharacterID)(CurShowEleNum + 1)];
        switch (costumeType)
        {
            case 2:
                roleAttribute.currentCloth = (ClothID)index;
                break;
            case 0:
                roleAttribute.currentHead = (HeadAccessoryID)index;
                break;
            case 1:
                roleAttribute.currentFace = (FaceAccessoryID)index;
                break;
            case 3:
                roleAttribute.currentExhaust = (ExhaustAccessoryID)index;
                break;
        }
        //使用装备保存更新 无新增解锁装备消息
        KBEMgr.Instance.reqUpdateCharacterInfo(CurShowEleNum, roleAttribute.ConvertToSavedDictionary(), null);
    }

    #endregion

    #region 角色转职动画效果
    public void CharacterGradeUpEffect(int index)
    {
        // Creates two effect objects at the same local offset: one on the model at the given index
        // and one on the main scene's character.
        CharacterGradeUpObj = Instantiate(CharacterGradeUpPre) as GameObject;
        CharacterGradeUpObj.transform.SetParent(CharacterObj[index].transform);
        CharacterGradeUpObj.transform.localScale = new Vector3(1, 1, 0.01f);
        CharacterGradeUpObj.transform.localPosition = new Vector3(-1, 1, -0.1f);
        UISoundMgr.instance.PlayerUpGradeSound();

        CharacterGradeUpObj2 = Instantiate(CharacterGradeUpPre) as GameObject;
        CharacterGradeUpObj2.transform.SetParent(MainSceneManager.instance.GetCharacter().transform);
        CharacterGradeUpObj2.transform.localScale = new Vector3(1, 1, 0.01f);
        CharacterGradeUpObj2.transform.localPosition = new Vector3(-1, 1, -0.1f);
    }
    #endregion

    #region 解锁购买人物弹窗
    /// <summary>
    /// 购买解锁人物
    /// </summary>
    public void OpenUnlockPanel()
    {
        // Wraps the unlock text for the shown character at a width of 300.
        infoText.text = Util_zh.TextOfNewline(infoText, characterInfoArr[CurShowEleNum], 300);
        BuyPanel.gameObject.SetActive(false);
        // The flag stays set while the unlock panel is open and is cleared again in
        // CloseUnlockPanel.
        UISceneManager.refuseExitScene = true;
        // The head sprite is chosen by index, for example "CharacterHead_2" for index 2.
        UnlockPanel.FindChild("Panel/HeadSprite").GetComponent<tk2dSprite>().SetSprite("CharacterHead_" + CurShowEleNum);
        UnlockPanel.transform.localPosition = new Vector3(0, 0, -0.5f);
        PanelMoveCtrl.instance.OpenPanel(UnlockPanel.FindChild("Panel").gameObject, 0.3f, UnlockPanel.FindChild("Mask").gameObject);
        // In TV mode, focus moves to the close button; CloseUnlockPanel moves focus back.
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SetCurBtn(closeUnlockPanelBtn);
        }
    }

    public void CloseUnlockPanel()
    {
        UISceneManager.refuseExitScene = false;
        PanelMoveCtrl.instance.ClosePanel(UnlockPanel.FindChild("Panel").gameObject, 0.3f, UnlockPanel.FindChild("Mask").gameObject, UnlockPanel);
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.BackToPreBtn(-1);
        }
    }
    
    public CharacterAnimationControl GetCharacterAni(int index)
    {
        // Returns the spawned model at a 0-based index.
        return CharacterObj[index];
    }

    #endregion
}
