/*
 * Runs a two-box lucky draw screen. On Awake it asks the server for the prize lists, and the
 * static GetLotteryInfo event later delivers either those lists (state 0), which fill two paged
 * award panels, a draw result (state 1), which plays a box animation and then shows and credits
 * each prize, or a refusal (state 2). Each box counts down to its next free opening by comparing
 * the static TargetTime array with server time, and restarts that countdown when FreshTargetTime
 * fires. While a draw request is pending, input stays blocked until a reply arrives or a
 * five-second timeout shows a failure hint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class LuckyDrawManager : SceneModuleMove
{
    public tk2dUIItem AwardListBtn;              //查看奖励列表按钮
    public tk2dUIItem AwardListCloseBtn;         //关闭奖励列表按钮
    public LuckyDrawAwardItem itemPre;
    private LuckyDrawAwardItem itemTmp;

    public Transform awardPanel;
    public NewMsgHintDot hintDots;

    /// <summary>
    /// Count how many items each panel already holds; CreateItem uses these counts as the grid slot
    /// for the next item, so clearing them without despawning the items would stack new items on
    /// top of old ones.
    /// </summary>
    private List<LuckyDrawAwardItem> itemListA = new List<LuckyDrawAwardItem>();
    private List<LuckyDrawAwardItem> itemListB = new List<LuckyDrawAwardItem>();

    public tk2dUIItem[] LuckyDrawBtns;
    /// <summary>
    /// Absolute server times at which each box becomes free. RestTime is TargetTime minus netTime,
    /// so any value not ahead of the current server time makes that box free at once.
    /// </summary>
    public static int[] TargetTime = new int[2];           //从服务器获取时间   必须为非负
    private int[] RestTime = new int[2];                    //两个按钮的剩余时间  ==0时可以开启,   <0只不显示时间
    TimeSpan offTime;

    /// <summary>
    /// Per-box free flags, changed only through SetFree so the new-message dot stays in step with
    /// them.
    /// </summary>
    private bool[] _isFree = new bool[2] { false, false };
    /// <summary>
    /// Stores one box's flag, then sets the hint dot to 1 if either box is free and to 0 only when
    /// both are paid.
    /// </summary>
    private void SetFree(int index, bool value)
    {
        _isFree[index] = value;

        if (_isFree[0] || _isFree[1])
            hintDots.ValueOfMsg = 1;
        else
            hintDots.ValueOfMsg = 0;
    }
    private bool GetFree(int index)
    {
        return _isFree[index];
    }

    /// <summary>
    /// Slot 0 holds the normal prize panel and slot 1 the higher one; the type argument of
    /// CreateItem and curAwardPanelIndex both index into this array.
    /// </summary>
    private Transform[] AwardPanel = new Transform[2];
    private EasyFontTextMesh[] timeTexts = new EasyFontTextMesh[2];
    public tk2dSprite MaskBG;                      //全屏透明遮罩
    public GameObject effectBox_tong;              //铜质宝箱
    public GameObject effectBox_jin;               //金色宝箱
    public tk2dSprite awardSprite;                 //奖励物品
    public EasyFontTextMesh awardValueText;        //奖励物品数值
    public TextMesh awardNameText;                 //奖励物品名字
    public tk2dUIItem[] arrowBtns;                //翻页按钮
    private int _curAwardPanelIndex = 0;            //当前奖励panel	


    /// <summary>
    /// Prices shown on each draw button's label in Awake, matched by button index. Only entries 0
    /// and 1 are ever sent in a request, because clicks on later buttons return before paying.
    /// </summary>
    private int[] payForOpen = { 20, 40,190,380};
    private CurrencyType curType = CurrencyType.Diamonds;

    public static LuckyDrawManager instance;
    private GameObject effect;
    /// <summary>
    /// Read fresh from the network manager on every access, so each countdown tick compares against
    /// the latest server time.
    /// </summary>
    int netTime
    {
        get
        {
            return KBEMgr.Instance.NetTime;
        }
    }

    /// <summary>
    /// 获取到服务器信息 的回调
    /// </summary>
    public static event OnGetLotteryInfoEvent GetLotteryInfo;
    public delegate void OnGetLotteryInfoEvent(int state, List<object> alowawards, List<object> amidawards, List<object> ahighawards, List<object> blowawards, List<object> bmidawards, List<object> bhighawards);
    /// <summary>
    /// Static so the network layer can raise it without a reference to the scene object; it does
    /// nothing when no screen is subscribed.
    /// </summary>
    public static void TriggerOnGetLotteryInfo(int state, List<object> alowawards, List<object> amidawards, List<object> ahighawards, List<object> blowawards, List<object> bmidawards, List<object> bhighawards)
    {
        if (GetLotteryInfo != null)
        {
            GetLotteryInfo(state, alowawards, amidawards, ahighawards, blowawards, bmidawards, bhighawards);
        }
    } 

    /// <summary>
    /// 刷新时间事件
    /// </summary>
    public static event OnFreshTargetTimeEvent FreshTargetTime;
    public delegate void OnFreshTargetTimeEvent();
    /// <summary>
    /// Raised when TargetTime has been changed from outside, so the open screen rebuilds both
    /// countdowns.
    /// </summary>
    public static void TriggerOnFreshTargetTime()
    {
        if (FreshTargetTime != null)
        {
            FreshTargetTime();
        }
    }

    /// <summary>
    /// Scratch vector reused by every CreateItem call; only x and y are written, so z stays 0.
    /// </summary>
    private Vector3 tmpPos = Vector3.zero;
    /// <summary>
    /// Setting the index slides both panels 7 units apart. With index 0, panel 0 moves to x 0 and
    /// panel 1 to x +7; with index 1, panel 0 moves to x -7 and panel 1 to x 0. It also retitles
    /// the view with sprites suffixed by the index.
    /// </summary>
    int curAwardPanelIndex
    {
        get
        {
            return _curAwardPanelIndex;
        }
        set
        {
            _curAwardPanelIndex = value;

            Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutCirc, 0.3f, (float)_curAwardPanelIndex * Vector3.left * 7, AwardPanel[0].gameObject, true, 0f, null);
            Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutCirc, 0.3f, (float)(_curAwardPanelIndex - 1) * Vector3.left * 7, AwardPanel[1].gameObject, true, 0f, null);

            for (int i = 0; i < arrowBtns.Length; i++)
            {
                // The arrow whose own index equals the page is hidden, so at page 0 the
                // decrementing arrow disappears and at page 1 the incrementing one does. This
                // keeps the index within 0 and 1 through the UI.
                arrowBtns[i].gameObject.SetActive(!(i == _curAwardPanelIndex));
            }

            awardTitle.SetSprite("GiftBoxPanelTitle_" + _curAwardPanelIndex);
            awardTitleText.SetSprite("GiftBoxPanelTitleText_" + _curAwardPanelIndex);
        }
    }

    public tk2dSprite awardTitle;                 //标题
    public tk2dSprite awardTitleText;                 //标题名
    /// <summary>
    /// Order matters here. instance is published first, and the item pool is created before the
    /// info request, because the state-0 reply spawns items from that pool. The panel and text
    /// lookups expect the fixed child paths under this object and under awardPanel.
    /// </summary>
    void Awake()
    {
        instance = this;

        ScreenAdaptation();


        itemPre.CreatePool<LuckyDrawAwardItem>();

        //向服务器请求奖励信息
        KBEMgr.Instance.reqGetLotteryInfo((int)LotteryType.LowLottery, 1, string.Empty);

        AwardPanel[0] = awardPanel.FindChild("NormalAwardPanel");
        AwardPanel[1] = awardPanel.FindChild("HigherAwardPanel");

        timeTexts[0] = this.transform.FindChild("Panel/NormalPanel/Text").GetComponent<EasyFontTextMesh>();
        timeTexts[1] = this.transform.FindChild("Panel/HigherPanel/Text").GetComponent<EasyFontTextMesh>();

        for (int i = 0; i < LuckyDrawBtns.Length; i++)
        {
            // Every price icon shows the sprite named after curType, and the label shows the price
            // at the same index in payForOpen.
            LuckyDrawBtns[i].transform.FindChild("PriceSprite").GetComponent<tk2dSprite>().SetSprite(curType.ToString());
            LuckyDrawBtns[i].transform.FindChild("PriceSprite/Value").GetComponent<EasyFontTextMesh>().text = payForOpen[i].ToString();
        }

       

        // Builds both countdowns from whatever TargetTime already holds when the screen opens.
        InitTime();

    }

    /// <summary>
    /// Only a negative screen offset changes anything. It pulls both arrows inward by half its
    /// size; for example, an offset of -0.4 moves the left arrow 0.2 to the right and the right
    /// arrow 0.2 to the left.
    /// </summary>
    private void ScreenAdaptation()
    {
        //刘海屏屏幕的位置偏移 
        float dValue = UISceneManager.screenOffsetScale;

        if (dValue > 0)
        {
        }
        else if (dValue < 0)
        {
            dValue = -dValue;

            this.transform.FindChild("Panel/AwardPanel/LeftArrow").localPosition += Vector3.right * 0.5f * dValue;
            this.transform.FindChild("Panel/AwardPanel/RightArrow").localPosition += Vector3.left * 0.5f * dValue;
        }
    }
    /// <summary>
    /// The screen subscribes here and unsubscribes in OnDisable with the same handlers.
    /// GetLotteryInfo and FreshTargetTime are static, so a disabled screen would otherwise still
    /// react to server replies.
    /// </summary>
    void OnEnable()
    {
        AwardListBtn.OnClick += OpenAwardPanel;
        AwardListCloseBtn.OnClick += CloseAwardPanel;
        for (int i = 0; i < LuckyDrawBtns.Length; i++)
        {
            LuckyDrawBtns[i].OnClickUIItem += LuckyDrawBtnsClick;
        }
        GetLotteryInfo += GetInfo;
        FreshTargetTime += FreshTime;

        arrowBtns[0].OnClickUIItem += AwardArrowBtnClick;
        arrowBtns[1].OnClickUIItem += AwardArrowBtnClick;

        closeEffectBtn.OnClick += CloseEffectBtnClick;
    }

    void OnDisable()
    {
        AwardListBtn.OnClick -= OpenAwardPanel;
        AwardListCloseBtn.OnClick -= CloseAwardPanel;
        for (int i = 0; i < LuckyDrawBtns.Length; i++)
        {
            LuckyDrawBtns[i].OnClickUIItem -= LuckyDrawBtnsClick;
        }
        GetLotteryInfo -= GetInfo;
        FreshTargetTime -= FreshTime;

        arrowBtns[0].OnClickUIItem -= AwardArrowBtnClick;
        arrowBtns[1].OnClickUIItem -= AwardArrowBtnClick;

        closeEffectBtn.OnClick -= CloseEffectBtnClick;
    }

    /// <summary>
    /// 点击翻动奖励panel
    /// </summary>
    /// <param name="btn"></param>
    void AwardArrowBtnClick(tk2dUIItem btn)
    {
        // In TV mode, focus moves to the opposite arrow, because the pressed arrow is hidden once
        // its page is reached.
        if (btn == arrowBtns[0])
        {
            curAwardPanelIndex--;
            if(GlobalData.isTVMode){
                        TVCtrl_UI.instance.SetCurBtn(arrowBtns[1]);
                    }
        }
        else if (btn == arrowBtns[1])
        {
            curAwardPanelIndex++;
             if(GlobalData.isTVMode){
                        TVCtrl_UI.instance.SetCurBtn(arrowBtns[0]);
                    }
        }
    }

    /// <summary>
    /// Handler for FreshTargetTime; it only recomputes the countdowns from TargetTime.
    /// </summary>
    void FreshTime()
    {
        InitTime();
    }

    /// <summary>
    /// 根据服务器的信息进行处理
    /// </summary>
    /// <param name="state"></param>
    void GetInfo(int state, List<object> alowawards, List<object> amidawards, List<object> ahighawards, List<object> blowawards, List<object> bmidawards, List<object> bhighawards)
    {
        // State 0 is the prize list. High, then mid, then low prizes are created, so the best
        // prizes fill the first grid rows; the a-lists go to panel 0 and the b-lists to panel 1.
        if (state == 0)
        {
            for (int i = 0; i < ahighawards.Count; i++)
            {
                CreateItem(ahighawards[i], 2, 0);
            }
            for (int i = 0; i < amidawards.Count; i++)
            {
                CreateItem(amidawards[i], 1, 0);
            }
            for (int i = 0; i < alowawards.Count; i++)
            {
                CreateItem(alowawards[i], 0, 0);
            }

            for (int i = 0; i < bhighawards.Count; i++)
            {
                CreateItem(bhighawards[i], 2, 1);
            }
            for (int i = 0; i < bmidawards.Count; i++)
            {
                CreateItem(bmidawards[i], 1, 1);
            }
            for (int i = 0; i < blowawards.Count; i++)
            {
                CreateItem(blowawards[i], 0, 1);
            }
        }
        else if (state == 1)
        {
            //根据当前物品完成动画和提示    
            List<object> drawAwards = null;
            int index = -1;
            // State 1 is a draw result. The first non-empty list decides the index: 0–2 for a-low,
            // a-mid and a-high, and 3–5 for b-low, b-mid and b-high. ShowAward uses index % 3 for
            // the name colour, and PlayEffect picks the box prefab by whether the index is below
            // 3.
            if (alowawards.Count > 0)
            {
                drawAwards = alowawards;
                index = 0;
            }
            else if (amidawards.Count > 0)
            {
                drawAwards = amidawards;
                index = 1;
            }
            else if (ahighawards.Count > 0)
            {
                drawAwards = ahighawards;
                index = 2;
            }
            else if (blowawards.Count > 0)
            {
                drawAwards = blowawards;
                index = 3;
            }
            else if (bmidawards.Count > 0)
            {
                drawAwards = bmidawards;
                index = 4;
            }
            else if (bhighawards.Count > 0)
            {
                drawAwards = bhighawards;
                index = 5;
            }

            StartCoroutine(ShowAward(index, drawAwards));

            // The reply arrived, so the pending five-second timeout is cancelled. Stopping by name
            // works because WaitForInfo is always started by its string name. Input stays blocked
            // until the award animation closes.
            StopCoroutine("WaitForInfo");
        }
        else if (state == 2)
        {
            // State 2 refuses the draw. Input is released at once with a hint, and the timeout is
            // cancelled.
            UISceneManager.refuseInput = false;
            UIHintManager.instance.CreateHint("钻石不足！");
            StopCoroutine("WaitForInfo");
        }
    }

    /// <summary>
    /// 创建奖励列表物品
    /// </summary>
    /// <param name="obj"></param>
    void CreateItem(object obj, int quality, int type)
    {
        // Each entry is a "type:value" string. The first part becomes the AwardType and the second
        // the number stored on the item.
        string[] parameters = ((string)obj).Split(':');

        itemTmp = itemPre.Spawn<LuckyDrawAwardItem>();

        itemTmp.transform.SetParent(AwardPanel[type]);

        if (type == 0)
        {
            // There are six items per row, centred on x, with rows 1.02 apart going down from y
            // 1.39. For example, the eighth item (count 7) lands at x 1 - 2.5 = -1.5 and y 1.39 -
            // 1.02 = 0.37.
            tmpPos.x = ((float)(itemListA.Count % 6)) - 2.5f;
            tmpPos.y = 1.39f - ((float)(itemListA.Count / 6)) * 1.02f;
        }
        else if (type == 1)
        {
            tmpPos.x = ((float)(itemListB.Count % 6)) - 2.5f;
            tmpPos.y = 1.39f - ((float)(itemListB.Count / 6)) * 1.02f;
        }

        itemTmp.transform.localPosition = tmpPos;
        itemTmp.transform.localScale = Vector3.one;

        itemTmp.crt = (AwardType)int.Parse(parameters[0]);
        itemTmp.numValue = Convert.ToInt32(parameters[1]);
        itemTmp.quality = quality;

        // The item is added only after it is positioned, so the count used above is this item's
        // zero-based slot.
        if (type == 0)
        {
            itemListA.Add(itemTmp);
        }
        else if (type == 1)
        {
            itemListB.Add(itemTmp);
        }

    }


    #region 倒计时相关
    /// <summary>
    /// Stops both countdowns first so that a refresh never leaves two coroutines ticking the same
    /// box, then either restarts the countdown or marks the box free at once when no time remains.
    /// </summary>
    void InitTime()
    {
        StopCoroutine("FreshNormalTime");
        StopCoroutine("FreshHigherTime");

        // Example: TargetTime 1000 and server time 940 give 60 seconds, which shows as 00:01:00
        // until the box is free.
        RestTime[0] = TargetTime[0] - netTime;
        RestTime[1] = TargetTime[1] - netTime;

        
        if (RestTime[0] > 0)
        {
            StartCoroutine("FreshNormalTime");
        }
        else//可以开启
        {
            FreshState(0, 2, RestTime[0]);
        }
        if (RestTime[1] > 0)
        {
            StartCoroutine("FreshHigherTime");
        }
        else//可以开启
        {
            FreshState(1, 2, RestTime[1]);
        }
    }
    /// <summary>
    /// Switches the button to its paid look, then every second recomputes the remaining time from
    /// server time and updates the label. Once the time reaches zero or less, it marks the box
    /// free.
    /// </summary>
    IEnumerator FreshNormalTime()
    {
        FreshState(0, 0, RestTime[0]);

        while (RestTime[0] > 0)
        {
            yield return new WaitForSeconds(1);
            RestTime[0] = TargetTime[0] - netTime;
            FreshState(0, 1, RestTime[0]);
        }

        FreshState(0, 2, RestTime[0]);
    }

    /// <summary>
    /// Same countdown as FreshNormalTime, applied to the higher box at index 1.
    /// </summary>
    IEnumerator FreshHigherTime()
    {
        FreshState(1, 0, RestTime[1]);
        while (RestTime[1] > 0)
        {
            yield return new WaitForSeconds(1);
            RestTime[1] = TargetTime[1] - netTime;
            FreshState(1, 1, RestTime[1]);
        }
        FreshState(1, 2, RestTime[1]);
    }

    /// <summary>
    /// 刷新状态
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type">0:金钱   1：时间  2:免费开启</param>
    /// <param name="offsetTime"></param>
    void FreshState(int target, int type, int offsetTime)
    {
        // Type 0 is paid: it shows the price icon and lowers the button text to -0.07. Type 2 is
        // free: it hides the price and raises the text to 0.03.
        if (type == 0)   //金钱    通过时间进行计算
        {
            SetFree(target, false);
            LuckyDrawBtns[target].transform.FindChild("PriceSprite").gameObject.SetActive(true);
            Util_zh.SetLocalY(LuckyDrawBtns[target].transform.FindChild("Text"), -0.07f);
        }
        else if (type == 1)                 //时间
        {
            // The text is built from the stored RestTime of the box, read as whole seconds.
            offTime = new TimeSpan(0, 0, RestTime[target]);
            timeTexts[target].text = offTime.ToString() + "后免费";
        }
        else if (type == 2)                //开启
        {
            SetFree(target, true);
            timeTexts[target].text = "可免费打开";
            LuckyDrawBtns[target].transform.FindChild("PriceSprite").gameObject.SetActive(false);
            Util_zh.SetLocalY(LuckyDrawBtns[target].transform.FindChild("Text"), 0.03f);
        }
    }
    #endregion


    /// <summary>
    /// 按钮点击回调
    /// </summary>
    /// <param name="btn"></param>
    void LuckyDrawBtnsClick(tk2dUIItem btn)
    {
        for (int i = 0; i < LuckyDrawBtns.Length; i++)
        {
            if (btn == LuckyDrawBtns[i])
            {
                // Buttons after the first two only show a hint and send no request.
                if (i > 1)
                {
                    UIHintManager.instance.CreateHint("此功能尚未开启");
                    return;
                }
                // The free flag set by the countdown decides between a charged mode with that
                // button's price and a free mode with no price.
                if (!GetFree(i))                 //扣费
                {
                    if (i == 0)
                        reqGetLottery(LotteryMode.LowCharge, payForOpen[i]);
                    else
                        reqGetLottery(LotteryMode.HighCharge, payForOpen[i]);
                }
                else                             //免费
                {
                    if (i == 0)
                        reqGetLottery(LotteryMode.LowFree);
                    else if (i == 1)
                        reqGetLottery(LotteryMode.HighFree);
                }
            }

        }
    }

    /// <summary>
    /// 向服务器发送请求
    /// </summary>
    /// <param name="mode">请求模式</param>
    /// <param name="payValue">各组按付费值  为0则 免费</param>
    void reqGetLottery(LotteryMode mode, int payValue = 0)
    {
        // A paid request sends a fixed 2 and the price joined by a colon, for example "2:20" for
        // the first box; a free request sends an empty string.
        string val = string.Empty;
        if (payValue > 0)
        {
            val = string.Format("{0}:{1}", 2, payValue);
        }
        KBEMgr.Instance.reqGetLotteryInfo(1, (int)mode, val);

        // Input stays blocked until GetInfo answers with state 1 or 2 or the five-second
        // WaitForInfo timeout runs out.
        UISceneManager.refuseInput = true;
        StartCoroutine("WaitForInfo");
    }

    /// <summary>
    /// A flag of 1 requests a charged draw for the box index parsed from param, with the same input
    /// block and timeout as reqGetLottery but with no price string. A flag of 0 shows an error
    /// hint.
    /// </summary>
    void LuckyDrawBtnsClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            int index = int.Parse(param);
            if (index == 0)
            {
                KBEMgr.Instance.reqGetLotteryInfo(1, (int)LotteryMode.LowCharge, string.Empty);
                UISceneManager.refuseInput = true;
                StartCoroutine("WaitForInfo");
            }
            else if (index == 1)
            {
                KBEMgr.Instance.reqGetLotteryInfo(1, (int)LotteryMode.HighCharge, string.Empty);
                UISceneManager.refuseInput = true;
                StartCoroutine("WaitForInfo");
            }
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("抽奖数据有误！");
        }
    }

    /// <summary>
    /// Runs only while a request is pending; GetInfo stops it by name when any result arrives.
    /// </summary>
    IEnumerator WaitForInfo()
    {
        yield return new WaitForSeconds(5);
        UISceneManager.refuseInput = false;
        UIHintManager.instance.CreateHint("数据请求失败！");
    }

    /// <summary>
    /// 显示奖励物品
    /// </summary>
    /// <param name="index"></param>
    /// <param name="award"></param>
    /// <returns></returns>
    IEnumerator ShowAward(int index, List<object> award)
    {
        // The box animation starts at the same time and is not awaited. The first prize is filled
        // in behind it while the display is still scaled to zero.
        StartCoroutine(PlayEffect(index));

        string colorStr=string.Empty;
        string colorStr2="</color>";

        // The same tier within either box gives the same colour: indices 0 and 3 are white, 1 and
        // 4 are blue, and 2 and 5 are magenta.
        if(index%3==0){
            colorStr="<color=#ffffff>";
        }else if(index%3==1){
            colorStr="<color=#64d1f5>";
        }else if(index%3==2){
            colorStr="<color=#ff00f6>";
        }

        // Prizes are shown one at a time, five seconds apart, and each is credited to the player
        // after its five seconds, whether or not the close button was pressed.
        for (int i = 0; i < award.Count; i++)
        {
            string[] dic = ((string)award[i]).Split(':');
            Award awardItem = new Award();
            awardItem.awardType = (AwardType)int.Parse(dic[0]);
            awardItem.awardNum = Convert.ToInt32(dic[1]);
            string[] awardStr = GetAwardManager.instance.GetAwardName(awardItem);

            awardSprite.SetSprite(awardStr[0]);
            awardNameText.text = string.Format(colorStr + "{0}" + colorStr2, awardStr[1]);

            // Only coin, diamond and manual prizes show their amount. For every other type the
            // number is an id, so the label shows 1.
            if (awardItem.awardType == AwardType.coin || awardItem.awardType == AwardType.diamond || awardItem.awardType == AwardType.manual)
            {
                awardValueText.text = awardItem.awardNum.ToString();
            }
            else
            {
                awardValueText.text = "1";
            }

            yield return new WaitForSeconds(5);

            switch (awardItem.awardType)
            {
                case AwardType.coin:
                    {
                        AccountInformation.Instance.Coin += awardItem.awardNum;
                        break;
                    }
                case AwardType.diamond:
                    {
                        AccountInformation.Instance.Diamond += awardItem.awardNum;
                        break;
                    }
                case AwardType.manual: break;
                case AwardType.pet:
                    {
                        // Pet prizes are credited with the mount id one above awardNum, and egg
                        // prizes with the quality one below it.
                        PetManager.instance.CreateNewPet((MOUNTID)(awardItem.awardNum+1));
                        break;
                    }
                case AwardType.cloth:
                    {
                        ClothesManager.instance.GetItem(awardItem.awardNum);
                        break;
                    }
                case AwardType.hat:
                    {
                        HatsManager.instance.GetItem(awardItem.awardNum);
                        break;
                    }
                case AwardType.face:
                    {
                        FacesManager.instance.GetItem(awardItem.awardNum);
                        break;
                    }
                case AwardType.effect:
                    {
                        EffectsManager.instance.GetItem(awardItem.awardNum);
                        break;
                    }
                case AwardType.egg:
                    {
                        EggManager.instance.AddEgg((EggQuality)(awardItem.awardNum - 1));
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Blocks input and scene exit, resets the prize display to scale zero, and fades the
    /// full-screen mask to 0.8 opacity. It then spawns a box, plays its opening sound, pops the
    /// prize in, and after one more second shows the close button.
    /// </summary>
    IEnumerator PlayEffect(int index)
    {
        UISceneManager.refuseInput = true;
		UISceneManager.refuseExitScene = true;
        awardSprite.transform.parent.localScale = Vector3.zero;
        MaskBG.color = new Color(1.0f, 1.0f, 1.0f, 0);
        MaskBG.gameObject.SetActive(true);
        Util_zh.AlphaTo(MaskBG.gameObject, 0, 0.8f, 0.2f, null);

        yield return new WaitForSeconds(0.15f);

        // Indices 0–2 use the bronze box and 3–5 the gold box. The gold one waits longer before
        // its sound and before the reveal: 6 seconds against 4.9.
        if (index < 3)
        {
            effect = Instantiate(effectBox_tong) as GameObject;
        }
        else if (index < 6)
        {
            effect = Instantiate(effectBox_jin) as GameObject;
        }
        effect.transform.SetParent(this.transform.FindChild("Panel"));
        effect.transform.localScale = new Vector3(0.56f, 0.56f, 0.01f);
        effect.transform.localPosition = new Vector3(0, -0.45f, -0.1f);

        if (index < 3)
        {
            yield return new WaitForSeconds(0.3f);
            UISoundMgr.instance.PlayBoxTongSound();
            yield return new WaitForSeconds(4.6f);
        }
        else if (index < 6)
        {
            yield return new WaitForSeconds(0.8f);
            UISoundMgr.instance.PlayBoxJinSound();
            yield return new WaitForSeconds(5.2f);
        }
        UISoundMgr.instance.PlayGetAwardSound();
        awardSprite.color = Color.white;
        awardSprite.transform.parent.FindChild("Frame").GetComponent<tk2dSprite>().color = Color.white;
        // The prize display was at scale zero, so an OutBack tween to 1.5 makes it pop in over 0.2
        // seconds.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.2f, Vector3.one * 1.5f, awardSprite.transform.parent.gameObject, false, 0f, null);
        yield return new WaitForSeconds(1);
        closeEffectBtn.gameObject.SetActive(true);
       // TV mode closes the reveal without waiting for a press.
       if(GlobalData.isTVMode){
                    CloseEffectBtnClick();
                }
    }

    public tk2dUIItem closeEffectBtn;
    /// <summary>
    /// Runs the close sequence as a coroutine so the fades can finish before input is released.
    /// </summary>
    void CloseEffectBtnClick()
    {
        StartCoroutine(WaitForClose());
    }

    /// <summary>
    /// Fades the prize and frame out, removes the box after 0.5 seconds, and then fades and hides
    /// the mask. Input and scene exit are released last, only after the mask is gone.
    /// </summary>
    IEnumerator WaitForClose()
    {
        closeEffectBtn.gameObject.SetActive(false);
        awardValueText.text = string.Empty;
        awardNameText.text = string.Empty;
        

        Util_zh.AlphaTo(awardSprite.gameObject, 1, 0, 0.3f, null);
        Util_zh.AlphaTo(awardSprite.transform.parent.FindChild("Frame").gameObject, 1, 0, 0.2f, null);

        yield return new WaitForSeconds(0.5f);
        Destroy(effect);
        Util_zh.AlphaTo(MaskBG.gameObject, MaskBG.color.a, 0, 0.3f, null);
        yield return new WaitForSeconds(0.3f);
        MaskBG.gameObject.SetActive(false);
        UISceneManager.refuseInput = false;
		UISceneManager.refuseExitScene = false;
    }

    /// <summary>
    /// 打开奖励panel
    /// </summary>
    void OpenAwardPanel()
    {
        // In TV mode, focus goes to whichever arrow is visible; the right-hand one is preferred.
        awardPanel.gameObject.SetActive(true);
        if(GlobalData.isTVMode){
            if(arrowBtns[1].gameObject.activeSelf){
                TVCtrl_UI.instance.SetCurBtn(arrowBtns[1]);
            }else{
                TVCtrl_UI.instance.SetCurBtn(arrowBtns[0]);
            }
        }
    }
    /// <summary>
    /// 关闭奖励panel
    /// </summary>
    public void CloseAwardPanel()
    {
        // In TV mode, focus returns to the button that opens the award list.
        awardPanel.gameObject.SetActive(false);
        if(GlobalData.isTVMode){
            TVCtrl_UI.instance.SetCurBtn(AwardListBtn);
        }
    }

    public enum LotteryType
    {
        LowLottery,
        HighLottery
    }

    /// <summary>
    /// These values are sent as plain ints in the draw request.
    /// </summary>
    public enum LotteryMode
    {
        LowFree,
        HighFree = 2,
        LowCharge = 10,
        HighCharge = 12,
    }

}
