/*
 * Downloads an announcement JSON at startup and shows either a server-maintenance panel or a
 * notice panel on the login screen. Awake picks the URL and parses the app's bundle version into
 * at least three integers; Start fetches the JSON, and GetData filters first by an optional
 * BundleVersion rule, then by whether AutoUpdateManager is open, then by serverState. Both panels
 * share one dimming mask and the same pattern: pop in from 0.2 scale, shrink back, then move aside
 * in a tween callback. In TV mode, opening moves controller focus to the panel's button and
 * closing returns it to a login button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;

public class NoticeManager : MonoBehaviour
{
    public Transform serverMaintenance;
    public EasyFontTextMesh serverMaintenanceTitleText;
    public EasyFontTextMesh serverMaintenanceContentText;
    public tk2dUIItem serverMaintenanceBtn;

    public Transform noticePanel;
    public EasyFontTextMesh noticeTitleText;
    public EasyFontTextMesh noticeContentText;
    public tk2dUIItem noticeCloseBtn;

    public UIScrollableArea_zh scroll;
    public tk2dSlicedSprite maskBG;

    public bool isServerMaintenanceOpen = false;
    public bool isNoticeOpen = false;

    public static NoticeManager instance;
    private string URL = string.Empty;
    private List<int> bundleVersionList = new List<int>();
    /// <summary>
    /// Static, so the notice is offered at most once per app run even if this component is created
    /// again; maintenance messages have no such limit.
    /// </summary>
    private static bool isFirstLogin = true;

    void Awake()
    {
        instance = this;
        if (GlobalData.isTVMode)
        {
            URL = "http://203.0.113.16:8000/Announcements/";
        }
        else
        {
            URL = "http://announcements.example:8000/Announcements/";
        }
        // The announcement address setting points the notice at another server, such as this machine.
        URL = PlayerPrefs.GetString("NoticeURL", URL);

        GetBundleVersion();
    }

    void GetBundleVersion()
    {
        bundleVersionList = HandleVersionStr(BundleVersion.version);
        // Padding to three parts lets a version like "2" compare as 2.0.0.
        while (bundleVersionList.Count < 3)
        {
            bundleVersionList.Add(0);
        }
        Debug.Log(MiniJSON.Json.Serialize(bundleVersionList));
    }

    /// <summary>
    /// 处理版本号字符串
    /// </summary>
    /// <param name="versionStr">待处理字符串 形式为 例：2.3.7 </param>
    /// <returns>处理后用于比较的版本号数值</returns>
    List<int> HandleVersionStr(string versionStr)
    {
        List<int> returnValue = new List<int>();
        // Example: "2.3.7b" splits into "2", "3", "7b" and becomes [2, 3, 0], since a part that is
        // not all digits counts as 0; "2..3" gives [2, 3].
        string[] versionNumberArr = versionStr.Split(new string[]{ "." },System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < versionNumberArr.Length; i++)
        {
            if (Regex.IsMatch(versionNumberArr[i], @"^\d+$"))
            {
                returnValue.Add(int.Parse(versionNumberArr[i]));
            }
            else
            {
                returnValue.Add(0);
            }
        }
        
        return returnValue;
    }

    void OnEnable()
    {
        noticeCloseBtn.OnClick += CloseNoticePanel;
        serverMaintenanceBtn.OnClick += ServerMaintenanceBtnClick;
    }
    void OnDisable()
    {
        noticeCloseBtn.OnClick -= CloseNoticePanel;
        serverMaintenanceBtn.OnClick -= ServerMaintenanceBtnClick;
    }
    void Start()
    {
        
        StartCoroutine("ReqData");
    }

    IEnumerator ReqData()
    {
        WWW www = new WWW(URL);

        // yield return www suspends until the download finishes, so the body normally runs once
        // and the loop then ends on isDone.
        while (!www.isDone)
        {
            yield return www;
            if (www.error == null)
            {
                Debuger.Log("获取网络成功");
                Debuger.Log(www.text);
                GetData(www.text);
            }
            else
            {
                Debuger.Log("<color=#ff5500>获取网络失败!</color>");
            }
        }
    }

    void GetData(string dataStr)
    {
        var dic = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        // The top-level object must hold an Announcements object; every key below is read from it.
        Dictionary<string, object> json = dic["Announcements"] as Dictionary<string, object>;
        if (json.ContainsKey("BundleVersion"))
        {
            if (!CheckNoticeVersion(json["BundleVersion"]))
            {
                Debuger.Log("Check Close!!!");
                return;
            }
            Debuger.Log("Check Open!!!");
        }
        // While AutoUpdateManager reports open, neither panel is shown.
        if (MonoSingleton<AutoUpdateManager>.Instance.isOpen)
        {
            return;
        }

        int serverState = System.Convert.ToInt32(json["serverState"]);
        if (serverState == 0)
        {
            // isFirstLogin is cleared even when noticeState is not 1, so a notice switched on
            // later in the same run is not shown.
            if (isFirstLogin)
            {
                isFirstLogin = false;
                int noticeState = System.Convert.ToInt32(json["noticeState"]);
                if (noticeState == 1)
                {
                    string noticeTitle = json["noticeTitle"] as string;
                    string noticeContent = json["noticeContent"] as string;
                    noticeTitleText.text = noticeTitle;
                    // The content is passed through Util_zh.TextOfNewline with 560 here and 500
                    // for the maintenance text.
                    noticeContentText.text = Util_zh.TextOfNewline(noticeContentText, noticeContent, 560);
                    OpenNoticePanel();
                }
            }
        }
        else
        {
            string serverTitle = json["serverTitle"] as string;
            string serverContent = json["serverContent"] as string;
            serverMaintenanceTitleText.text = serverTitle;
            serverMaintenanceContentText.text = Util_zh.TextOfNewline(serverMaintenanceContentText, serverContent, 500);
            OpenServerMaintenance();
        }
    }

    bool CheckNoticeVersion(object versionObj)
    {
        // Only the first key present among "0", "1" and "2" is checked, and any other rule shape
        // hides everything. The local list is padded with zeros to the rule's length, and that
        // padding stays in the field for later checks.
        Dictionary<string, object> versionDic = versionObj as Dictionary<string, object>;

        // Rule "0" passes when the local version is at most the given one: local 2.3.7 against
        // "2.4" ties at 2, then 3 < 4 returns true; against "2.3.6" it returns false at the third
        // part; equal versions return true.
        if (versionDic.ContainsKey("0"))
        {
            List<int> _bundleVersionList = HandleVersionStr(versionDic["0"] as string);
            while (bundleVersionList.Count < _bundleVersionList.Count)
            {
                bundleVersionList.Add(0);
            }
            for (int i = 0; i < _bundleVersionList.Count; i++)
            {
                if (_bundleVersionList[i] < bundleVersionList[i])
                {
                    return false;
                }else if(_bundleVersionList[i] > bundleVersionList[i])
                {
                    return true;
                }
            }
            return true;
        }
        else if (versionDic.ContainsKey("1"))
        {
            // Rule "1" mirrors rule "0": it passes when the local version is at least the given
            // one, again true on equality.
            List<int> _bundleVersionList = HandleVersionStr(versionDic["1"] as string);
            while (bundleVersionList.Count < _bundleVersionList.Count)
            {
                bundleVersionList.Add(0);
            }
            for (int i = 0; i < _bundleVersionList.Count; i++)
            {
                if (_bundleVersionList[i] > bundleVersionList[i])
                {
                    return false;
                }
                else if (_bundleVersionList[i] < bundleVersionList[i])
                {
                    return true;
                }
            }
            return true;
        }
        else if (versionDic.ContainsKey("2"))
        {
            // Rule "2" is a comma-separated list and passes when any entry matches; only as many
            // parts as the entry has are compared, so "2.3" matches local 2.3.7.
            string[] versionArr = (versionDic["2"] as string).Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < versionArr.Length; i++)
            {
                List<int> _bundleVersionList = HandleVersionStr(versionArr[i] as string);
                bool isEqual = true;
                while (bundleVersionList.Count < _bundleVersionList.Count)
                {
                    bundleVersionList.Add(0);
                }
                for (int j = 0; j < _bundleVersionList.Count; j++)
                {
                    if (_bundleVersionList[j] != bundleVersionList[j])
                    {
                        isEqual = false;
                        break;
                    }
                }
                if (isEqual)
                {
                    return true;
                }
            }
            return false;
        }else
        {
            return false;
        }
    }

    //显示公告
    public void OpenServerMaintenance()
    {
        maskBG.gameObject.SetActive(true);
        Util_zh.AlphaTo(maskBG.gameObject, 0.8f, 0.5f, 0.3f, null);
        isServerMaintenanceOpen = true;
        serverMaintenance.localScale = new Vector3(0.2f, 0.2f, 1);
        // Vector3.back puts the panel at local z = -1 while shown; hiding later moves it to x = 20
        // instead of deactivating it.
        serverMaintenance.localPosition = Vector3.back;
        serverMaintenance.gameObject.SetActive(true);
        // Starts at 0.2 scale and overshoots to full size with OutBack over 0.35 seconds.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.OutBack, 0.35f, Vector3.one, serverMaintenance.gameObject, false, 0, null);
        if (GlobalData.isTVMode)
        {
            TVCtrl_Login.instance.SetCurBtn(serverMaintenanceBtn);
        }
    }

    public void ServerMaintenanceBtnClick()
    {
        CloseServerMaintenancePanel();
        // Only in LoginMode.Qudao outside TV mode does the exit go through YiJieSDK; every other
        // case quits the application directly.
        if (GlobalData.loadMode == LoginMode.Qudao)
        {
            if (GlobalData.isTVMode)
            {
                Application.Quit();
            }
            else
            {
                LORVOTEC.Instance.YiJieSDK.Exit();
            }
        }
        else
        {
            Application.Quit();
        }
    }

    public void CloseServerMaintenancePanel()
    {
        if (GlobalData.isTVMode)
        {
            // Focus goes to Btn_other if it is active, else to Btn_qudao; if neither is active,
            // focus is not moved.
            if (UILogin.instance.Btn_other.gameObject.activeSelf)
            {
                TVCtrl_Login.instance.SetCurBtn(UILogin.instance.Btn_other);
            }
            else if (UILogin.instance.Btn_qudao.gameObject.activeSelf)
            {
                TVCtrl_Login.instance.SetCurBtn(UILogin.instance.Btn_qudao);
            }
        }
        isServerMaintenanceOpen = false;
        // HideServerMaintenancePanel runs as the tween's callback, so the mask stays up until the
        // 0.2-second shrink ends.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.InBack, 0.2f, new Vector3(0.2f, 0.2f, 1), serverMaintenance.gameObject, true, 0, HideServerMaintenancePanel);
    }

    void HideServerMaintenancePanel()
    {
        // Reopening resets scale, position and active state, so moving the panel aside is enough
        // to hide it.
        serverMaintenance.localPosition = Vector3.right * 20;
        maskBG.gameObject.SetActive(false);
    }

    public void OpenNoticePanel()
    {
        // Both panels share maskBG, so closing either one hides the mask even if the other is
        // still open.
        maskBG.gameObject.SetActive(true);
        isNoticeOpen = true;
        Util_zh.AlphaTo(maskBG.gameObject, 0.8f, 0.5f, 0.3f, null);
        noticePanel.localScale = new Vector3(0.2f, 0.2f, 1);
        noticePanel.localPosition = Vector3.back;
        noticePanel.gameObject.SetActive(true);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.OutBack, 0.35f, Vector3.one, noticePanel.gameObject, false, 0, null);
        if (GlobalData.isTVMode)
        {
            TVCtrl_Login.instance.SetCurBtn(noticeCloseBtn);
        }
    }
    public void CloseNoticePanel()
    {
        if (GlobalData.isTVMode)
        {
            if (UILogin.instance.Btn_other.gameObject.activeSelf)
            {
                TVCtrl_Login.instance.SetCurBtn(UILogin.instance.Btn_other);
            }
            else if (UILogin.instance.Btn_qudao.gameObject.activeSelf)
            {
                TVCtrl_Login.instance.SetCurBtn(UILogin.instance.Btn_qudao);
            }
        }
        isNoticeOpen = false;
        // Same shrink-then-hide sequence as the maintenance panel, with HideNoticePanel as the
        // callback.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.InBack, 0.2f, new Vector3(0.2f, 0.2f, 1), noticePanel.gameObject, true, 0, HideNoticePanel);
    }

    void HideNoticePanel()
    {
        noticePanel.localPosition = Vector3.right * 20;
        maskBG.gameObject.SetActive(false);
    }
}
