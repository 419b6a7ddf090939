/*
 * Shows another player's profile card: a 3D character preview, account level and name, a displayed
 * number, PvP rank, match stats and add-friend and chat buttons. The singleton is built from a
 * scene-specific prefab on first access. Awake spawns a pooled character that stays hidden until
 * data arrives. ReqPlayerInfo sends the server request, and the reply comes in through the static
 * GetPalyerInfo event to GetAndHandleData. That method parses the first record, fills the card and
 * starts the OpenPanel coroutine. CloseInfoPanel reverses the animation and, in TV mode, puts
 * controller focus back on the screen underneath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 显示玩家信息
/// </summary>
public class ShowPlayerInfoMgr : MonoBehaviour
{
    public delegate void OnGetPalyerInfoEvent(Dictionary<string, object> accountInfo);

    /// <summary>
    /// Static event, so any enabled instance subscribed in OnEnable receives data fired through
    /// TriggerOnGetPalyerInfo.
    /// </summary>
    public static event OnGetPalyerInfoEvent GetPalyerInfo;

    public static void TriggerOnGetPalyerInfo(Dictionary<string, object> accountInfo)
    {
        if (GetPalyerInfo != null)
            GetPalyerInfo(accountInfo);
    }


    public CharacterAnimationControl characterPre;
    private CharacterAnimationControl characterTmp;
    public Transform characterTrans;


    private EasyFontTextMesh mainCharacterLevelText;
    public EasyFontTextMesh accountLevelText; //账号等级

    public EasyFontTextMesh accountNameText; //账号名字
    public EasyFontTextMesh accountNumberText; //账号编号
    public tk2dSprite headImgSprite; //头像
    public tk2dSprite creditSprite; //pvp段位
    public tk2dSprite creditNameSprite; //pvp段位文字
    public tk2dSprite creditNumSprite; //pvp段位等级
    public TextMesh creditValueText; //pvp当前经验
    public tk2dUIItem addFriendBtn; //添加好友
    public tk2dUIItem chatBtn; //私聊

    public tk2dUIItem closeBtn;

    /// <summary>
    /// The preview is placed at this local offset and scale once it has settled; InitCharacter uses
    /// the same 0.8 scale.
    /// </summary>
    private static Vector3 characterPos = new Vector3(0.3f, -1.15f, -0.03f);
    private static Vector3 characterScale = new Vector3(0.8f, 0.8f, 0.01f);

    private long playerDbid;

    private int playerLevel;
    private string playerName = string.Empty;
    private int accountNumber;
    private string headImg;

    private int killNum; //击杀数
    private int deathNum; //死亡数
    private int winNum; //胜场
    private int gameNum;
    private int rankNum;
    private float winRate;
    private float killRate;

    public TextMesh winNumText;

    public TextMesh rankNumText;
    public TextMesh winRateText;
    public TextMesh killNumText;
    public TextMesh killRateText;

    public GameObject MaskBG;
    public GameObject InfoPanel;

    public bool isOpen;
    private static ShowPlayerInfoMgr instance;

    public static ShowPlayerInfoMgr Instance
    {
        get
        {
            // Created lazily from a prefab chosen by the loaded scene: UIScene and PVPLoadingScene
            // share one prefab, and GameScene has its own.
            if (instance == null)
            {
                GameObject tmp = null;
                if (Application.loadedLevelName == "UIScene" || Application.loadedLevelName == "PVPLoadingScene")
                    tmp = Instantiate(Resources.Load("CharacterInfo/CharacterInfo")) as GameObject;
                else if (Application.loadedLevelName == "GameScene")
                    tmp = Instantiate(Resources.Load("CharacterInfo/CharacterInfoInGame")) as GameObject;
                // Starts parked at x = 20 with the info panel scaled to zero, so nothing shows
                // until OpenPanel runs.
                tmp.transform.localPosition = Vector3.right*20;
                instance = tmp.GetComponent<ShowPlayerInfoMgr>();
                instance.InfoPanel.transform.localScale = Vector3.zero;
            }
            return instance;
        }
    }

    private void Awake()
    {
        // The pool must exist before CreateCharacter calls Spawn on the same prefab.
        characterPre.CreatePool();
        mainCharacterLevelText = transform.FindChild("Panel/LevelText").GetComponent<EasyFontTextMesh>();
        CreateCharacter();
    }

    private void Start()
    {
        // TV navigation links are wired only in UIScene and GameScene, the two scenes with a TV
        // controller used here.
        if(GlobalData.isTVMode&&Application.loadedLevelName== "UIScene")
            CreateBtnLinkForTV1();
        if(GlobalData.isTVMode&&Application.loadedLevelName== "GameScene")
            CreateBtnLinkForTV2();
    }

    private void CreateBtnLinkForTV1()
    {
        // TV scene 18 slots: 0 is add friend, 1 is chat and 2 is close. Left and right move
        // between add friend and chat, up goes to close, and from close down goes to add friend,
        // with chat as a second target.
        TVCtrl_UI.instance.scenesArr[18].btnArr[0].keyBtn = addFriendBtn;
        TVCtrl_UI.instance.scenesArr[18].btnArr[1].keyBtn = chatBtn;
        TVCtrl_UI.instance.scenesArr[18].btnArr[2].keyBtn = closeBtn;

        TVCtrl_UI.instance.scenesArr[18].btnArr[0].leftBtn = chatBtn;
        TVCtrl_UI.instance.scenesArr[18].btnArr[1].rightBtn = addFriendBtn;

        TVCtrl_UI.instance.scenesArr[18].btnArr[0].upBtn = closeBtn;
        TVCtrl_UI.instance.scenesArr[18].btnArr[1].upBtn = closeBtn;

        TVCtrl_UI.instance.scenesArr[18].btnArr[2].downBtn = addFriendBtn;
        TVCtrl_UI.instance.scenesArr[18].btnArr[2].downBtn2 = chatBtn;
    }
    
    private void CreateBtnLinkForTV2()
    {
        // Same layout as in UIScene, but in slots 10, 11 and 12 of the in-game end-screen link
        // table.
        TVCtrl_Game.instance.endBtnLink.btnArr[10].keyBtn = addFriendBtn;
        TVCtrl_Game.instance.endBtnLink.btnArr[11].keyBtn = chatBtn;
        TVCtrl_Game.instance.endBtnLink.btnArr[12].keyBtn=closeBtn;

        TVCtrl_Game.instance.endBtnLink.btnArr[10].leftBtn = chatBtn;
        TVCtrl_Game.instance.endBtnLink.btnArr[11].rightBtn = addFriendBtn;

        TVCtrl_Game.instance.endBtnLink.btnArr[10].upBtn = closeBtn;
        TVCtrl_Game.instance.endBtnLink.btnArr[11].upBtn = closeBtn;

        TVCtrl_Game.instance.endBtnLink.btnArr[12].downBtn = addFriendBtn;
        TVCtrl_Game.instance.endBtnLink.btnArr[12].downBtn2 = chatBtn;
    }

    private void OnEnable()
    {
        GetPalyerInfo += GetAndHandleData;

        closeBtn.OnClick += CloseInfoPanel;
        addFriendBtn.OnClick += AddFriendBtn_OnClick;
        chatBtn.OnClick += ChatBtn_OnClick;
    }

    private void OnDisable()
    {
        GetPalyerInfo -= GetAndHandleData;
        closeBtn.OnClick -= CloseInfoPanel;
        addFriendBtn.OnClick -= AddFriendBtn_OnClick;
        chatBtn.OnClick -= ChatBtn_OnClick;
    }

    private void CreateCharacter()
    {
        // Spawns the preview hidden at zero scale; FreshCharacter reveals it only after parenting
        // and setup are done.
        characterTmp = characterPre.Spawn(Vector3.forward);
        characterTmp.transform.parent = characterTrans;
        characterTmp.transform.localScale = Vector3.zero;
        characterTmp.characterType = CharacterAnimationControl.CharacterType.click;
        StartCoroutine(FreshCharacter());
    }

    private IEnumerator FreshCharacter()
    {
        // Each yield waits one frame, so the parent, position and initial character are applied
        // over the two frames after spawning.
        yield return 1;
        characterTmp.transform.parent = characterTrans;
        characterTmp.transform.localPosition = characterPos;
        yield return 1;
        characterTmp.SetCharacterNum(1);
        // A default look: character 1 with the other initial values at zero, shown until real
        // player data replaces it.
        characterTmp.InitCharacter(1, 0, 0, 0, 0);
        characterTmp.transform.localScale = characterScale;
    }

    public void ReqPlayerInfo(Int64 dbid)
    {
        MonoSingleton<KBEMgr>.Instance.reqGetAccountInfoByIDorName(0, dbid, "未知");
        // Marks the client as waiting on the server; GetAndHandleData ends this wait once the data
        // arrives.
        SvrEventReceiver.IsConnetSvr = true;
    }

    /// <summary>
    ///     查询到其他玩家的数据后回调，刷新面板显示
    /// </summary>
    /// <param name="accountInfo"></param>
    private void GetAndHandleData(Dictionary<string, object> accountInfo)
    {
        Debuger.Log("GetAndHandleData:" + Json.Serialize(accountInfo));
        //把 isOpen=true;放到20线网后执行，避免在连接等待界面时，上个界面卸载的isEntityByServer问题，会反复连接。
        if (isOpen)
            return;
        SvrEventReceiver.EndConnectSvr();
        // Stopping the coroutine by name before starting it again means only one OpenPanel
        // animation runs at a time.
        StopCoroutine("OpenPanel");
        StartCoroutine("OpenPanel");
        // The payload must hold a values list; only its first record is read.
        var accountInfoList = accountInfo["values"] as List<object>;
        var info = accountInfoList[0] as Dictionary<string, object>;
        //角色
        var equippedcharacter = Convert.ToInt32(info["selectedCharacter"]);
        killNum = Convert.ToInt32(info["killNum"]);
        deathNum = Convert.ToInt32(info["deathNum"]);
        winNum = Convert.ToInt32(info["winNum"]);
        gameNum = Convert.ToInt32(info["gameNum"]);
        rankNum = Convert.ToInt32(info["rankNum"]);
        winRate = (float)Convert.ToDouble(info["winRate"]);
        killRate = (float)Convert.ToDouble(info["killRate"]);

        //人物
        var roles = info["characters"] as List<object>;
        var roleAttrbs = new List<RoleAttribute>();
        var assetArr = new List<playerAsset>();
        // Parses each character record. The one whose base id matches selectedCharacter drives the
        // preview and the level text, and unlocked ones are collected with a 0-based type (id
        // minus 1).
        for (var index = 0; index < roles.Count; index++)
        {
            roleAttrbs.Add(new RoleAttribute(roles[index].ToString()));
            if (equippedcharacter == (int)roleAttrbs[index].baseCharacterID)
            {
                var num = (int)roleAttrbs[index].baseCharacterID;
                var colorNum = (int)roleAttrbs[index].currentCloth;
                var face = (int)roleAttrbs[index].currentFace;
                var hat = (int)roleAttrbs[index].currentHead;
                StartCoroutine(InitCharacter(num, colorNum, face, hat));
                //把等级改为展示
                var mainLeveltmp = roleAttrbs[index].level;
                // The level text is cached in Awake, but it is looked up again here if the
                // reference has become null.
                if (mainCharacterLevelText == null)
                {
                    mainCharacterLevelText = transform.FindChild("Panel/LevelText").GetComponent<EasyFontTextMesh>();
                }
                mainCharacterLevelText.text = mainLeveltmp.ToString();
            }

            if (roleAttrbs[index].isUnlock)
            {
                var asset = new playerAsset();
                asset.type = (int)roleAttrbs[index].baseCharacterID - 1;
                asset.level = roleAttrbs[index].level;
                assetArr.Add(asset);
            }
        }

        var mountData = new List<MountData>();
        var mounts = info["mounts"] as List<object>;
        var mountArr = new List<playerAsset>();
        // Each mount becomes an asset entry with a 0-based type, the same shift used for
        // characters.
        for (var mindex = 0; mindex < mounts.Count; mindex++)
        {
            mountData.Add(new MountData(mounts[mindex].ToString()));
            var asset = new playerAsset();
            asset.type = (int)mountData[mindex].mountId - 1;
            asset.level = mountData[mindex].level;
            mountArr.Add(asset);
        }
        //level
        playerLevel = Convert.ToInt32(info["level"]);
        // The number shown on the card is derived from the dbid through EncryptID, not the raw
        // dbid.
        accountNumber = SymmetricMethod.EncryptID(Convert.ToInt64(info["dbid"]));
        playerName = info["name"] as string;
        headImg = info["headImg"] as string;

        var pvpValue = Convert.ToInt32(info["pvpCredit"]);
        creditValueText.text = pvpValue.ToString();
        // The PvP credit value picks the rank tier (dan) and the sub-level within it. The sprite
        // names combine these two numbers.
        int curDan = AccountInformation.GetPvpCreditDan(pvpValue);
        int curDanLevel = AccountInformation.GetPvpCreditDanLevel(pvpValue);
        creditSprite.SetSprite("levelSprite_" + curDan + " 1");
        creditNameSprite.SetSprite("levelText_" + curDan);
        // Only tiers below 5 have a sub-level number sprite; from tier 5 up the number is hidden.
        if (curDan < 5)
        {
            creditNumSprite.renderer.enabled = true;
            creditNumSprite.SetSprite("levelNum_" + curDan + "_" + curDanLevel);
        }
        else
        {
            // The renderer is turned back on above when a later player is below dan 5.
            creditNumSprite.renderer.enabled = false;
        }

        // Any head image name without the CharacterHead_ prefix falls back to CharacterHead_0.
        if (headImg.Contains("CharacterHead_"))
        {
            headImgSprite.SetSprite(headImg);
        }
        else
        {
            headImgSprite.SetSprite("CharacterHead_0");
        }

        winNumText.text = winNum.ToString();
        rankNumText.text = rankNum.ToString();
        // The win rate is a fraction turned into a truncated percentage: 0.456 becomes 45.6, then
        // 45, shown as "45%".
        winRateText.text = ((int)(winRate * 100)).ToString() + "%";
        accountLevelText.text = playerLevel.ToString();
        accountNameText.text = string.Format("{0}", playerName);
        accountNumberText.text = accountNumber.ToString();
        killNumText.text = killNum.ToString();
        // The kill rate is always shown with two decimals, so 1.5 shows as "1.50".
        killRateText.text = killRate.ToString("0.00");
        playerDbid = Convert.ToInt64(info["dbid"]);
        // Add friend is hidden for players already in the friend list and for the local player's
        // own dbid.
        if (FriendSystem.friendDBIDList.Contains(playerDbid)||playerDbid==MonoSingleton<KBEMgr>.Instance.GetDBID())
        {
            addFriendBtn.gameObject.SetActive(false);
        }
        else
        {
            addFriendBtn.gameObject.SetActive(true);
        }
        // Chat is offered only in UIScene and never for the player's own card.
        if (playerDbid == MonoSingleton<KBEMgr>.Instance.GetDBID())
        {
            chatBtn.gameObject.SetActive(false);
        }
        else if(Application.loadedLevelName=="UIScene")
        {
            chatBtn.gameObject.SetActive(true);
        }
        else
        {
            chatBtn.gameObject.SetActive(false);
        }
        // Runs after both button states are set, because TV focus goes to the first visible
        // button.
        if (GlobalData.isTVMode)
            SetBtnForTV();
    }

    private IEnumerator InitCharacter(int mainCharNum, int clotheNum, int faceNum, int hatNum)
    {
        // Hiding the preview first keeps the previous character from showing while the new one is
        // built on the next frame.
        characterTmp.transform.localScale = Vector3.zero; //重新生成角色时候 原有角色清零
        yield return 1;
        characterTmp.InitCharacter(mainCharNum, clotheNum, faceNum, hatNum, 0);
        characterTmp.transform.localScale = new Vector3(0.8f, 0.8f, 0.01f);
    }

    private void AddFriendBtn_OnClick()
    {
        // The button is hidden right away, so each card sends at most one request while it stays
        // open.
        addFriendBtn.gameObject.SetActive(false);
        MonoSingleton<KBEMgr>.Instance.reqFriendAdd(playerDbid);
        UIHintManager.instance.CreateHint("已发送加好友消息！", new Vector3(0, 0.5f, -1));
        if (GlobalData.isTVMode && Application.loadedLevelName == "GameScene")
        {
            // In the game scene, focus goes to close and the end-of-match screen is told about the
            // request for this dbid. In UIScene, focus goes to chat if it is visible, otherwise to
            // close.
            TVCtrl_Game.instance.SetCurBtn(closeBtn);
            PVPEndStat.instance.AddFriendBtnClickForPlayerInfo(playerDbid);
        }
        else if (GlobalData.isTVMode && Application.loadedLevelName == "UIScene")
        {
            if (chatBtn.gameObject.activeSelf)
                TVCtrl_UI.instance.SetCurBtn(chatBtn);
            else
                TVCtrl_UI.instance.SetCurBtn(closeBtn);
        }
    }

    private void ChatBtn_OnClick()
    {
        // The card closes before the friend chat is opened for this player's dbid and name.
        CloseInfoPanel();
        FriendManager.TriggerSelectFriend(playerDbid, playerName);
    }

    private IEnumerator OpenPanel()
    {
        // Net placement: GameScene ends at z = -6, and the other scenes end at z = -1.5, because
        // the later assignment overrides the first.
        if (Application.loadedLevelName == "UIScene" || Application.loadedLevelName == "PVPLoadingScene")
            transform.localPosition = Vector3.back;
        else if (Application.loadedLevelName == "GameScene")
            transform.localPosition = Vector3.back * 6;

        // Set here rather than in GetAndHandleData; see the note there about reconnecting.
        isOpen = true;
        var time = 0.3f;
        // The loading scene skips the animation: both tweens below run with zero duration.
        if (Application.loadedLevelName == "PVPLoadingScene")
        {
            time = 0;
        }
        InfoPanel.transform.localScale = Vector3.zero;
        transform.localPosition = Vector3.back * 1.5f;
        if (Application.loadedLevelName == "GameScene")
            transform.localPosition = Vector3.back * 6;
        // After two frames the panel starts from scale 0.2 and eases out to full size, while the
        // mask fades in to 0.7.
        yield return 1;
        yield return 1;
        InfoPanel.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        Util_zh.AlphaTo(MaskBG, 0, 0.7f, time);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, time, Vector3.one, InfoPanel);
    }

    private void SetBtnForTV()
    {
        if (Application.loadedLevelName == "UIScene")
        {
            // Switches the TV controller to the card's scene 18, then focuses the first visible of
            // add friend, chat and close.
            TVCtrl_UI.instance.SwitchScene(18);
            if (addFriendBtn.gameObject.activeSelf)
                TVCtrl_UI.instance.SetCurBtn(Instance.addFriendBtn);
            else if (chatBtn.gameObject.activeSelf)
                TVCtrl_UI.instance.SetCurBtn(Instance.chatBtn);
            else
                TVCtrl_UI.instance.SetCurBtn(Instance.closeBtn);
        }
        else if (Application.loadedLevelName == "GameScene")
        {
            if (addFriendBtn.gameObject.activeSelf)
                TVCtrl_Game.instance.SetCurBtn(addFriendBtn);
            else if (chatBtn.gameObject.activeSelf)
                TVCtrl_Game.instance.SetCurBtn(chatBtn);
            else
                TVCtrl_Game.instance.SetCurBtn(closeBtn);
        }
    }

    public void CloseInfoPanel()
    {
        var time = 0.3f;
        if (Application.loadedLevelName == "PVPLoadingScene")
        {
            time = 0;
        }
        // TV focus is moved before the tweens start, so the controller leaves the card's buttons
        // at once.
        if (GlobalData.isTVMode)
            SetBackBtnForTV();
        Util_zh.AlphaTo(MaskBG.gameObject, 0.7f, 0, time);
        // HidePanel is passed as the callback for the shrink, so isOpen stays true until it has
        // finished.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, time, new Vector3(0.2f, 0.2f, 1), InfoPanel, true, 0, HidePanel);
    }

    private void HidePanel()
    {
        isOpen = false;
        // Parks the card at x = -20, z = 1 instead of deactivating it, so the event and button
        // subscriptions from OnEnable remain.
        transform.localPosition = new Vector3(-20, 0, 1);
    }
    
    private void SetBackBtnForTV()
    {
        if (Application.loadedLevelName == "UIScene")
        {
            // In UIScene, TV control returns to the previous scene, and the card's own three
            // buttons are passed along to the previous-button call.
            TVCtrl_UI.instance.BackToPreSceneIndex();
            TVCtrl_UI.instance.BackToPreBtn(new tk2dUIItem[]{chatBtn,addFriendBtn,closeBtn});
        }
        else if (Application.loadedLevelName == "GameScene")
        {
            // In the game scene, focus returns to this player's info button on the end screen, or
            // to end-screen slot 1 when there is none.
            tk2dUIItem btn = PVPEndStat.instance.GetInfoBtn(playerDbid);
            if (btn != null)
            {
                TVCtrl_Game.instance.SetCurBtn(PVPEndStat.instance.GetInfoBtn(playerDbid));
            }
            else
            {
                TVCtrl_Game.instance.SetCurBtn(TVCtrl_Game.instance.endBtnLink.btnArr[1].keyBtn);
            }

        }
    }
}
