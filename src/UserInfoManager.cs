/*
 * Runs the user-info popup and its avatar picker. Awake finds the text labels, spawns the avatar
 * buttons in a grid and marks the one matching the account's headImg; OnEnable and OnDisable hook
 * and unhook the click handlers. OpenUserInfoPanel refreshes the labels from AccountInformation
 * and KBEMgr and scales the panel in. CloseBtnClick rejects a signature with flagged words,
 * otherwise saves it and tweens the panel out, hiding it when the move finishes. Picking an avatar
 * updates this panel, the top bar's head button and the stored headImg, and in TV mode
 * remote-control focus is wired between buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UserInfoManager : MonoBehaviour {
    /// <summary>
    /// Number of avatar buttons spawned, with sprites CharacterHead_0 to CharacterHead_4.
    /// </summary>
    private const int headNum = 5;
    /// <summary>
    /// Avatars per grid row; with five avatars and five per row, all of them sit on one row.
    /// </summary>
    private const int lineCell = 5;
    public tk2dUIItem PlayerHeadBtn;
    public tk2dUIItem CloseBtn;

    private string PlayerName;
    private int PlayerLevel;
    private int Coin;
    private int Diamond;
	
	private bool isShow;
	public tk2dSprite loginSprite;

    public GameObject UserInfoPanel;

	EasyFontTextMesh PlayerIDText;
    EasyFontTextMesh PlayerNameText;
    EasyFontTextMesh PlayerLevelText;
    public TextMesh PersonalSignatureText;
    
    public tk2dClippedSprite progressClip;
    public EasyFontTextMesh progressText;
    public Transform lightDot;

    public tk2dUIItem playerHeadPre;
    public Transform playerHeadContent;
    private tk2dUIItem playerHeadObj;
    private Vector3 playerHeadLocalPos;
    private List<tk2dUIItem> playerHeadList;

    public GameObject userInfoPanelMask;
    public tk2dUIItem userInfoPanelMaskBtn;
    public GameObject playerHeadPanel;
    public GameObject playerHeadPanelMask;
    public tk2dUIItem playerHeadPanelMaskBtn;

    public UITextInput_zh textInput;

    private Transform playerHeadSelectSprite;

    public static UserInfoManager instance;

    public bool isOpen;
	
	void Awake()
    {
        instance = this;

        PlayerIDText = transform.FindChild("Panel/TextInfo/PlayerID").GetComponent<EasyFontTextMesh>();
        PlayerNameText = transform.FindChild("Panel/TextInfo/PlayerName").GetComponent<EasyFontTextMesh>();
        PlayerLevelText = transform.FindChild("Panel/TextInfo/PlayerLevelValue").GetComponent<EasyFontTextMesh>();

        playerHeadSelectSprite = playerHeadContent.FindChild("SelectSprite");

        playerHeadList = new List<tk2dUIItem>();
        for (int i = 0; i < headNum; i++)
        {
            playerHeadObj = playerHeadPre.Spawn();
            playerHeadObj.transform.SetParent(playerHeadContent);
            // Column i % lineCell and row i / lineCell set the offset; for example, i = 3 gives x
            // = -1.3 + 1.95 = 0.65 and y = 0.7.
            playerHeadLocalPos.x = -1.3f + 0.65f * (i % lineCell);
            playerHeadLocalPos.y = 0.7f - 0.6f * (i / lineCell);
            playerHeadObj.transform.localPosition = playerHeadLocalPos;
            playerHeadObj.transform.localScale = Vector3.one;
            playerHeadObj.GetComponent<tk2dSprite>().SetSprite(string.Format("CharacterHead_{0}", i));
            playerHeadObj.name = "playerHead_" + i;
            playerHeadList.Add(playerHeadObj);

            // The selection marker sits just in front of the avatar whose name equals the stored
            // headImg; if none matches, it keeps its current place.
            if (string.Format("CharacterHead_{0}", i) == AccountInformation.Instance.headImg)
            {
                playerHeadSelectSprite.localPosition = playerHeadList[i].transform.localPosition + Vector3.back * 0.005f;
                playerHeadSelectSprite.localScale = new Vector3(0.85f, 0.85f, 1);
            }
        }
    }

    void OnEnable()
    {
        PlayerHeadBtn.OnClick += OpenPlayerHeadPanel;
        CloseBtn.OnClick += CloseBtnClick;
        userInfoPanelMaskBtn.OnClick += CloseBtnClick;
        playerHeadPanelMaskBtn.OnClick += ClosePlayerHeadPanel;

        // playerHeadList is filled in Awake, which Unity runs before OnEnable on the same object,
        // so every spawned avatar gets a handler.
        for (int i = 0; i < playerHeadList.Count; i++)
        {
            playerHeadList[i].OnClickUIItem += PlayerHeadBtnClick;
        }
    }

    void OnDisable()
    {
        PlayerHeadBtn.OnClick -= OpenPlayerHeadPanel;
        CloseBtn.OnClick -= CloseBtnClick;
        userInfoPanelMaskBtn.OnClick -= CloseBtnClick;
        playerHeadPanelMaskBtn.OnClick -= ClosePlayerHeadPanel;

        for (int i = 0; i < playerHeadList.Count; i++)
        {
            playerHeadList[i].OnClickUIItem -= PlayerHeadBtnClick;
        }
    }

    void Start()
    {
        PlayerHeadBtn.GetComponent<tk2dSprite>().SetSprite(AccountInformation.Instance.headImg);
        // The login badge uses the sprite named after GlobalData.loadMode.
        loginSprite.SetSprite(GlobalData.loadMode.ToString());
        if (GlobalData.isTVMode)
        {
            CreateBtnLinkForTV();
        }
    }

    void CreateBtnLinkForTV()
    {
        BtnLink thisBtn;
        for (int i = 0; i < playerHeadList.Count; i++)
        {
            thisBtn = new BtnLink();
            thisBtn.keyBtn = playerHeadList[i];
            TVCtrl_UI.instance.upBarBtnArr.btnArr.Add(thisBtn);
            // Each avatar is appended to the top bar's TV button list. When the check on i - 1
            // passes, it is paired left-right with the entry at Count - 2, which is the one added
            // just before it.
            if (Util_zh.CheckValue(i - 1, 0, playerHeadList.Count))
            {
                thisBtn.leftBtn = TVCtrl_UI.instance.upBarBtnArr.btnArr[TVCtrl_UI.instance.upBarBtnArr.btnArr.Count - 2].keyBtn;
                TVCtrl_UI.instance.upBarBtnArr.btnArr[TVCtrl_UI.instance.upBarBtnArr.btnArr.Count - 2].rightBtn = thisBtn.keyBtn;
            }
        }
    }

    void GetPlayerData()
    {
        PlayerName = AccountInformation.Instance.playerName;
        textInput.Text = MonoSingleton<KBEMgr>.Instance.GetSignature();
        PlayerLevel = AccountInformation.Instance.Level;

        // The label shows the value returned by SymmetricMethod.EncryptID for the database id, not
        // the raw id.
        int id  = SymmetricMethod.EncryptID(MonoSingleton<KBEMgr>.Instance.GetDBID());
        PlayerIDText.text = "账号ID:" + id;

        PlayerNameText.text = PlayerName;
        PlayerLevelText.text = PlayerLevel.ToString();

        float percent = AccountInformation.Instance.Exp / AccountInformation.Instance.NextLevelExp;
        progressText.text = string.Format("{0}/{1}",AccountInformation.Instance.Exp, AccountInformation.Instance.NextLevelExp);
        // The clip rect starts at percent - 1 and the light dot sits at -1.25 + 2.5 * percent; for
        // example, 0.4 gives rect x -0.6 and dot x -0.25. The dot is hidden below 2% and above
        // 98%.
        progressClip.ClipRect = new Rect(percent - 1, 0, 1, 1);
        lightDot.transform.localPosition = new Vector3(-1.25f + percent * 2.5f, 0, -0.01f);
        if (percent >= 0.02f && percent <= 0.98f)
        {
            lightDot.gameObject.SetActive(true);
        }
        else
        {
            lightDot.gameObject.SetActive(false);
        }
    }

    public void OpenUserInfoPanel()
    {
        // Labels are refreshed before the panel appears. The panel then grows from 0.2 scale to
        // full over 0.3 s while the mask fades up to 0.8 alpha.
        GetPlayerData();
        UserInfoPanel.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        UserInfoPanel.transform.localPosition = new Vector3(0, 0.12f, -0.5f);
        userInfoPanelMask.SetActive(true);
        UserInfoPanel.SetActive(true);
        Util_zh.AlphaTo(userInfoPanelMask, 0, 0.8f, 0.1f, null);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.3f, Vector3.one, UserInfoPanel, false, 0, null);
        isOpen = true;
        if (GlobalData.isTVMode)
        {
            // In TV mode, focus moves to the avatar button, and the close button stays disabled
            // until SetBtn re-enables it after 0.3 s, the length of the opening scale tween.
            TVCtrl_UI.instance.SetCurBtn(PlayerHeadBtn);
            CloseBtn.enabled = false;
            StartCoroutine(SetBtn(CloseBtn));
        }
    }

    IEnumerator SetBtn(tk2dUIItem btn)
    {
        yield return new WaitForSeconds(0.3f);
        btn.enabled = true;
    }

    public void CloseBtnClick()
    {
        // A flagged word keeps the panel open and shows a hint; nothing is saved.
        if (GlobalData.HasIllegalWord(textInput.inputLabel.text))
        {
            UIHintManager.instance.CreateHint("检测到敏感词汇！");
            return;
        }

        isOpen = false;

        AccountInformation.Instance.UpdateSignature(PersonalSignatureText.text);
        Util_zh.AlphaTo(userInfoPanelMask, 0.8f, 0, 0.2f, null);
        // Both closing tweens last 0.2 s. Completion of the move tween calls
        // HideUserInfoPanelMask, which deactivates the panel, the mask and the avatar picker.
        Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.InBack, 0.2f, new Vector3(0, 0.12f, -0.5f), UserInfoPanel, true, 0, HideUserInfoPanelMask);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.2f, new Vector3(0.2f, 0.2f, 1), UserInfoPanel, false, 0, null);
        if (GlobalData.isTVMode)
        {
            // In TV mode, the close button stays disabled until the next OpenUserInfoPanel
            // re-enables it.
            CloseBtn.enabled = false;
        }
    }

    void HideUserInfoPanelMask()
    {
        // TV focus returns to the top bar's head button only when the main scene is current.
        if (GlobalData.isTVMode && UISceneManager.Instance.curScene == EScene.main)
            TVCtrl_UI.instance.SetCurBtn(UpBarManager.instance.HeadBtn);
        userInfoPanelMask.SetActive(false);
        UserInfoPanel.SetActive(false);
        playerHeadPanel.SetActive(false);
    }

    void OpenPlayerHeadPanel()
    {
        playerHeadPanel.SetActive(true);
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SetCurBtn(playerHeadList[0]);
        }
    }
    void ClosePlayerHeadPanel()
    {
        playerHeadPanel.SetActive(false);
    }

    void PlayerHeadBtnClick(tk2dUIItem btn)
    {
        for (int i = 0; i < playerHeadList.Count; i++)
        {
            // The clicked avatar's index names its sprite, so the same CharacterHead_i name goes
            // to both head buttons and to headImg, the name Awake compares against. A button not
            // in the list does nothing.
            if (btn == playerHeadList[i])
            {
                PlayerHeadBtn.GetComponent<tk2dSprite>().SetSprite(string.Format("CharacterHead_{0}", i));
                UpBarManager.instance.HeadBtn.GetComponent<tk2dSprite>().SetSprite(string.Format("CharacterHead_{0}", i));

                playerHeadSelectSprite.localPosition = playerHeadList[i].transform.localPosition + Vector3.back * 0.005f;
                playerHeadSelectSprite.localScale = new Vector3(0.85f, 0.85f, 1);

                AccountInformation.Instance.headImg = string.Format("CharacterHead_{0}", i);
                if (GlobalData.isTVMode)
                {
                    TVCtrl_UI.instance.SetCurBtn(PlayerHeadBtn);
                }
                ClosePlayerHeadPanel();
                return;
            }
        }
    }
} //end of class
