/*
 * Drives the main menu screen. On wake it builds a character pool, moves layout elements to fit
 * the screen offset, shows the ladder credit rank, and starts spawning the preview character.
 * While enabled, each menu button's OnClick calls a handler. A handler either shows a hint and
 * returns, when guide progress has not unlocked the feature or its SysStateMgr.StateArr entry
 * marks it as under maintenance, or it switches the UISceneManager scene and opens a panel.
 * CheckPet rebuilds the pet preview and fixes its transform one frame later. Clicks on the pet
 * play timed animations, guarded by isPetJumping.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MainSceneManager : SceneModuleMove
{
    public CharacterAnimationControl CharacterPre;
    /// <summary>
    /// Spawned from the CharacterPre pool by CreateCharacter. It is null until that coroutine's
    /// first step has run, so GetCharacter returns null before then.
    /// </summary>
    private CharacterAnimationControl CharacterTmp;
    /// <summary>
    /// Pet preview built by CheckPet. Each CheckPet call destroys the previous one. While it is
    /// null, PetButtonClick ignores clicks.
    /// </summary>
    private MountScriptLWF curPetAni;
    public Transform CharacterTrans;
    public Transform PetTrans;
    public EasyFontTextMesh PetLevelText, CharacterLevelText;
    public tk2dUIItem LevelModeBtn, NormalModeBtn, LadderModeBtn, ChallengeModeBtn;
    public tk2dUIItem CreditBtn, TaskBtn, PetBtn, PetBigBtn, CharacterBtn, ClothesBtn, RankBtn, MailBtn, FriendBtn, PromotionBtn, ShopBtn, LuckyDrawBtn;
    public Transform StartBtns;
    public tk2dUIItem SettingBtn;

    public EasyFontTextMesh pvpCreditText;
    public tk2dSprite pvpCreditLevelSprite, pvpCreditLevelNameSprite, pvpCreditLevelNumSprite;

    public Transform LevelHintPanel;
    public tk2dUIItem LevelHintConfirmBtn, LevelHintCancelBtn,LevelHintCloseBtn;


    /// <summary>
    /// Set to true by LevelModeBtnClick. Cleared by the confirm handler, or right at the start of
    /// HideLevelHint, before the closing tween finishes.
    /// </summary>
    public bool isLevelHintOpen;

    public tk2dUIItem OneKeyUpgradeCharacterBtn;
    public tk2dUIItem OneKeyUpgradePetBtn;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static MainSceneManager instance;

    /// <summary>
    /// CreatePool must run before CreateCharacter's Spawn. The coroutine is started by name, and
    /// its first frame runs right away.
    /// </summary>
    void Awake()
    {
        instance = this;
        CharacterPre.CreatePool();
        ScreenAdaptation();
        ShowPvpCredit();
        StartCoroutine("CreateCharacter");
    }

    void ScreenAdaptation()
    {
        // The sign of the offset picks the layout. Positive moves the head menu right and spreads
        // the mid info apart. Negative pulls the mid info inward and shrinks the start button.
        // Zero changes nothing. For example, 0.5 moves each element 0.15 units; -0.5 moves them
        // 0.15 units the other way and reduces the start button scale by 0.05 on every axis.
        float screenOffsetScale = UISceneManager.screenOffsetScale;

        if (screenOffsetScale > 0)
        {
            transform.FindChild("Anchor (MiddleLeft)/HeadMenu").localPosition += 0.3f * screenOffsetScale * Vector3.right;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/RankInfo").localPosition += 0.3f * screenOffsetScale * Vector3.left;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/Credit").localPosition += 0.3f * screenOffsetScale * Vector3.left;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/PetInfo").localPosition += 0.3f * screenOffsetScale * Vector3.right;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/Pet").localPosition += 0.3f * screenOffsetScale * Vector3.right;
        }
        else if (screenOffsetScale < 0)
        {
            // The sign is dropped here because the directions below are already reversed, so only
            // the magnitude is needed.
            screenOffsetScale *= -1f;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/RankInfo").localPosition += 0.3f * screenOffsetScale * Vector3.right;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/Credit").localPosition += 0.3f * screenOffsetScale * Vector3.right;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/PetInfo").localPosition += 0.3f * screenOffsetScale * Vector3.left;
            transform.FindChild("Anchor (MiddleCenter)/MidInfo/Pet").localPosition += 0.3f * screenOffsetScale * Vector3.left;
            transform.FindChild("Anchor (LowerCenter)/StartButton").localScale -= 0.1f * screenOffsetScale * Vector3.one;
        }
    }

    /// <summary>
    /// Each subscription here is paired with a removal in OnDisable. A handler added here but not
    /// removed there would fire once more after every re-enable. The close button shares the cancel
    /// handler.
    /// </summary>
    void OnEnable()
    {
#region PVE模式开启
        LevelModeBtn.OnClick += LevelModeBtnClick;
        LevelHintConfirmBtn.OnClick += LevelHintConfirmBtnClick;
        LevelHintCancelBtn.OnClick += LevelHintCancelBtnClick;
        LevelHintCloseBtn.OnClick += LevelHintCancelBtnClick;
#endregion
        NormalModeBtn.OnClick += NormalModeBtnClick;
        LadderModeBtn.OnClick += LadderModeBtnClick;
        ChallengeModeBtn.OnClick += ChallengeModeBtnClick;
        TaskBtn.OnClick += TaskBtnClick;
        PetBtn.OnClick += PetBtnClick;
        PetBigBtn.OnClick += PetBigBtnClick;
        CharacterBtn.OnClick += CharacterBtnClick;
        ClothesBtn.OnClick += ClothesBtnClick;
        RankBtn.OnClick += RankBtnClick;
        MailBtn.OnClick += MailBtnClick;
        FriendBtn.OnClick += FriendBtnClick;
        PromotionBtn.OnClick += PromotionBtnClick;
        ShopBtn.OnClick += ShopBtnClick;
        LuckyDrawBtn.OnClick += LuckyDrawBtnClick;
        SettingBtn.OnClick += SettingBtnClick;

        OneKeyUpgradeCharacterBtn.OnClick += OneKeyUpgradeCharacterBtnClick;
        OneKeyUpgradePetBtn.OnClick += OneKeyUpgradePetBtnClick;
    }

    void OnDisable()
    {
#region PVE模式开启
        LevelModeBtn.OnClick -= LevelModeBtnClick;
        LevelHintConfirmBtn.OnClick -= LevelHintConfirmBtnClick;
        LevelHintCancelBtn.OnClick -= LevelHintCancelBtnClick;
        LevelHintCloseBtn.OnClick -= LevelHintCancelBtnClick;
#endregion
        NormalModeBtn.OnClick -= NormalModeBtnClick;
        LadderModeBtn.OnClick -= LadderModeBtnClick;
        ChallengeModeBtn.OnClick -= ChallengeModeBtnClick;
        TaskBtn.OnClick -= TaskBtnClick;
        PetBtn.OnClick -= PetBtnClick;
        PetBigBtn.OnClick -= PetBigBtnClick;
        CharacterBtn.OnClick -= CharacterBtnClick;
        ClothesBtn.OnClick -= ClothesBtnClick;
        RankBtn.OnClick -= RankBtnClick;
        MailBtn.OnClick -= MailBtnClick;
        FriendBtn.OnClick -= FriendBtnClick;
        PromotionBtn.OnClick -= PromotionBtnClick;
        ShopBtn.OnClick -= ShopBtnClick;
        LuckyDrawBtn.OnClick -= LuckyDrawBtnClick;
        SettingBtn.OnClick -= SettingBtnClick;

        OneKeyUpgradeCharacterBtn.OnClick -= OneKeyUpgradeCharacterBtnClick;
        OneKeyUpgradePetBtn.OnClick -= OneKeyUpgradePetBtnClick;
    }

    /// <summary>
    /// Dan and sub-level are derived from the credit through AccountInformation. The credit is also
    /// recorded as the ladder score for growth tasks before the rank sprites are chosen by name.
    /// </summary>
    void ShowPvpCredit()
    {
        int credit = AccountInformation.Instance.PvpCredit;
        int dan = AccountInformation.GetPvpCreditDan(credit);
        int levelNum = AccountInformation.GetPvpCreditDanLevel(credit);
        LoadingSaveData.GetInstance().growthTaskSaveData.SetGrowthTaskData(GrowThTaskType.getScore_PVPLadder, credit);

        pvpCreditText.text = credit.ToString();
        pvpCreditLevelSprite.SetSprite("levelSprite_" + dan + " 1");
        pvpCreditLevelNameSprite.SetSprite("levelText_" + dan);
        // Only dans below 5 have a sub-level numeral. For example, dan 3 at level 2 uses
        // "levelNum_3_2"; dan 5 and above hide the numeral renderer.
        if (dan < 5)
        {
            pvpCreditLevelNumSprite.SetSprite("levelNum_" + dan + "_" + levelNum);
        }
        else
        {
            pvpCreditLevelNumSprite.renderer.enabled = false;
        }
    }

    IEnumerator CreateCharacter()
    {
        // The character is spawned under CharacterTrans, set to respond to clicks, and given a
        // visible shadow. FreshCharacter then runs one frame later.
        CharacterTmp = CharacterPre.Spawn(Vector3.forward);
        CharacterTmp.transform.parent = CharacterTrans;
        CharacterTmp.GetComponent<CharacterAnimationControl>().characterType = CharacterAnimationControl.CharacterType.click;
        CharacterTmp.transform.FindChild("Shadow").renderer.enabled = true;
        yield return 1;

        FreshCharacter();
        // The lock conditions used to grey out buttons here repeat those in PetBtnClick,
        // LadderModeBtnClick and ClothesBtnClick, so a change to one must be copied to the other.
        if (AccountInformation.Instance.guidePvpNormal < 3 || AccountInformation.Instance.guideStep < 16)
        {
            PetBtn.transform.FindChild("NameSprite").GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }

        if (AccountInformation.Instance.guidePvpNormalWin < 2 || AccountInformation.Instance.guideStep < 25)
        {
            LadderModeBtn.GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }

        // Each diamond counts as 60 coins. For example, 100 coins and 2 diamonds give 220, which
        // is compared with openClothesCoins.
        if (AccountInformation.Instance.guideCoinValue + AccountInformation.Instance.guideDiamondValue * 60 < GuideInUICtrl.openClothesCoins || AccountInformation.Instance.guideStep < 29)
        {
            ClothesBtn.transform.FindChild("NameSprite").GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    public CharacterAnimationControl GetCharacter()
    {
        return CharacterTmp;
    }

    /// <summary>
    /// Places and scales the character, then waits a frame before applying the role and dress IDs.
    /// The dress array is passed in the order 0, 2, 1. Afterwards it shows or hides the pet level
    /// label's parent, depending on whether a pet is in use.
    /// </summary>
    IEnumerator freshCharacter()
    {
        CharacterTmp.transform.parent = CharacterTrans;
        CharacterTmp.transform.localPosition = new Vector3(0.3f, -1.21f, -0.03f);
        CharacterTmp.transform.localScale = new Vector3(0.72f, 0.72f, 0.01f);

        yield return 1;
        CharacterTmp.SetCharacterNum(GlobalData.RoleTypeNum);
        CharacterTmp.InitCharacter(GlobalData.RoleTypeNum, GlobalData.DressIDArr[0], GlobalData.DressIDArr[2], GlobalData.DressIDArr[1], 0);

        if (PetManager.instance.GetUsePet() == null)
        {
            if (PetLevelText.transform.parent.gameObject.activeSelf)
            {
                PetLevelText.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!PetLevelText.transform.parent.gameObject.activeSelf)
            {
                PetLevelText.transform.parent.gameObject.SetActive(true);
            }
            // The label reads "Lv." followed by the mount level of the pet currently in use.
            PetLevelText.text = "Lv." + MountSystemManager.instance.GetMountData(PetManager.instance.CurUsePet.petNum).level;
        }
    }

    public void FreshCharacter()
    {
        // Started by name, so the character updates a frame later while the task hint updates
        // immediately.
        StartCoroutine("freshCharacter");

        TaskHintInMain.instance.ShowTaskHint();
    }

    public MountScriptLWF GetCurPet()
    {
        return curPetAni;
    }
    /// <summary>
    /// The index selects a prefab from PetAnimationControl.instance.petAniPres and must be within
    /// its range. The position set here is temporary; checkPetTrans sets the final position, scale
    /// and animation a frame later.
    /// </summary>
    public void CheckPet(int index)
    {
        if (curPetAni != null) Destroy(curPetAni.gameObject);

        curPetAni = Instantiate(PetAnimationControl.instance.petAniPres[index]) as MountScriptLWF;
        curPetAni.transform.SetParent(PetTrans);
        curPetAni.transform.localPosition = new Vector3(-0.9f, 0.7f, 1f);
        curPetAni.GetComponent<MountScriptLWF>().lwfSpriteOffset = Vector3.zero;

        StartCoroutine("checkPetTrans", index);
    }
    /// <summary>
    /// After one frame the pet is moved forward to z = -0.01 and scaled down to 0.011. Its shadow
    /// is placed in the pet's own large local units. PetType 7 idles on CarAttack and every other
    /// type runs. The tick rate is then set.
    /// </summary>
    IEnumerator checkPetTrans()
    {
        yield return 1;
        curPetAni.transform.localPosition = new Vector3(-0.9f, 0.7f, -0.01f);
        curPetAni.transform.localScale = new Vector3(0.011f, 0.011f, 0.0001f);
        curPetAni.transform.FindChild("Shadow").localPosition = new Vector3(87f, -142f, 0f);
        curPetAni.transform.FindChild("Shadow").localScale = new Vector3(77f, 77f, 1f);
        if (PetManager.instance.GetShowPet().PetType == 7)
        {
            curPetAni.GetComponent<MountScriptLWF>().CarAttack();
        }
        else
        {
            curPetAni.GetComponent<MountScriptLWF>().PlayRun();
        }

        curPetAni.GetComponent<LWFPlayerAnimatedSprite>().SetTickRate(0.02f);
    }

    /// <summary>
    /// Stays true for the whole of PlayJump, so clicks that arrive meanwhile start nothing.
    /// </summary>
    bool isPetJumping;
    public void PetButtonClick()
    {
        if (curPetAni == null) return;
        if (!isPetJumping)
            StartCoroutine(PlayJump());
    }

    /// <summary>
    /// Counts taps on a type 7 pet. Even counts stop the attack and odd counts restart it.
    /// checkPetTrans starts that pet attacking, so the first tap (0) stops it. CheckPet does not
    /// reset the count.
    /// </summary>
    int CarStateNum;

    /// <summary>
    /// The click lock lasts the animation wait plus 0.5 s: 1.0 s for type 7, 0.75 s for type 2,
    /// 0.85 s for type 6 and 0.9 s for any other type.
    /// </summary>
    IEnumerator PlayJump()
    {
        isPetJumping = true;
        if (PetManager.instance.GetShowPet().PetType == 7)
        {
            if (CarStateNum % 2 == 0)
            {
                curPetAni.GetComponent<MountScriptLWF>().CarStopAttack();
            }
            else
            {
                curPetAni.GetComponent<MountScriptLWF>().CarAttack();
            }

            CarStateNum++;
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            float time = 0.4f;
            if (PetManager.instance.GetShowPet().PetType == 2)
			{
				time = 0.25f;
			}
			else if (PetManager.instance.GetShowPet().PetType == 6)
			{
				time = 0.35f;
			}
			curPetAni.GetComponent<MountScriptLWF>().PlayJump();
            yield return new WaitForSeconds(time);
            curPetAni.GetComponent<MountScriptLWF>().PlayEndJump();
        }

        yield return new WaitForSeconds(0.5f);
        isPetJumping = false;
    }

    public void LevelModeBtnClick()
    {
        // The mask fades from 0 to 0.8 while the panel grows from 0.2 to full scale with an
        // overshoot, both over 0.3 s. HideLevelHint reverses this.
        Util_zh.AlphaTo(LevelHintPanel.FindChild("MaskBG").gameObject, 0, 0.8f, 0.3f);
        LevelHintPanel.FindChild("Panel").localScale = Vector3.one * 0.2f;
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.3f, Vector3.one, LevelHintPanel.FindChild("Panel").gameObject);
        LevelHintPanel.gameObject.SetActive(true);
        isLevelHintOpen = true;

        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SwitchScene(13);
        }
    }
    void LevelHintConfirmBtnClick()
    {
        // Sets up a practice run: forest theme, maps 1 to 4, common difficulty, level 1. The level
        // is loaded through the PVE loading scene.
        GlobalData.mapTheme = MapTheme.Forest;
        GlobalData.gameModeType = GameModeType.Practice;
        GlobalData.level_Maps = new int[] { 1, 2, 3, 4 };
        GlobalData.levelDifficulty = LevelModeDifficultyType.Common;
        GlobalData.levelIndex = 1;
        GlobalData.LoadLevel("PVELoadingScene", "GameScene");
        isLevelHintOpen = false;
    }

    public void LevelHintCancelBtnClick()
    {
        StartCoroutine("HideLevelHint");
    }

    IEnumerator HideLevelHint()
    {
        isLevelHintOpen = false;
        // The closing tweens last 0.2 s, and the wait below matches them so the panel is
        // deactivated only once it has finished shrinking.
        Util_zh.AlphaTo(LevelHintPanel.FindChild("MaskBG").gameObject, 0.8f, 0f, 0.2f);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.2f, Vector3.one * 0.2f, LevelHintPanel.FindChild("Panel").gameObject);
        yield return new WaitForSeconds(0.2f);
        LevelHintPanel.gameObject.SetActive(false);

        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SwitchScene(0);
        }
    }

    public void NormalModeBtnClick()
    {
        // The PVP system is initialised before the event request. OnEnterNormalRoom receives the
        // reply.
        MonoSingleton<KBEMgr>.Instance.PVPSystem.Init();
        SvrEventReceiver.ReqEvent("2", OnEnterNormalRoom, string.Empty);
    }

    void OnEnterNormalRoom(int flag, string param)
    {
        // Only flag 1 moves on to the room scene; any other flag does nothing here.
        if (flag == 1)
        {
            UISceneManager.Instance.SwitchScene(EScene.pvpRoom);
            UpBarManager.instance.ShowSceneName("好友战");

            RoomPlayerManager.instance.ReqEnterRoom(PVPMODE.normal, true, 1);
        }
    }

    public void LadderModeBtnClick()
    {
        // PVPSystem.Init runs even when the ladder is still locked. The hint names the missing
        // step: the mount first, otherwise the wins still needed. For example, 1 win gives "1".
        MonoSingleton<KBEMgr>.Instance.PVPSystem.Init();
        if (AccountInformation.Instance.guidePvpNormalWin < 2 || AccountInformation.Instance.guideStep < 25)
        {
            if (AccountInformation.Instance.guidePvpNormal < 3 || AccountInformation.Instance.guideStep < 16)
            {
                UIHintManager.instance.CreateHint("先解锁坐骑才能解锁竞技场哦！");
            }
            else
            {
                UIHintManager.instance.CreateHint(string.Format("好友赛中再获得 {0} 次前2名即可解锁竞技场哦！", 2 - AccountInformation.Instance.guidePvpNormalWin));
            }
            return;
        }
        if (UISceneManager.Instance.curScene != EScene.main)
        {
            UISceneManager.Instance.SwitchScene(EScene.main);
        }
        PVPOptionMgr.instance.OpenPanel();
    }

    void ChallengeModeBtnClick()
    {
        // This mode always shows the not-yet-open hint.
        UIHintManager.instance.CreateHint("此模式尚未开启！");
    }

    void TaskBtnClick()
    {
        UISceneManager.Instance.SwitchScene(EScene.task);
        // A tab is chosen only when exactly one of daily or growth tasks has pending messages. If
        // both or neither do, the task scene keeps its own tab.
        if (TaskSceneManager.instance.dailyTaskMsgValue > 0 && TaskSceneManager.instance.growthTaskMsgValue <= 0)
        {
            TaskSceneManager.instance.TaskBtnHeadClick(0);
        }
        else if (TaskSceneManager.instance.dailyTaskMsgValue <= 0 && TaskSceneManager.instance.growthTaskMsgValue > 0)
        {
            TaskSceneManager.instance.TaskBtnHeadClick(1);
        }
    }

    public void PetBtnClick()
    {
        if (AccountInformation.Instance.guidePvpNormal < 3 || AccountInformation.Instance.guideStep < 16)
        {
            // The count is 3 minus the friend matches already played. For example, 1 played shows
            // 2.
            UIHintManager.instance.CreateHint(string.Format("再完成 {0} 局好友赛即可解锁坐骑哦！", 3 - AccountInformation.Instance.guidePvpNormal));
            return;
        }
        if (UISceneManager.Instance.curScene != EScene.character)
        {
            UISceneManager.Instance.SwitchScene(EScene.character);
        }
        // Scenes is indexed by casting curScene to int, so its order must follow the EScene
        // values.
        UISceneManager.Instance.Scenes[(int)UISceneManager.Instance.curScene].GetComponent<CharacterSceneManager>().SwitchPanel(3);
    }

    public void EggBtnClick()
    {
        // Uses the same unlock check and hint as PetBtnClick, but opens character panel 4.
        if (AccountInformation.Instance.guidePvpNormal < 3 || AccountInformation.Instance.guideStep < 16)
        {
            UIHintManager.instance.CreateHint(string.Format("再完成 {0} 局好友赛即可解锁坐骑哦！", 3 - AccountInformation.Instance.guidePvpNormal));
            return;
        }

        if (UISceneManager.Instance.curScene != EScene.character)
        {
            UISceneManager.Instance.SwitchScene(EScene.character);
        }
        UISceneManager.Instance.Scenes[(int)UISceneManager.Instance.curScene].GetComponent<CharacterSceneManager>().SwitchPanel(4);
    }

    public void PetBigBtnClick()
    {
        PetButtonClick();
    }

    public void CharacterBtnClick()
    {
        // Not gated. Opens character panel 1.
        UISceneManager.Instance.SwitchScene(EScene.character);
        UISceneManager.Instance.Scenes[(int)UISceneManager.Instance.curScene].GetComponent<CharacterSceneManager>().SwitchPanel(1);
    }

    void ClothesBtnClick()
    {
        if (AccountInformation.Instance.guideCoinValue + AccountInformation.Instance.guideDiamondValue * 60 < GuideInUICtrl.openClothesCoins || AccountInformation.Instance.guideStep < 29)
        {
            if (AccountInformation.Instance.guidePvpNormalWin < 2 || AccountInformation.Instance.guideStep < 25)
            {
                UIHintManager.instance.CreateHint("先解锁竞技场才能解锁时装哦！");
            }
            else
            {
                // The remaining amount is openClothesCoins minus the coin-equivalent value, with
                // diamonds counted at 60 each as in CreateCharacter.
                UIHintManager.instance.CreateHint(string.Format("竞技场中再获得 {0} 金币后解锁时装功能哦！", GuideInUICtrl.openClothesCoins - AccountInformation.Instance.guideCoinValue - AccountInformation.Instance.guideDiamondValue * 60));
            }
            return;
        }
        UISceneManager.Instance.SwitchScene(EScene.character);
        UISceneManager.Instance.Scenes[(int)UISceneManager.Instance.curScene].GetComponent<CharacterSceneManager>().SwitchPanel(2);
    }

    void SettingBtnClick()
    {
        UISceneManager.Instance.SwitchScene(EScene.setting);
    }

    void RankBtnClick()
    {
        // StateArr entries with value 1 mark maintenance. The handlers here read index 0 for rank,
        // 1 for lucky draw, 2 for promotion, 3 for friends, 4 for mail and 5 for the shop.
        if (SysStateMgr.StateArr[0] == 1)
        {
            UIHintManager.instance.CreateHint("排行榜系统正在维护中！");
            return;
        }

        UISceneManager.Instance.SwitchScene(EScene.rank);
        RankManager.instance.ReqFreshData();
    }

    void MailBtnClick()
    {
        if (SysStateMgr.StateArr[4] == 1)
        {
            UIHintManager.instance.CreateHint("邮件系统正在维护中！");
            return;
        }

        UISceneManager.Instance.SwitchScene(EScene.mail);
        // As with tasks, a mail panel is forced only when exactly one of system or friend mail has
        // items.
        if (MailManager.instance.SysMailCount > 0 && MailManager.instance.FrdMailCount <= 0)
        {
            MailManager.instance.SwitchMailPanel(0);
        }
        else if (MailManager.instance.SysMailCount <= 0 && MailManager.instance.FrdMailCount > 0)
        {
            MailManager.instance.SwitchMailPanel(1);
        }
    }

    void FriendBtnClick()
    {
        if (SysStateMgr.StateArr[3] == 1)
        {
            UIHintManager.instance.CreateHint("好友系统正在维护中！");
            return;
        }

        FriendPanelControl.instance.OpenPanel();
    }

    public void PromotionBtnClick()
    {
        if (SysStateMgr.StateArr[2] == 1)
        {
            UIHintManager.instance.CreateHint("活动系统正在维护中！");
            return;
        }

        PromotionManager.instance.OpenPanel();
    }

    public void ShopBtnClick()
    {

        if (SysStateMgr.StateArr[5] == 1)
        {
            UIHintManager.instance.CreateHint("商城系统正在维护中！");
            return;
        }

        UISceneManager.Instance.SwitchScene(EScene.shop);
        // Uses the fixed index 4 instead of curScene, so this depends on the shop scene being at
        // slot 4 of Scenes.
        UISceneManager.Instance.Scenes[4].GetComponent<ShopSceneManager>().ShopMenuBtnClick(0);
    }

    public void ChatBtnClick()
    {
        ChatPanelManager.instance.ShowPanel(true);
    }

    private void LuckyDrawBtnClick()
    {
        if (SysStateMgr.StateArr[1] == 1)
        {
            UIHintManager.instance.CreateHint("寻宝系统正在维护中！");
            return;
        }

        UISceneManager.Instance.SwitchScene(EScene.luckyDraw);
    }

    private void OneKeyUpgradeCharacterBtnClick()
    {
        CharacterAttribute_UI.instance.AllUpgradeBtnClick();
    }

    private void OneKeyUpgradePetBtnClick()
    {
        PetAttribute.instance.AllUpgradeBtnClick();
    }

    private static bool isOpen = false;
}
