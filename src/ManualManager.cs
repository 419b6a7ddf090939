/*
 * Shows the player's energy as "value/limit" and a countdown to a server-given cooldown timestamp.
 * Values are read from AccountInformation at Start and then from its ValueUpdateEvent, which is
 * subscribed only while the component is enabled. Each cooldown update starts the FreshTime
 * coroutine, which polls the network clock once a second and hides the timer text when the
 * timestamp is reached.
 */
using UnityEngine;
using System.Collections;

public class ManualManager : MonoBehaviour
{
    /// <summary>
    /// Minutes in the countdown wrap at this count; see the Minute calculation in FreshTime.
    /// </summary>
    private const int MinutesPerManual = 3;
    public static ManualManager instance;
    public int manualValue = 0;
    public static int Minute;
    public static int Second;

    private int ManualUpperLimit = 60;
    private int DateOffset = 0;//体力获得倒计时偏移量
    public EasyFontTextMesh ManualText;//体力值显示Text
    public EasyFontTextMesh TimeText;
    private int svrTimeStamp = 0;//服务器时间戳

    public bool isFullManual
    {
        get
        {
            return manualValue >= ManualUpperLimit;
        }
    }

    private int curNetTime
    {
        get { return KBEMgr.Instance.NetTime; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        AccountInformation.Instance.ValueUpdateEvent += OnValueUpdateEventArgs;
    }

    void OnDisable()
    {
        AccountInformation.Instance.ValueUpdateEvent -= OnValueUpdateEventArgs;
    }

    private void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs valueUpdateEventArgs)
    {
        // Energy updates whose deal flag is true are ignored here; only cooldown updates restart
        // the timer.
        if (valueUpdateEventArgs.key == "EnergyValue" && !(bool)valueUpdateEventArgs.deal)
        {
            manualValue = (int)valueUpdateEventArgs.newValue;
            ManualText.text = manualValue + "/" + ManualUpperLimit;
        }
        else if (valueUpdateEventArgs.key == "EnergyCdValue")
        {
            svrTimeStamp = (int)valueUpdateEventArgs.newValue;
            StartCoroutine("FreshTime");
        }
    }

    void Start()
    {
        InitManual();
    }

    void InitManual()
    {
        // A limit saved under the ManualUpperLimit preference overrides the default of 60; with
        // nothing saved the field keeps 60.
        ManualUpperLimit = PlayerPrefs.GetInt("ManualUpperLimit", ManualUpperLimit);
        manualValue = AccountInformation.Instance.Energy;
        svrTimeStamp = AccountInformation.Instance.EnergyCd;
        ManualText.text = manualValue + "/" + ManualUpperLimit;
        StartCoroutine("FreshTime");
    }

    IEnumerator FreshTime()
    {
        // Both svrTimeStamp and NetTime are treated as seconds; a timestamp at or before now hides
        // the timer without entering the loop.
        DateOffset = svrTimeStamp - curNetTime;
        if (DateOffset > 0)
        {
            TimerMove(true);
            while (DateOffset > 0)
            {
                DateOffset = svrTimeStamp - curNetTime;
                // Example: 400 seconds left gives 400 / 60 = 6, 6 % 3 = 0 minutes and 400 % 60 =
                // 40 seconds, shown as 0:40.
                Minute = (DateOffset / 60) % MinutesPerManual;
                Second = DateOffset % 60;
                TimeText.text = Minute.ToString() + ":" + Second.ToString("00");
                yield return new WaitForSeconds(1);
            }
            TimerMove(false);
        }
        else
        {
            TimerMove(false);
        }
    }

    void TimerMove(bool isShow)
    {
        if (isShow)
            TimeText.renderer.enabled=true;
        else
            TimeText.renderer.enabled=false;
    }
}
