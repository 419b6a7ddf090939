/*
 * Tracks a single outstanding server request. ReqEvent stores the caller's callback, assigns the
 * next order ID and marks the connection busy, which blocks scene input and exit. GetEvent accepts
 * a reply only when its order ID matches the latest one and a callback is still pending; it then
 * clears the busy state and calls the callback with the result flag. While busy, Update counts
 * frames: it shows the waiting hint at 10 and gives up at 200, after which a late reply finds no
 * callback and is dropped.
 */
using UnityEngine;

public class SvrEventReceiver:MonoBehaviour
{
    public const string EnterNorMalRoom = "2";

    public const string BuyShopDiamond = "3:0:";
    public const string BuyShopCoin = "3:1:";
    public const string BuyShopManual = "3:2:";

    public delegate void DSvrEvent(int flag, string param = null);
    static DSvrEvent mSvrEvent = null;
    static int mOrderID = 0;

    static int countTime = 0;
    public GameObject ConnetSvrHint;

    static bool isConnetSvr = false;

    /// <summary>
    /// A change copies the value into UISceneManager's input and exit locks and restarts the frame
    /// counter. Assigning the current value does nothing.
    /// </summary>
    public static bool IsConnetSvr
    {
        get
        {
            return isConnetSvr;
        }

        set
        {
            if (value != isConnetSvr)
            {
                isConnetSvr = value;
                UISceneManager.refuseInput = isConnetSvr;
                UISceneManager.refuseExitScene = isConnetSvr;
                countTime = 0;
            }
        }
    }

    public static SvrEventReceiver instance;

    void Awake()
    {
        instance = this;
    }

    public static void ReqEvent(string eventID, DSvrEvent svrEvent, string param = "")
    {
        // A request made while another is pending is ignored, and its callback is never called.
        if (mSvrEvent == null)
        {
            mOrderID++;
            mSvrEvent = svrEvent;
            MonoSingleton<KBEMgr>.Instance.reqUseEvent(eventID, mOrderID, param);
            IsConnetSvr = true;
        }
    }

    public static void ReqPayEvent(CurrencyType cryType, int value, DSvrEvent svrEvent, string param = "")
    {
        int remainValue = 0;
        string eventID = string.Empty;
        if (cryType == CurrencyType.Coin)
        {
            eventID = "0:1:";
            remainValue = AccountInformation.Instance.Coin - value;
        }
        else if (cryType == CurrencyType.Diamonds)
        {
            eventID = "0:2:";
            remainValue = AccountInformation.Instance.Diamond - value;
        }
        // For example, paying 300 coins while holding 1000 gives 0:1:300:700. Any type other than
        // Coin or Diamonds leaves the prefix empty and the remainder at 0.
        eventID += value + ":" + remainValue;

        // Guide mode skips the server and does not check for a pending request. It takes the next
        // order ID, replaces any stored callback and delivers flag 1 at once.
        if (GuideInUICtrl.isGuide)
        {
            mOrderID++;
            mSvrEvent = svrEvent;
            UIHintManager.instance.CreateHint("引导模式下免费哦！", new Vector3(0f,0.3f,-5f), Space.World);
            GetEvent(eventID, 1, mOrderID, param);
        }
        else
        {
            ReqEvent(eventID, svrEvent, param);
        }
    }


    public static void ReqPayEvent(CurrencyType cryType1, int value1, CurrencyType cryType2, int value2, DSvrEvent svrEvent, string param = "")
    {
        int remainValue1 = 0;
        int remainValue2 = 0;
        string eventID = string.Empty;
        // Only the coin-plus-diamond pair gets a prefix. Any other pair yields just the four
        // numbers, with both remainders at 0.
        if (cryType1 == CurrencyType.Coin && cryType2 == CurrencyType.Diamonds)
        {
            eventID = "0:01:";
            remainValue1 = AccountInformation.Instance.Coin - value1;
            remainValue2 = AccountInformation.Instance.Diamond - value2;
        }
        eventID += value1 + ":" + remainValue1 + ":" + value2 + ":" + remainValue2;

        if (GuideInUICtrl.isGuide)
        {
            mOrderID++;
            mSvrEvent = svrEvent;
            UIHintManager.instance.CreateHint("引导模式下免费哦！", new Vector3(0f, 0.3f, -5f), Space.World);
            GetEvent(eventID, 1, mOrderID, param);
        }
        else
        { 
            ReqEvent(eventID, svrEvent, param);
        }
    }


    public static void GetEvent(string eventID, int flag, int orderID, string param)
    {
        if (mOrderID == orderID && mSvrEvent != null)
        {
            if (UIHintManager.instance != null)
            {
                // Flags 2, 3 and 4 report a shortfall of Physical, coin or diamonds, and only when
                // the hint manager exists.
                if (flag == 2)
                {
                    AccountInformation.Instance.NoEnoughEvent(CurrencyType.Physical);
                }
                else if (flag == 3)
                {
                    AccountInformation.Instance.NoEnoughEvent(CurrencyType.Coin);
                }
                else if (flag == 4)
                {
                    AccountInformation.Instance.NoEnoughEvent(CurrencyType.Diamonds);
                }
            }

            EndConnectSvr();
            // The callback is cleared before it runs, so it can start a new request through
            // ReqEvent.
            DSvrEvent svrEvent = mSvrEvent;
            mSvrEvent = null;
            svrEvent(flag, param);
        }
    }

    public static void EndConnectSvr()
    {
        IsConnetSvr = false;
        if (instance != null && instance.ConnetSvrHint.activeSelf)
        {
            instance.ConnetSvrHint.SetActive(false);
        }
    }

    void Update()
    {
        if (IsConnetSvr)
        {
            countTime++;
            // This counts frames, not seconds, so the hint and timeout delays depend on the frame
            // rate.
            if (countTime == 10)
            {
                ConnetSvrHint.SetActive(true);
            }

            if (countTime == 200)
            {
                ConnetOverTime();
            }

        }
    }

    void ConnetOverTime()
    {
        UIHintManager.instance.CreateHint("请求超时！");
        mSvrEvent = null;
        IsConnetSvr = false;
        ConnetSvrHint.SetActive(false);
    }

}
