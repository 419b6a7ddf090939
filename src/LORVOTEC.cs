/*
 * Connects a Unity game to Android login, payment, analytics and crash-report plug-ins. In Start,
 * the LORVOTEC singleton starts analytics and crash reporting and works out a channel label and
 * ChannelID for the build. It then routes login, logout and pay requests to a YiSDK instance on
 * phone builds or to the static EGameSDK wrapper when GlobalData.isTVMode is set. YiSDK gives its
 * native library the object name "LORVOTEC" and handler names such as "PayResult". LORVOTEC's
 * private handlers with those names forward the JSON replies back into YiSDK, which updates login
 * UI, account data and the diamond balance. EGame, EGameSDK, Letv and WSTVSDK call Java methods
 * either on the current Unity activity or on a Java singleton bound to it.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using System.Net;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a Java payment singleton and the Unity activity in static fields. Init must run before
/// Pay, because Pay uses both fields.
/// </summary>
public class EGame
{
    static AndroidJavaObject Context;
    static AndroidJavaObject Egame;

    public static void Init()
    {
        // Reads the activity Unity is running in; it is later handed to the Java singleton and
        // used to post work to the UI thread.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            Context = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (AndroidJavaClass jc = new AndroidJavaClass("com.tj.sdk.EGame"))
        {
            if (jc != null)
            {
                // Gets the shared Java instance through its static Instance method and binds it to
                // the activity so it can show its own UI.
                Egame = jc.CallStatic<AndroidJavaObject>("Instance");
                Egame.Call("setContext", Context);
            }
        }
    }

    /// <summary>
    /// The null check only logs a message. The pay call is still posted through Context, so Init
    /// must have set both fields first.
    /// </summary>
    public static void Pay(string price, string numberID, string name)
    {
        if (Egame == null)
        {
            Debug.Log("is null");
        }
        else
        {
            Debug.Log("is not null");
        }
        // Marshals the Java pay call onto the Android UI thread, since the lambda runs there
        // rather than on Unity's thread.
        Context.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // Only price, name and numberID come from the caller; every other argument is a fixed
            // literal.
            Egame.Call("pay", "EGAME_APP_ID", "乱斗酷跑", "-1", price, "EGAME_CHANNEL_CODE", name, numberID);
        }));
    }

}

/// <summary>
/// Same pattern as EGame but bound to a different Java class. Its pay call takes only the three
/// caller values, in the order price, numberID, name.
/// </summary>
public class EGameSDK
{
    static AndroidJavaObject Context;
    static AndroidJavaObject Egame;

    public static void Init()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            Context = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        // CallInit in LORVOTEC runs this Init, so the TV pay path through EGameSDK.Pay relies on
        // it having run in Start.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.tj.sdk.EgameManager"))
        {
            if (jc != null)
            {
                Egame = jc.CallStatic<AndroidJavaObject>("Instance");
                Egame.Call("setContext", Context);
            }
        }
    }

    public static void Pay(string price, string numberID, string name)
    {
        if (Egame == null)
        {
            Debug.Log("is null");
        }
        else
        {
            Debug.Log("is not null");
        }
        Context.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The argument order here differs from YiSDK.Pay, which takes price, name and then the
            // passthrough id.
            Egame.Call("pay", price, numberID, name);
        }));
    }

}


/// <summary>
/// Stateless wrapper: each method fetches the current activity and calls a Java method of the same
/// name on it. Results come back through LetvResult.
/// </summary>
public class Letv
{
    public static void Init(string loginSdkApiKey)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("init", loginSdkApiKey);
            }
        }
    }
    public static void Login()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("login");
            }
        }
    }
    public static void Logout()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("logout");
            }
        }
    }
    public static void Pay(string productID, string price, string numberID, string name)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The fourth argument is a fixed item count of 1, placed between price and
                // numberID.
                jo.Call("pay", productID, name, price, 1, numberID);
            }
        }
    }
}

/// <summary>
/// Game-wide singleton for platform services. Start order matters: the version string is read
/// first, the channel prefix is applied next, and only then do the analytics services start with
/// the combined label.
/// </summary>
public class LORVOTEC : MonoSingleton<LORVOTEC>
{
    // 谛听渠道号
    public string TakingDataChannelID = "0.6.15";
    // 谛听AppID
    public string TakingDataAppID
    {
        // Chosen on every read, so a change to GlobalData.isTVMode after Start would give
        // TalkingDataGA.OnStart in OnApplicationPause a different id.
        get
        {
            if(GlobalData.isTVMode)
            {
                return "TALKINGDATA_TV_APP_ID";
            }
            return "TALKINGDATA_APP_ID";
        }

    }
    // 友盟后台生成的应用的唯一标识
    public string UmengKey
    {
        // Also picked by TV mode on each read, but it is used only once, in Start.
        get
        {
            if (GlobalData.isTVMode)
            {
                return "UMENG_TV_APP_KEY";
            }
            return "UMENG_APP_KEY";
         }
    }

    // bugly
    private string BuglyAppId = "BUGLY_APP_ID";

    // 微信开发平台的openID
    public const string WXAppID = "WX_APP_ID";
    /// <summary>
    /// Paired with WXAppID above; neither constant is read by any code shown here.
    /// </summary>
    public const string WXAppSecret = "WX_APP_SECRET";

    // 渠道号
    public string ChannelID;

    // 数数
    private TJCollector tjCollector;
    /// <summary>
    /// Created lazily on first access, so OnDestroy or a login callback may be the first to create
    /// it.
    /// </summary>
    public TJCollector Collector
    {
        get
        {
            if (tjCollector == null)
            {
                tjCollector = new TJCollector();
            }
            return tjCollector;
        }
    }

    // 游戏易接
    private YiSDK yiSDK;
    /// <summary>
    /// Lazy like Collector. The instance's Init method is not called here, so its listener
    /// registration and the reset of the pay fields to -1 only happen if some caller runs it.
    /// </summary>
    public YiSDK YiJieSDK
    {
        get
        {
            if (yiSDK == null)
            {
                yiSDK = new YiSDK();
            }
            return yiSDK;
        }
    }


    void Start()
    {

        // Must come before InitChannel, which prefixes this value. Otherwise the prefix would be
        // applied to the field's default.
        TakingDataChannelID = BundleVersion.version;
        // 得到渠道信息
        InitChannel();

        // 谛听初始化
        TalkingDataGA.OnStart(TakingDataAppID, TakingDataChannelID);
        // 友盟初始化
        Umeng.Analytics.StartWithAppKeyAndChannelId(UmengKey, TakingDataChannelID);
        // Bugly初始化
        InitBugly();

        // 数数初始化
        MonoSingleton<TJAnalytics>.Instance.OnEvent("startapp");

        // 民航SDK初始化
        CallInit();

        // 自动更新检测
        MonoSingleton<AutoUpdateManager>.Instance.CheckUpdate(this.ChannelID);

    }

    /// <summary>
    /// Pausing ends the analytics session and tells KBEMgr to stop; resuming restarts both with the
    /// same app id and channel label used in Start.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Debug.Log("游戏暂停 一切停止");
            TalkingDataGA.OnEnd();
            MonoSingleton<KBEMgr>.Instance.onEnd();
        }
        else
        {
            Debug.Log("游戏开始 万物生机");
            TalkingDataGA.OnStart(TakingDataAppID, TakingDataChannelID);
            MonoSingleton<KBEMgr>.Instance.onStart();

        }
    }

    /// <summary>
    /// Debug mode is switched on before initialising with the app id, and the exception handler is
    /// enabled last so it reports through the configured agent.
    /// </summary>
    void InitBugly()
    {
        // debug模式，Bugly会打印initLog，发布时请设置：false
        BuglyAgent.ConfigDebugMode(true);
        BuglyAgent.InitWithAppId(BuglyAppId);
        BuglyAgent.EnableExceptionHandler();
    }

    /// <summary>
    /// Sets both TakingDataChannelID (a readable prefix plus the version) and ChannelID (the short
    /// code sent to the update check and the login event). For example, version "1.2.3" with an
    /// unmatched id gives "母包1.2.3" and ChannelID "SYS".
    /// </summary>
    void InitChannel()
    {
        // Starts empty so that += on a null Java result still leaves a string for the switch.
        var ss = "";
        if (!GlobalData.isTVMode)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ss += jo.Call<string>("getChannelID");
                }
            }

            // Compares the id string returned by the activity's getChannelID against fixed keys;
            // any key not listed falls through to default.
            switch (ss)
            {
                case "{DD72FEA8-BCEE13F4}":
                    TakingDataChannelID = "小米" + TakingDataChannelID;
                    this.ChannelID = "XIAOMI";
                    break;
                case "{F52F35C5-A04A1876}":
                    TakingDataChannelID = "UC" + TakingDataChannelID;
                    this.ChannelID = "UC";
                    break;
                case "{E7FDED80-15C8FD56}":
                    TakingDataChannelID = "360" + TakingDataChannelID;
                    this.ChannelID = "QIHOO";
                    break;
                case "{164B940D-82A0EC42}":
                    TakingDataChannelID = "OPPO" + TakingDataChannelID;
                    this.ChannelID = "OPPO";
                    break;
                case "{CE1EC100-25C4FE44}":
                    TakingDataChannelID = "MIGU" + TakingDataChannelID;
                    this.ChannelID = "MIGU";
                    break;
                case "{A15DC579-667D6DA6}":
                    TakingDataChannelID = "BAIDU" + TakingDataChannelID;
                    this.ChannelID = "BAIDU";
                    break;
                // The fallback for ids with no matching case.
                default:
                    TakingDataChannelID = "母包" + TakingDataChannelID;

                    this.ChannelID = "SYS";
                    break;
            }
        }
        else
        {
            // TV builds skip the Java query entirely and always use this one label.
            TakingDataChannelID = "当贝" + TakingDataChannelID;
            this.ChannelID = "当贝";
        }
    }

    /// <summary>
    /// Debug key handlers: H saves a head image, while J and K only write log lines.
    /// </summary>
    void Update()
    {
        // 这段那代码是用来保存头像用的  save head image
        if (Input.GetKeyDown(KeyCode.H))
        {
            // Fixed test URL; the downloaded texture is written to disk once and never
            // overwritten.
            string imgURL = "http://wx.qlogo.cn/mmopen/placeholder/0";
            StartCoroutine(HttpManager.RequestURL(imgURL, new System.Action<WWW>((www) =>
             {
                 if (www != null)
                 {
                     Debuger.Log("DownLoadImg Complete");
                     Debuger.Log(Application.persistentDataPath);
                     // An existing file stops the write, so only the first successful download is
                     // kept.
                     if (File.Exists(Application.persistentDataPath + "/HeadImgTex"))
                     {
                         return;
                     }
                     // Re-encodes the downloaded texture to PNG rather than saving the response
                     // bytes unchanged.
                     byte[] bytes = www.texture.EncodeToPNG();
                     FileStream file = File.Open(Application.persistentDataPath + "/HeadImgTex", FileMode.Create);
                     BinaryWriter bw = new BinaryWriter(file);
                     bw.Write(bytes);
                     file.Close();
                 }
             })));
        }


        #region test
        if (Input.GetKeyDown(KeyCode.J))
        {
            Debug.Log("reqGetAccountInfoByIDorName : " + MonoSingleton<KBEMgr>.Instance.GetLotteryTime() +
                ", advaceTime : " + MonoSingleton<KBEMgr>.Instance.GetAdvancedLotteryTime()
                );
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            // Shows float formatting: 10 / 100f is 0.1, and "0.0" prints "0.1"; without the float
            // cast the integer division would give 0.
            int value = 10;
            int total = 100;

            Debug.Log((value / (float)total).ToString("0.0"));
        }


        #endregion
    }

    #region WX

    /// <summary>
    /// Starts the WeChat login flow; its outcome arrives in OnWXLoginResult as a string code.
    /// </summary>
    public void CallWXLogin()
    {
        Singleton<WXLogin>.Instance.LoginWithWeixin();
    }

    /// <summary>
    /// Any string other than the three known status codes is treated as an authorisation code and
    /// exchanged for the user's details.
    /// </summary>
    public void OnWXLoginResult(string code)
    {
        Debuger.Log("code : " + code);
        if(code != WXLogin.WXERRCOD_IDLE && code != WXLogin.WXERRCOD_USER_CANCEL && code != WXLogin.WXERRCOD_AUTH_DENIED)
        {
            // The callback runs only after HandleWXLoginResult finishes, so the open id and user
            // name read here are already filled in.
            Singleton<WXLogin>.Instance.HandleWXLoginResult(code, ()=> {
                Debuger.Log("Login Account : " + Singleton<WXLogin>.Instance.mWXAppOpenID);
                UILogin.instance.SetLoggedState(UILogin.UILoginState.IsLoggedIn, -1);
                //  玩家登陆成功
                KBEngine.Event.fireIn("login", Singleton<WXLogin>.Instance.mWXAppOpenID, Singleton<WXLogin>.Instance.mWXAppOpenID, System.Text.Encoding.UTF8.GetBytes(MonoSingleton<LORVOTEC>.Instance.ChannelID.ToString()));

                // 数数统计   如果不在登陆协议返回之后再调用，会出现获取不到的情况。
                Collector.SetAccount(Singleton<WXLogin>.Instance.mWXAppOpenID);
                // Gender is cast directly from the stored sex number, so the two enumerations must
                // use the same numeric values.
                Collector.SetAccountType(AccountType.REGISTERED);
                Collector.SetAccountName(Singleton<WXLogin>.Instance.mUserName);
                Collector.SetGender((Gender)Singleton<WXLogin>.Instance.mSex);
            });
        }else if(code == WXLogin.WXERRCOD_AUTH_DENIED)
        {
            // Denial and cancel lead to different UI states; the idle code changes nothing.
            UILogin.instance.SetLoggedState(UILogin.UILoginState.LoginFailure, -1);
        }else if(code == WXLogin.WXERRCOD_USER_CANCEL)
        {
            UILogin.instance.SetLoggedState(UILogin.UILoginState.NotLoggedIn, -1);
        }
    }
    #endregion

    /// <summary>
    /// Closes the analytics session and signs the collector's profile off when the singleton is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
        Collector.ProfileSignOff();
    }

    #region 游戏易接
    /// <summary>
    /// Reached by name from the native library, which YiSDK registered with "LORVOTEC" and
    /// "LoginResult". Renaming this method or the object stops login replies.
    /// </summary>
    private void LoginResult(string result)
    {
        YiJieSDK.LoginResult(result);

    }

    /// <summary>
    /// Name must match the "ExitResult" string that YiSDK.Exit passes to the native exit call.
    /// </summary>
    private void ExitResult(string result)
    {
        YiJieSDK.ExitResult(result);
    }
    /// <summary>
    /// Name must match "PayResult" in YiSDK.Pay; the JSON reply is handed on unchanged.
    /// </summary>
    private void PayResult(string result)
    {
        YiJieSDK.PayResult(result);
    }

    /// <summary>
    /// Only logs the result; nothing in this class reacts to it.
    /// </summary>
    private void InitResult(string result)
    {
        Debuger.Log("YiJieSDK init result : " + result);
    }
    #endregion

    // 民航SDK
    #region 民航SDK

    public void QueryUpdate()
    {
        // The activity reference is captured by the runnable and called on the UI thread once this
        // method has returned.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                curActivity.Call("queryUpdate");
            }));
        }
    }

    /// <summary>
    /// Start calls this, so the TV payment wrapper is bound to the activity on every platform.
    /// </summary>
    public void CallInit()
    {

        EGameSDK.Init();

    }
    /// <summary>
    /// Quits straight away without going through YiSDK.Exit and its exit dialog.
    /// </summary>
    public void CallExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// price must be a whole-number string on phone builds, because int.Parse throws on anything
    /// else.
    /// </summary>
    public void CallPay(string price, string numberID, string name)
    {
        // The isBaidu flag blocks payment entirely and only shows a hint.
        if(GlobalData.isBaidu)
        {
            UIHintManager.instance.CreateHint("该功能尚未开启!");
            return;
        }
        if (!GlobalData.isTVMode)
        {
            // numberID becomes YiSDK's passthrough callBackInfo, which the payment service returns
            // with its reply.
            YiJieSDK.Pay(int.Parse(price), name, numberID);
        }
        else
        {
            EGameSDK.Pay(price, numberID, name);
        }
    }
    
	/// <summary>
	/// TV builds take no action here; TV login results arrive through LetvResult, WSResult or
	/// AlitvResult instead.
	/// </summary>
	public void CallLogin()
    {
        if (!GlobalData.isTVMode)
        {
            YiJieSDK.Login();
        }
        else
        {
        }
    }

    public void CallLogout()
    {
        if (!GlobalData.isTVMode)
        {
            YiJieSDK.Logout();
        }
        else
        {

        }
    }

    #region Letv
    /// <summary>
    /// Expects a comma-separated reply. "-1" marks failure, "0" is ignored, and any other first
    /// field needs a second field holding the user id, which is used as both login arguments.
    /// </summary>
    public void LetvResult(string result)
    {
        Debug.Log("result : " + result);
        // With no comma the array has one element, so a first field other than "-1" or "0" would
        // index past its end.
        var resultArray = result.Split(',');

        if(resultArray[0] == "-1")
        {
            UILogin.instance.SetLoggedState(UILogin.UILoginState.LoginFailure, 100);
            return;
        }
        else if (resultArray[0] == "0")
        {
            // A "0" leaves the login screen unchanged.
            return;
        }

        // For example, "1,abc" logs in with "abc" for both arguments of LoginGame.
        var userId = resultArray[1];
        UILogin.instance.LoginGame(userId, userId);
    }
    #endregion

    #region ws
    /// <summary>
    /// Same parsing and outcomes as LetvResult.
    /// </summary>
    public void WSResult(string result)
    {
        Debug.Log("result : " + result);
        var resultArray = result.Split(',');

        if (resultArray[0] == "-1")
        {
            UILogin.instance.SetLoggedState(UILogin.UILoginState.LoginFailure, 100);
            return;
        }
        else if (resultArray[0] == "0")
        {
            return;
        }

        var userId = resultArray[1];
        UILogin.instance.LoginGame(userId, userId);
    }
    #endregion


    #region alitv
    /// <summary>
    /// Same parsing and outcomes as LetvResult.
    /// </summary>
    public void AlitvResult(string result)
    {
        Debug.Log("result : " + result);
        var resultArray = result.Split(',');

        if (resultArray[0] == "-1")
        {
            UILogin.instance.SetLoggedState(UILogin.UILoginState.LoginFailure, 100);
            return;
        }
        else if (resultArray[0] == "0")
        {
            return;
        }

        var userId = resultArray[1];
        UILogin.instance.LoginGame(userId, userId);
    }
    #endregion
    #endregion
}

/// <summary>
/// Wraps a native helper library. Most calls pass the current activity's raw Java pointer, and
/// replies come back as JSON strings through the LORVOTEC handlers. Pay and PayResult share
/// currentPayment and currentDiamond, while LoginResult keeps isLogout and OldChannelUserId between
/// calls.
/// </summary>
public class YiSDK
{
    /// <summary>
    /// Every native entry point takes the activity pointer from AndroidJavaObject.GetRawObject as
    /// its first argument.
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    static extern void exit(System.IntPtr context, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void onCreate_listener(System.IntPtr context, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void login(System.IntPtr context, string customParams);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void logout(System.IntPtr context, string customParams);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void charge(System.IntPtr context, string gameObject, string itemName,
        int unitPrice, int count, string callBackInfo, string callBackUrl, string payResultListener);


    [DllImport("gangaOnlineUnityHelper")]
    static extern void pay(System.IntPtr context, string gameObject, int unitPrice, string unitName, int count, string callBackInfo,
         string callBackUrl, string payResultListener);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void payExtend(System.IntPtr context, string gameObject, int unitPrice, string unitName, string itemCode, string remain, int count, string callBackInfo,
         string callBackUrl, string payResultListener);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void setRoleData(System.IntPtr context, string roleId, string roleName, string roleLevel,
        string zoneId, string zoneName);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void setData(System.IntPtr context, string key, string value);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void setLoginListener(System.IntPtr context, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    static extern void extend(System.IntPtr context, string data, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    static extern bool isMusicEnabled(System.IntPtr context);

    /**
	 * 调试模式
	 */
    private bool bDebuger = true;
    /// <summary>
    /// The login check URL; createLoginURL appends the query string to it.
    /// </summary>
    public const string CP_LOGIN_CHECK_URL = "http://testomsdk.xiaobalei.com:5555/cp/user/paylog/checkLoginP";
    public const string CP_PAY_CHECK_URL = "http://testomsdk.xiaobalei.com:5555/cp/user/paylog/get?orderId=";

    /// <summary>
    /// Passed as the callback URL for every pay request.
    /// </summary>
    public const string CP_PAY_SYNC_URL = "http://ldkp.example:30040/";

    /**
     * 用户是否登录
     */
    private bool bLogined;
    /// <summary>
    /// Set only when a login reply carries userinfo; createLoginURL returns null while it is null.
    /// </summary>
    public SFOnlineUser User;
    //充钻石实际花费
    public int currentPayment;
    /// <summary>
    /// Diamonds to add once the pending payment succeeds; SetDiamondValue fills it. -1 in this
    /// field or in currentPayment means there is nothing to credit.
    /// </summary>
    public int currentDiamond;
    //是否离开登入界面
    private bool isLogout;
    //旧渠道uid
    private string OldChannelUserId;

    public YiSDK()
    {

    }

    /*
    * AndroidManifest.xml需要填写游戏易接分配的appId、channelId、keySecret(通过Egame配置生成渠道包后可自动修改)，否则无法正常启动
    * sdk由“init”检测初始化。
    */
    public void Init()
    {
        // Registers LORVOTEC.LoginResult as the receiver of login and logout events.
        SetLoginListener("LORVOTEC", "LoginResult");
        // -1 marks no pay in progress, which PayResult checks before adding diamonds.
        currentPayment = -1;
        currentDiamond = -1;
    }

    public void Login()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debuger.Log("login");
                // The second argument is a passthrough string; LoginResult reads it back from the
                // reply as customParams.
                login(jo.GetRawObject(), "Login");
            }
        }
    }

    public void Logout()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debuger.Log("logout");
                logout(jo.GetRawObject(), string.Empty);
            }
        }
    }
    /*
     * 游戏退出
     */
    public void Exit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                exit(jo.GetRawObject(), "LORVOTEC", "ExitResult");
            }
        }
    }

    /// <summary>
    /// "1" always quits. "0" quits only when data is "true", meaning the game must close itself,
    /// and "false" keeps the game running.
    /// </summary>
    public void ExitResult(string result)
    {
        Debuger.Log("------------ExitResult=" + result);
        // Assumes both fields are present; a missing data value with result "0" would fail on
        // value.Equals.
        SFJSONObject json = new SFJSONObject(result);
        string data = (string)json.get("result");
        string value = (string)json.get("data");
        if ("0".Equals(data))
        {
            //不退出游戏无返回调
            if (value.Equals("true"))
            {
                //调用内部退出[如果不显示SDK退出页面]
                Application.Quit();
            }
            else if (value.Equals("false"))
            {

            }
        }
        else if ("1".Equals(data))
        {
            //需要退出
            Application.Quit();
        }
    }

    /*
     * 支付
     * @param unitPrice 物品价格(单位分)
     * @param unitName 物品名称
     * @param callBackInfo  透传参数
     */
    public void Pay(int unitPrice, string unitName, string callBackInfo)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debuger.Log("pay");
                // Always buys a count of 1 and names LORVOTEC.PayResult as the listener.
                pay(jo.GetRawObject(), "LORVOTEC",
                    unitPrice, unitName, 1, callBackInfo, CP_PAY_SYNC_URL, "PayResult");

                // Recorded after the native call returns, so PayResult can tell a pending purchase
                // from none.
                currentPayment = unitPrice;
            }
        }
    }

    public void SetCreateListener(string objName, string funcName)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                onCreate_listener(jo.GetRawObject(), objName, funcName);
            }
        }
    }

    /// <summary>
    /// Init uses this to bind login events to LORVOTEC.LoginResult.
    /// </summary>
    public void SetLoginListener(string objName, string funcName)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                setLoginListener(jo.GetRawObject(), objName, funcName);
            }
        }
    }

    /*
     * 登录Result
     * @param result
     * 
    	 * 0:登出成功
    	 * 1:登录成功
    	 * 2:登录失败
     */
    public void LoginResult(string result)
    {
        // Result "0" is a logout, "1" a login and "2" a failure. On "1" it decides whether to log
        // in, send the player back to the login scene, or do nothing.
        UnityEngine.Debug.Log("------------loginResult=" + result);
        string _result = null;
        // _result collects a message but is never read; only the log lines and UI calls have an
        // effect.
        SFJSONObject json = new SFJSONObject(result);
        string data = (string)json.get("result");
        string customParams = (string)json.get("customParams");

        if ("0".Equals(data))
        {
            UnityEngine.Debug.Log("++++++LoginResult Logout");
            // Setting isLogout makes the next successful login skip the same-account and
            // changed-account checks.
            isLogout = true;
            OldChannelUserId = null;
        }
        else if ("1".Equals(data))
        {
            //登录成功
            SFJSONObject userinfo = (SFJSONObject)json.get("userinfo");
            string username = null;
            string ChannelUserId = null;
            if (userinfo != null)
            {
                // A missing or non-numeric id makes Int64.Parse throw, which ends the handler
                // before any login step.
                long uid = Int64.Parse((String)userinfo.get("id"));
                string channelid = (string)userinfo.get("channelid");
                ChannelUserId = (string)userinfo.get("channeluserid");
                username = (string)userinfo.get("username");
                string token = (string)userinfo.get("token");
                string productCode = (string)userinfo.get("productcode");
                User = new SFOnlineUser(uid, channelid, ChannelUserId, username, token, productCode);
                UnityEngine.Debug.Log("## id:" + uid + " channelId:" + channelid + " ChannelUserId:" + ChannelUserId + " UserName:" + username + " ProductCode:" + productCode);
            }
            UnityEngine.Debug.Log("islogOUt : " + isLogout + ", userid :" + ChannelUserId + ", old : " + OldChannelUserId);

            // Sample trace: the first login has Old null, so the account is stored and logged in.
            // A later login with the same id outside LoginScene returns early. A different id logs
            // out, resets UI data and loads LoginScene.
            if (!isLogout)
            {
                // 短时间 离开场景（用户退出操作） 请求 重新登录
                if (OldChannelUserId != null)
                {
                    // 如果ID改变 退回登陆场景
                    if (OldChannelUserId != ChannelUserId)
                    {
                        // The log-out request goes out first; the scene reload follows without
                        // waiting for a reply.
                        MonoSingleton<KBEMgr>.Instance.reqGameLogout();
                        // 等待游戏登出成功后再进行删除和重新载入场景
                        GlobalData.UIDataInit();
                        Application.LoadLevel("LoginScene");
                        OldChannelUserId = null;
                        isLogout = false;
                        return;
                    }


                    // 如果ID没改变 而且不在登陆界面 不重新登陆
                    if (Application.loadedLevelName != "LoginScene")
                    {
                        // Same account while already in the game: no second login.
                        return;
                    }
                }
            }
            // Remembers this account so the next login reply can be compared with it.
            OldChannelUserId = ChannelUserId;

            isLogout = false;
            // Fills the analytics profile before LoginGame, using the channel user id rather than
            // the numeric uid.
            MonoSingleton<LORVOTEC>.Instance.Collector.SetAccount(ChannelUserId);
            MonoSingleton<LORVOTEC>.Instance.Collector.SetAccountName(username);
            MonoSingleton<LORVOTEC>.Instance.Collector.SetAccountType(AccountType.REGISTERED);

            _result = "login result = login success" + customParams;
            // Reads the id from User, not from the local ChannelUserId, and passes it as both
            // login arguments.
            UILogin.instance.LoginGame(User.getChannelUserId(), User.getChannelUserId());
            // Reports entry into the game with role level "1".
            SetUCData("loginGameRole", "1");
        }
        else if ("2".Equals(data))
        {
            //登录失败
            UILogin.instance.SetLoggedState(UILogin.UILoginState.LoginFailure, 100);
            // Only the UI state changes; isLogout and OldChannelUserId keep their values.
            _result = "login result = login failed" + customParams;
        }
    }

    /*
     * 角色服务器等级数据上传(上传数据服务器会自动去的IP地址)
     * @param roleLevel:玩家角色等级
     * @param roleId:角色ID--默认为1
     * @param roleName:玩家角色ID--默认为avater
     * @param zoneId:服务器ID--默认为1
     * @param zoneName:服务器名称--默认为world
     */
    public void SetData(string roleLevel, string roleId = "1", string roleName = "avater", string zoneId = "1", string zoneName = "world")
    {
        // Sends the same role through three channels: setRoleData, a "gameinfo" JSON, and
        // SetUCData with opr "levelup".
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                setRoleData(jo.GetRawObject(), roleId, roleName, roleLevel, zoneId, zoneName);

                SFJSONObject gameinfo = new SFJSONObject();
                gameinfo.put("roleId", roleId);
                gameinfo.put("roleName", roleName);
                gameinfo.put("roleLevel", roleLevel);
                gameinfo.put("zoneId", zoneId);
                gameinfo.put("zoneName", zoneName);

                setData(jo.GetRawObject(), "gameinfo", gameinfo.ToString());
            }
        }
        SetUCData("levelup", roleLevel);
    }

    /*
     * 新版设置SDK的角色信息
     * @param opr:操作类型 (角色创建、角色升级、登录游戏[进入服务器])
     * @param level:玩家等级
     */
    public void SetUCData(string opr, string level)
    {
        // Only level and the operation key come from the caller; role, zone, balance, VIP and time
        // fields are fixed literals.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                SFJSONObject gameinfo = new SFJSONObject();
                gameinfo.put("roleId", "1");
                gameinfo.put("roleName", "avater");
                gameinfo.put("roleLevel", level);
                gameinfo.put("zoneId", "1");
                gameinfo.put("zoneName", "world");
                gameinfo.put("balance", "0");
                gameinfo.put("vip", "1");
                gameinfo.put("partyName", "无帮派");
                gameinfo.put("roleCTime", "21322222");
                gameinfo.put("roleLevelMTime", "54456556");

                // opr is used as the key for setData, as in the "loginGameRole" and "levelup"
                // calls elsewhere in this class.
                setData(jo.GetRawObject(), opr, gameinfo.ToString());
            }
        }
    }


    /// <summary>
    /// While bDebuger is true this marks the user as logged in without any request.
    /// </summary>
    private void LoginCheck()
    {
        if (bDebuger)
        {
            bLogined = true;
            return;
        }

        // Returns null when no User is stored, and the check then ends without changing bLogined.
        string checkURL = createLoginURL();
        Debuger.Log("LoginCheck url:" + CP_LOGIN_CHECK_URL);
        if (checkURL == null)
        {
            return;
        }
        // The request is synchronous, so the calling thread waits for the reply.
        string result = ExecuteHttpGet(checkURL);
        Debuger.Log("LoginCheck result:" + result);
        // Only the exact text "SUCCESS" counts; any other body sets bLogined to false.
        if (result != null && result == "SUCCESS")
        {
            bLogined = true;
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // On success it reports fixed role values, which differ from the values in the
                    // JSON sent next.
                    setRoleData(jo.GetRawObject(), "1", "avater", "30", "1", "1");

                    SFJSONObject gameinfo = new SFJSONObject();
                    gameinfo.put("roleId", "1");
                    gameinfo.put("roleName", "猎人");
                    gameinfo.put("roleLevel", "100");
                    gameinfo.put("zoneId", "1");
                    gameinfo.put("zoneName", "阿狸一区");

                    setData(jo.GetRawObject(), "gameinfo", gameinfo.ToString());
                }
            }
        }
        else
        {
            bLogined = false;
        }
    }

    /// <summary>
    /// Builds the check URL with app, sdk, uin and sess parameters; only uin and sess go through
    /// ToUrlEncode.
    /// </summary>
    private string createLoginURL()
    {
        if (User == null)
        {
            return null;
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(CP_LOGIN_CHECK_URL);
        sb.Append("?app=");
        sb.Append(User.getProductCode());
        sb.Append("&sdk=");
        sb.Append(User.getChannelId());
        sb.Append("&uin=");
        sb.Append(this.ToUrlEncode(User.getChannelUserId()));
        sb.Append("&sess=");
        sb.Append(this.ToUrlEncode(User.getToken()));

        return sb.ToString();
    }

    private string ExecuteHttpGet(string str)
    {
        // DownloadData throws on network or HTTP errors; the body is decoded as UTF-8.
        WebClient webClient = new WebClient();
        byte[] recData = webClient.DownloadData(str);
        return System.Text.Encoding.UTF8.GetString(recData);
    }
    /**
	 * utf-8编码 URL转义
	 * 
	 * @param strCode 需要进行转换的字符
	 * @return 0-9 和 A-Z,a-z以外的字符进行十六进制的转义编码
	 */
    public string ToUrlEncode(string strCode)
    {
        // Turns the string into UTF-8 bytes and keeps only ASCII letters and digits as they are;
        // every other byte becomes "%" plus its hex value. For example, "a b" becomes "a%20b".
        StringBuilder sb = new StringBuilder(); //已转码的字符串 
        byte[] byStr = System.Text.Encoding.UTF8.GetBytes(strCode);
        System.Text.RegularExpressions.Regex regKey = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");
        for (int i = 0; i < byStr.Length; i++)
        {
            // Convert.ToChar on a byte above 127 gives a non-ASCII character, which the regex
            // never matches, so that byte is escaped.
            string strBy = Convert.ToChar(byStr[i]).ToString();
            if (regKey.IsMatch(strBy))
            {
                //是字母或者数字则不进行转换 
                sb.Append(strBy);
            }
            else
            {
                // Convert.ToString(byte, 16) gives lowercase hex with no leading zero.
                sb.Append("%" + System.Convert.ToString(byStr[i], 16));
            }
        }

        return (sb.ToString());
    }

    /// <summary>
    /// Call this before or during a purchase; PayResult adds this amount only if currentPayment is
    /// also set.
    /// </summary>
    public void SetDiamondValue(int diamond)
    {
        currentDiamond = diamond;
    }

    /// <summary>
    /// Result "0" is success, "1" failure and "2" an order-number notice. Only success credits
    /// diamonds, and "2" keeps the pending values for a later reply.
    /// </summary>
    public void PayResult(string result)
    {
        Debuger.Log("------------PayResult=" + result);
        string _result = null;
        SFJSONObject json = new SFJSONObject(result);
        string data = (string)json.get("result");
        string value = (string)json.get("data");
        // With currentDiamond 60 and a pending payment, success adds 60 to the balance, reports 60
        // under promotion type 2 if it exists, then clears both fields to -1.
        if ("0".Equals(data))
        {
            _result = "pay result = pay success " + value;
            if (currentPayment != -1 && currentDiamond != -1)
            {
                //先加本地钻石
                AccountInformation.Instance.Diamond += currentDiamond;
                //触发钻石累计达到条件
                if (PrmDataSystem.ExistPrmType(2))
                {
                    PrmDataSystem.TriggerPrmDataUpdate(2, currentDiamond);
                }

                // Clearing both fields means a repeated success reply credits nothing.
                currentPayment = -1;
                currentDiamond = -1;
            }
        }
        else if ("1".Equals(data))
        {
            // On failure the pending values are dropped without changing the balance.
            _result = "pay result = pay failure" + value;
            currentPayment = -1;
            currentDiamond = -1;
        }
        else if ("2".Equals(data))
        {
            _result = "pay result = pay order No" + value;
        }
        // _result is null here when the result code is not 0, 1 or 2.
        Debuger.Log("pay result = pay " + _result);

    }
}

/// <summary>
/// Stateless wrapper that calls init, login and pay on the current activity; login results return
/// through WSResult.
/// </summary>
public class WSTVSDK
{
    static public void Init()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The first argument is a fixed 1 passed along with the app id.
                jo.Call("init", 1, "WSTV_APP_ID");
            }
        }
    }
    static public void login()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("login");
            }
        }
    }
    static public void Pay(string price, string numberID, string name)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // price must parse as a float, or float.Parse throws. name fills three argument
                // positions, and the count is fixed at 1.
                jo.Call("pay", float.Parse(price), 1, name, numberID, name, name, "http://tvldkp.example:30040");
            }
        }
    }
}
