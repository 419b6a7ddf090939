/*
 * Runs the login screen. Its buttons start a device-based login, a channel SDK login or a login
 * with one of nine fixed account names. The loginState setter turns each state into a status text,
 * loading-sprite visibility and button-panel visibility. Login requests go out as KBEngine events
 * that carry the account, the password and the channel ID bytes. The named countTime coroutine,
 * started by StartCountTime, switches to LoginOverTime if the state is still IsLoggedIn when its
 * delay ends. SetLoggedState stores an error code before changing the state, so LoginFailure can
 * show the matching message.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UILogin : MonoBehaviour {
    #region UILoginState
    public enum UILoginState
    {
        NotLoggedIn,
        IsAuthorizing,
        IsLoggedIn,
        LoginSuccess,
        LoginFailure,
        LoginOverTime,
    }
    private UILoginState _loginState;
    #endregion
    public tk2dUIItem Btn_other, 
        Btn_qudao;
    public tk2dSprite loadingSprite;
    public EasyFontTextMesh stateText,
        versionText, bundleVersionText;
    public tk2dUIItem[] btns;
    public GameObject btnContent;
    /// <summary>
    /// These names label the quick-login buttons, matched to btns by index, and each is also sent
    /// as both account and password.
    /// </summary>
    string[] loginAccounts = { "January", "February", "March", "April", "May", "June", "July", "August", "September" };
    /// <summary>
    /// Starts as null. OtherLoginSystem sets it before logging in, and LoginGame resets it to empty
    /// after sending the login.
    /// </summary>
    string otherType;
    int errorID = 0;

    public string account;

    public static UILogin instance = null;

    public UILoginState loginState
    {
        get { return _loginState; }
        set
        {
            _loginState = value;
            // The scale is reset on every change, so only IsAuthorizing shows at 0.8 size.
            // IsAuthorizing also leaves the previous text in place.
            stateText.transform.localScale = Vector3.one;
            if (_loginState == UILoginState.NotLoggedIn)
            {
                stateText.text = string.Empty;
                loadingSprite.renderer.enabled = false;
                btnContent.gameObject.SetActive(true);
            }
            else if (_loginState == UILoginState.IsAuthorizing)
            {
                stateText.transform.localScale = Vector3.one * 0.8f;
                loadingSprite.renderer.enabled = true;
                btnContent.gameObject.SetActive(false);
            }
            else if (_loginState == UILoginState.IsLoggedIn)
            {
                stateText.text = "正在登录中……";
                loadingSprite.renderer.enabled = true;
                btnContent.gameObject.SetActive(false);
            }
            else if (_loginState == UILoginState.LoginSuccess)
            {
                stateText.text = "登录成功";
                loadingSprite.renderer.enabled = true;
                btnContent.gameObject.SetActive(false);
            }
            else if (_loginState == UILoginState.LoginFailure)
            {
                ShowErrorText(errorID);
                loadingSprite.renderer.enabled = false;
                btnContent.gameObject.SetActive(true);
            }
            else if (_loginState == UILoginState.LoginOverTime)
            {
                stateText.text = "登录超时，请重新登录...";
                loadingSprite.renderer.enabled = false;
                btnContent.gameObject.SetActive(true);
            }
        }
    }

    void Awake()
    {
        instance = this;
        ScreenAdaptation();
        FixBrokenWord();
        Debuger.EnableLog = false;
    }

    static string chineseTxt;
    public Font baseFont;

    /// <summary>
    /// Loads the character list text only once into a static cache shared by all instances, then
    /// asks the font to put all those glyphs into its texture before text uses them.
    /// </summary>
    public void FixBrokenWord()
    {
        if (chineseTxt == null)
        {
            TextAsset txtAsset = Resources.Load("config/chinese") as TextAsset;
            chineseTxt = txtAsset.ToString();
        }

        baseFont.RequestCharactersInTexture(chineseTxt);
        Texture fontTexture = baseFont.material.mainTexture;
    }

    void ScreenAdaptation()
    {
        float screenScale = UISceneManager.screenOffsetScale;
        if (screenScale > 0)
        {
            
        }
        else if (screenScale < 0)
        {
            screenScale = -screenScale;
        }
    }

    void OnEnable()
    {
        // OnEnable subscribes the same handlers that OnDisable removes, so enabling again does not
        // add duplicates.
        Btn_other.OnClickUIItem += OnBtnClick;
        Btn_qudao.OnClickUIItem += OnBtnClick;
        for (int i = 0; i < btns.Length; i++)
        {
            // Button i is labelled with loginAccounts[i].
            btns[i].transform.FindChild("Text").GetComponent<TextMesh>().text = loginAccounts[i];
            btns[i].OnClickUIItem += SpeLoginGame;
        }
    }

    void OnDisable()
    {
        Btn_other.OnClickUIItem -= OnBtnClick;
        Btn_qudao.OnClickUIItem -= OnBtnClick;
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].OnClickUIItem -= SpeLoginGame;
        }
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        bundleVersionText.text = "Version: " + BundleVersion.version;

        CharacterSpriteAnimationHelperLWF.ClearTextureCache();
        if (GlobalData.isAutoTest)
        {
            MonoSingleton<AutoCtrl>.Instance.SetScene(SceneFlag.Login);
        }
    }

    public void OnBtnClick(tk2dUIItem button)
    {
        // With no network reachable, no login is started.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _loginState = UILoginState.LoginFailure;
            return;
        }

        if (button == Btn_other)
        {
            Debuger.Log("other_login");
            StartCoroutine("OtherLoginSystem");
        }
        else if (button == Btn_qudao)
        {
            Debuger.Log("Qudao_login");
            GlobalData.loadMode = LoginMode.Qudao;
            MonoSingleton<LORVOTEC>.Instance.CallLogin();
            // The SDK login gets a 20-second timeout. A later LoginGame call restarts it at 8
            // seconds, because StartCountTime stops the running timer.
            SetLoggedState(UILoginState.IsLoggedIn);
            StartCountTime(20f);
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape exits through the SDK. Qudao mode uses CallExit in TV mode and the YiJieSDK
            // Exit otherwise, and other modes use CallExit.
            if (GlobalData.loadMode == LoginMode.Qudao)
            {

                if (GlobalData.isTVMode)
                {
                    MonoSingleton<LORVOTEC>.Instance.CallExit();
                }
                else
                {
                    MonoSingleton<LORVOTEC>.Instance.YiJieSDK.Exit();
                }
            }
            else
            {
                MonoSingleton<LORVOTEC>.Instance.CallExit();
            }
        }

        // H clears the sprite texture cache, as Start also does.
        if (Input.GetKeyDown(KeyCode.H))
        {
            CharacterSpriteAnimationHelperLWF.ClearTextureCache();
        }
    }

    IEnumerator OtherLoginSystem()
    {
        GlobalData.loadMode = LoginMode.Other;
        SetLoggedState(UILoginState.IsLoggedIn);
        // yield return 1 resumes the coroutine on the next frame, after the IsLoggedIn state has
        // been set.
        yield return 1;
        if(GlobalData.isAutoTest)
        {
            // Auto-test accounts add Time.time to the device ID, giving a different account for
            // each run, and the same string is the password.
            var userAccount = "ldkp" + SystemInfo.deviceUniqueIdentifier +Time.time;
            LoginGame(userAccount, userAccount);
        }
        else
        {
            otherType = "_yk";
            // The device ID is both account and password, and _yk is appended to the channel ID
            // bytes.
            LoginGame(SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceUniqueIdentifier);
        }
    }

    public void LoginGame(string strAccount, string strPasswd)
    {
        MonoSingleton<LORVOTEC>.Instance.Collector.SetAccount(strAccount);
        // The channel ID goes to ProfileSignIn only while otherType is still null. That means no
        // suffix was set and no login has been sent yet.
        if (otherType == null)
        {
            MonoSingleton<LORVOTEC>.Instance.Collector.ProfileSignIn(SystemInfo.deviceUniqueIdentifier, MonoSingleton<LORVOTEC>.Instance.ChannelID);
        }
        else
        {
            MonoSingleton<LORVOTEC>.Instance.Collector.ProfileSignIn(SystemInfo.deviceUniqueIdentifier, null);
        }

        // A set second-login flag is used up here and sends reLoginBaseapp with no arguments in
        // place of a fresh login. account is then left unchanged.
        if (!MonoSingleton<KBEMgr>.Instance.SecondLoginFlag)
        {
            account = strAccount;
            // The last argument is the UTF-8 bytes of ChannelID followed by otherType, and a null
            // otherType adds nothing.
            KBEngine.Event.fireIn("login", new System.Object[] { strAccount, strPasswd, Encoding.UTF8.GetBytes(MonoSingleton<LORVOTEC>.Instance.ChannelID + otherType) });
            otherType = string.Empty;
        }
        else
        {
            MonoSingleton<KBEMgr>.Instance.SecondLoginFlag = false;
            KBEngine.Event.fireIn("reLoginBaseapp", new System.Object[] { });
        }
        // Both branches start the 8-second login timeout.
        StartCountTime(8f);
    }

    public void StartCountTime(float time)
    {
        // Stopping by name first keeps only one timer running, and StopCoroutine with a string
        // stops only coroutines started with that same string.
        StopCoroutine("countTime");
        StartCoroutine("countTime", time);
    }

    IEnumerator countTime(float time)
    {
        yield return new WaitForSeconds(time);
        // Only IsLoggedIn turns into LoginOverTime. Any other state set before the delay ends is
        // left alone.
        if(loginState == UILoginState.IsLoggedIn)
        {
            loginState = UILoginState.LoginOverTime;
        }
    }

    void SpeLoginGame(tk2dUIItem btn)
    {
        // Finds the clicked button's index and logs in with that name as both account and
        // password. No timeout is started on this path.
        for (int i = 0; i < btns.Length; i++)
        {
            if (btn == btns[i])
            {
                GlobalData.loadMode = LoginMode.Other;
                SetLoggedState(UILoginState.IsLoggedIn);
                MonoSingleton<LORVOTEC>.Instance.Collector.SetAccount(loginAccounts[i]);
                KBEngine.Event.fireIn("login", new System.Object[] { loginAccounts[i], loginAccounts[i], Encoding.UTF8.GetBytes(MonoSingleton<LORVOTEC>.Instance.ChannelID.ToString()) });
            }
        }
    }

    public void SetLoggedState(UILoginState state, int errorID = -1)
    {
        Debuger.Log("SetLoggedState state : " + state.ToString() + ", errorID : " + errorID);
        this.errorID = errorID;
        loginState = state;
    }

    /// <summary>
    /// Codes 1 to 20 each have a fixed message. Any other code, including the default -1 from
    /// SetLoggedState, shows the default message.
    /// </summary>
    public void ShowErrorText(int errorCode)
    {
        switch (errorCode)
        {
            case 1:
                stateText.text = "服务器没有准备好。";
                break;
            case 2:
                stateText.text = "服务器负载过重。";
                break;
            case 3:
                stateText.text = "非法登录。";
                break;
            case 4:
                stateText.text = "用户名或者密码不正确。";
                break;
            case 5:
                stateText.text = "用户名不正确。";
                break;
            case 6:
                stateText.text = "密码不正确。";
                break;
            case 7:
                stateText.text = "创建账号失败（已经存在一个相同的账号）。";
                break;
            case 8:
                stateText.text = "操作过于繁忙";
                break;
            case 9:
                stateText.text = "当前账号在另一处登录了。";
                break;
            case 10:
                stateText.text = "你已经登录了， 服务器拒绝再次登录。";
                break;
            case 11:
                stateText.text = "与客户端关联的proxy在服务器上已经销毁。";
                break;
            case 12:
                stateText.text = "entityDefs不匹配。";
                break;
            case 13:
                stateText.text = "服务器正在关闭中。";
                break;
            case 14:
                stateText.text = "email地址错误。";
                break;
            case 15:
                stateText.text = "账号被冻结。";
                break;
            case 16:
                stateText.text = "账号已过期。";
                break;
            case 17:
                stateText.text = "账号未激活。";
                break;
            case 18:
                stateText.text = "与服务端的版本不匹配。";
                break;
            case 19:
                stateText.text = "操作失败。";
                break;
            case 20:
                stateText.text = "服务器正在启动中";
                break;
            default:
                stateText.text = "网络不稳定，请重新登录。";
                break;
        }
    }
}
