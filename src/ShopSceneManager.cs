/*
 * Runs the shop scene's three pages of items, indexed 0 diamonds, 1 coins and 2 manual, and
 * handles purchases. Awake replaces the built-in tables with server shop data. A frame later it
 * spawns one ShopItem per entry into each page, lays the items out in a row and sizes each scroll
 * area. In TV mode it also chains the item buttons into the remote-control navigation list. Page
 * changes go through curPanelNum, which swaps page visibility and tab styling and scrolls back to
 * the start. Item clicks come back from ShopItem: diamond entries go to the payment call, while
 * coin and manual entries go to a server request whose reply shows a hint or a success panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopSceneManager : SceneModuleMove
{

    /// <summary>
    /// 购买获得价格
    /// </summary>
    int[] getCoin = { 600, 3800, 6600, 13800, 36000, 75000, 152000 };

    /// <summary>
    /// The grant and pay tables run in parallel: entry i of a get array is what item i gives, and
    /// entry i of the matching payFor array is its price. FreshData replaces all six tables when
    /// server data is present.
    /// </summary>
    int[] getDiamond = { 60, 198, 348, 818, 2068, 4128, 8428 };

    int[] getManual = { 15, 55, 138, 248 };

    /// <summary>
    ///购买消耗价格
    /// </summary>
    int[] payForCoin = { 10, 60, 100, 200, 500, 1000, 2000 };

    int[] payForDiamond = { 6, 18, 30, 68, 168, 328, 648 };

    int[] payForManual = { 20, 68, 168, 288 };

    /// <summary>
    /// First-purchase flags exist for diamond entries only and are copied into each diamond item's
    /// isFirstBuy. FreshData resizes this array to the diamond count.
    /// </summary>
    bool[] chargeItemFlags = new bool[7];

    #region 名称设置
    /// <summary>
    /// Rows are 0 coins, 1 diamonds and 2 manual. InitItem reads column shopIndex, so a page may
    /// hold at most seven entries, and manual columns 4 to 6 are null.
    /// </summary>
    string[,] nameArr = new string[3, 7] {
        {"一小把金币","一大把金币","一小堆金币","一大堆金币","一小袋金币","一大袋金币","一箱金币"},
        {"一小把宝石","月卡","一小堆宝石","一大堆宝石"  ,"一小袋宝石","一大袋宝石","一箱宝石"},
        {"一丢丢体力","充沛体力",  "满满的体力","爆棚的体力",null        ,null        ,null} };
    #endregion

    #region ITEM

    /// <summary>
    /// Spawned items per page, kept in shop-index order. The TV navigation setup, SwitchPage and
    /// onCharge all index into these lists.
    /// </summary>
    public List<ShopItem> manualList = new List<ShopItem>();

    public List<ShopItem> diamondList = new List<ShopItem>();

    public List<ShopItem> coinList = new List<ShopItem>();

    #endregion

    /// <summary>
    /// Scratch vector reused by GetItemPos. Only x is ever written, so every item keeps y and z at
    /// zero.
    /// </summary>
    Vector3 tmpPos = Vector3.zero;

    /// <summary>
    /// Page objects, content parents, tab buttons and scroll areas are all indexed by page number,
    /// matching curPanelNum.
    /// </summary>
    public GameObject[] ShopPages;

    public Transform[] ShopContents;

    public tk2dUIItem[] ShopMenuBtns;

    public UIScrollableArea_zh[] scrolls;

    public ShopItem shopItemPre;

    ShopItem tmpShopItem;

    public tk2dUIItem VIPBtn;
    /*商城功能开关*/
    bool IsShopFlag = true;
    /*商城功能开关*/

    #region  CurPage
    int _curPanelNum = 0;

    /// <summary>
    /// Setting a different page hides the old page, restores its tab sprite and puts its label at
    /// local y 0.2. It then shows the new page, highlights its tab with the label at 0.23, and
    /// animates the scroll back to the start. Setting the current page again does nothing.
    /// </summary>
    public int curPanelNum
    {
        get { return _curPanelNum; }
        set
        {
            if (_curPanelNum != (int)value)
            {
                ShopPages[_curPanelNum].SetActive(false);
                ShopMenuBtns[_curPanelNum].GetComponent<tk2dSprite>().SetSprite("SwitchBtnBG_0");
                Util_zh.SetLocalY(ShopMenuBtns[_curPanelNum].transform.FindChild("TextSprite"), 0.2f);
                _curPanelNum = value;
                ShopPages[_curPanelNum].SetActive(true);
                ShopMenuBtns[_curPanelNum].GetComponent<tk2dSprite>().SetSprite("SwitchBtnBG_1");
                Util_zh.SetLocalY(ShopMenuBtns[_curPanelNum].transform.FindChild("TextSprite"), 0.23f);
                moveToValue(0);
            }
        }
    }

    /// <summary>
    /// Set in Awake; ShopItem clicks reach the manager through it.
    /// </summary>
    public static ShopSceneManager instance;
    public GameObject tip;

    #endregion

    void Awake()
    {
        if (GlobalData.isTVMode || GlobalData.isBaidu)
        {
            tip.SetActive(false);
        }
        instance = this;
        ScreenAdaptation();
        // The pool is created before the delayed CreateItem, which spawns every item from it.
        shopItemPre.CreatePool();

        // Server data replaces the default tables here, before InitItem reads them a frame later.
        FreshData(ShopDataSystem.GetShopDatas());
        StartCoroutine("CreateItem");
    }

    /// <summary>
    /// Waits one frame, builds every page's items, and then subscribes the tab buttons. OnDestroy
    /// removes these tab handlers.
    /// </summary>
    IEnumerator CreateItem()
    {
        yield return 1;
        InitItem();
        for (int i = 0; i < ShopMenuBtns.Length; i++)
        {
            ShopMenuBtns[i].OnDownUIItem += ShopMenuBtnClick;
        }

    }
    /// <summary>
    /// 屏幕适配修正
    /// </summary>
    private void ScreenAdaptation()
    {
        //获取偏移值 范围(-1~1)
        float temVa = UISceneManager.screenOffsetScale;
        // A positive offset changes nothing. A negative one shrinks the Scene child uniformly by a
        // tenth of its magnitude, e.g. -0.5 reduces each scale axis by 0.05.
        if (temVa > 0)  //修正x坐标
        {

        }
        else if (temVa < 0)  //修正y坐标
        {
            temVa = -temVa;
            transform.FindChild("Scene").localScale -= Vector3.one * 0.1f * temVa;
        }
    }

    void OnEnable()
    {
        // These subscriptions are paired with OnDisable, so a disabled shop receives no charge or
        // state events.
        VIPBtn.OnClick += VIPBtnClick;
        SysStateMgr.UpdateSysState += ChangeState;
        ShopDataSystem.SvrChargeData += onCharge;
    }

    void OnDisable()
    {
        VIPBtn.OnClick -= VIPBtnClick;
        SysStateMgr.UpdateSysState -= ChangeState;
        ShopDataSystem.SvrChargeData -= onCharge;
    }

    private void VIPBtnClick()
    {
        UIHintManager.instance.CreateHint("该功能尚未开放，敬请期待!");
    }


    void OnDestroy()
    {
        for (int i = 0; i < ShopMenuBtns.Length; i++)
        {
            ShopMenuBtns[i].OnDownUIItem -= ShopMenuBtnClick;
        }
    }
    /// <summary>
    /// 调整到指定位置
    /// </summary>
    /// <param name="index"></param>
    public void moveToValue(int index)
    {
        // Stopping by name first ends any slide still running, so two animations never write the
        // scroll value at once.
        StopCoroutine("movetovalue");
        StartCoroutine("movetovalue", index);
    }

    /// <summary>
    /// Slides the current page's scroll value linearly over eleven frames toward item index. For
    /// diamonds and coins the target is index divided by count minus one, e.g. index 3 of 7 gives
    /// 0.5; the manual page always targets 1. Frame 0 sets the start value and frame 10 lands
    /// exactly on the target.
    /// </summary>
    IEnumerator movetovalue(int index)
    {
        float cur = scrolls[curPanelNum].Value;


        float tar = 1;
        float offset = 0;
        if (curPanelNum == 0)
            tar = 1f / (diamondList.Count - 1) * index;
        else if (curPanelNum == 1)
            tar = 1f / (coinList.Count - 1) * index;

        offset = tar - cur;
        int length = 11;

        for (int i = 0; i < length; i++)
        {
            scrolls[curPanelNum].Value = cur + offset * i / (length - 1);
            yield return 1;
        }
    }

    #region 控制

    /// <summary>
    /// Rebuilds all grant, price and first-buy tables from the server lists, read in the order
    /// diamonds, coins, manual. RightNum becomes the amount granted and LeftNum the price. A null
    /// or empty array leaves the defaults and the shop flag untouched.
    /// </summary>
    void FreshData(List<ShopData>[] datas)
    {
        if (datas == null || datas.Length == 0)
        {
            return;
        }
        int diamondMaxNums = datas[0].Count;
        int coinMaxNums = datas[1].Count;
        int manualMaxNums = datas[2].Count;

        getDiamond = new int[diamondMaxNums];
        getCoin = new int[coinMaxNums];
        getManual = new int[manualMaxNums];

        payForDiamond = new int[diamondMaxNums];
        payForCoin = new int[coinMaxNums];
        payForManual = new int[manualMaxNums];

        chargeItemFlags = new bool[diamondMaxNums];

        for (int i = 0; i < diamondMaxNums; i++)
        {
            getDiamond[i] = datas[0][i].RightNum;
            payForDiamond[i] = datas[0][i].LeftNum;
            chargeItemFlags[i] = datas[0][i].IsFirst;
        }
        for (int i = 0; i < coinMaxNums; i++)
        {
            getCoin[i] = datas[1][i].RightNum;
            payForCoin[i] = datas[1][i].LeftNum;
        }
        for (int i = 0; i < manualMaxNums; i++)
        {
            getManual[i] = datas[2][i].RightNum;
            payForManual[i] = datas[2][i].LeftNum;
        }


        // A zero in this state slot enables diamond purchasing; ChangeState updates the same flag
        // later.
        if (SysStateMgr.StateArr[5] == 0)
        {

            IsShopFlag = true;
        }
        else
        {

            IsShopFlag = false;
        }
    }

    /// <summary>
    /// Spawns and fills items page by page, and each item's fields must be set before its InitItem
    /// call reads them. In TV mode each page's links are appended right after the previous page's,
    /// so the index arithmetic depends on the order diamonds, coins, manual.
    /// </summary>
    void InitItem()
    {
        for (int i = 0; i < getDiamond.Length; i++)
        {
            tmpShopItem = shopItemPre.Spawn<ShopItem>();
            tmpShopItem.transform.SetParent(ShopContents[0]);
            tmpShopItem.transform.localScale = Vector3.one;
            tmpShopItem.transform.localPosition = GetItemPos(i);

            tmpShopItem.buyValue = getDiamond[i];
            tmpShopItem.priceValue = payForDiamond[i];
            tmpShopItem.shopType = ShopType.Diamond;
            tmpShopItem.shopIndex = i;
            tmpShopItem.shopName = nameArr[1, i];

            tmpShopItem.isFirstBuy = chargeItemFlags[i];
            tmpShopItem.InitItem();

            diamondList.Add(tmpShopItem);
        }

        if (GlobalData.isTVMode)
        {
            // Diamond links start at index 3, after the three tab links. Link i sits at 3 + i, so
            // its left neighbour is at 3 + i - 1 and takes this item as its right target.
            int baseLength = 3;

            for (int i = 0; i < getDiamond.Length; i++)
            {
                BtnLink btnLink = new BtnLink();
                btnLink.keyBtn = diamondList[i].btn;
                btnLink.upBtn = TVCtrl_UI.instance.scenesArr[4].btnArr[0].keyBtn;
                TVCtrl_UI.instance.scenesArr[4].btnArr.Add(btnLink);
                // An item links left to the item before it when the check on i - 1 passes.
                // Otherwise it links left to the back button and becomes the diamond tab's down
                // target.
                if (Util_zh.CheckValue(i - 1, 0, getDiamond.Length))
                {
                    btnLink.leftBtn = TVCtrl_UI.instance.scenesArr[4].btnArr[baseLength + i - 1].keyBtn;
                    TVCtrl_UI.instance.scenesArr[4].btnArr[baseLength + i - 1].rightBtn = btnLink.keyBtn;
                }
                else
                {
                    btnLink.leftBtn = UpBarManager.instance.BackBtn;
                    TVCtrl_UI.instance.scenesArr[4].btnArr[0].downBtn = btnLink.keyBtn;
                }
            }

        }
        for (int i = 0; i < getCoin.Length; i++)
        {
            tmpShopItem = shopItemPre.Spawn<ShopItem>();
            tmpShopItem.transform.SetParent(ShopContents[1]);
            tmpShopItem.transform.localScale = Vector3.one;
            tmpShopItem.transform.localPosition = GetItemPos(i);

            tmpShopItem.buyValue = getCoin[i];
            tmpShopItem.priceValue = payForCoin[i];
            tmpShopItem.shopType = ShopType.Coin;
            tmpShopItem.shopIndex = i;
            tmpShopItem.shopName = nameArr[0, i];

            tmpShopItem.InitItem();

            coinList.Add(tmpShopItem);

        }

        if (GlobalData.isTVMode)
        {
            // Coin links follow the diamond links, e.g. with seven diamonds they start at 3 + 7 =
            // 10.
            int baseLength = 3 + getDiamond.Length;

            for (int i = 0; i < getCoin.Length; i++)
            {
                BtnLink btnLink = new BtnLink();
                btnLink.keyBtn = coinList[i].btn;
                btnLink.upBtn = TVCtrl_UI.instance.scenesArr[4].btnArr[1].keyBtn;
                TVCtrl_UI.instance.scenesArr[4].btnArr.Add(btnLink);
                if (Util_zh.CheckValue(i - 1, 0, getCoin.Length))
                {
                    btnLink.leftBtn = TVCtrl_UI.instance.scenesArr[4].btnArr[baseLength + i - 1].keyBtn;
                    TVCtrl_UI.instance.scenesArr[4].btnArr[baseLength + i - 1].rightBtn = btnLink.keyBtn;
                }
                else
                {
                    btnLink.leftBtn = UpBarManager.instance.BackBtn;
                    TVCtrl_UI.instance.scenesArr[4].btnArr[1].downBtn = btnLink.keyBtn;
                }
            }

        }

        for (int i = 0; i < getManual.Length; i++)
        {
            tmpShopItem = shopItemPre.Spawn<ShopItem>();
            tmpShopItem.transform.SetParent(ShopContents[2]);
            tmpShopItem.transform.localScale = Vector3.one;
            tmpShopItem.transform.localPosition = GetItemPos(i);

            tmpShopItem.buyValue = getManual[i];
            tmpShopItem.priceValue = payForManual[i];
            tmpShopItem.shopType = ShopType.Manual;
            tmpShopItem.shopIndex = i;
            tmpShopItem.shopName = nameArr[2, i];

            tmpShopItem.InitItem();

            manualList.Add(tmpShopItem);

        }

        if (GlobalData.isTVMode)
        {
            // Manual links follow both earlier pages, e.g. seven diamonds and seven coins put them
            // at 17.
            int baseLength = 3 + getDiamond.Length + getCoin.Length;

            for (int i = 0; i < getManual.Length; i++)
            {
                BtnLink btnLink = new BtnLink();
                btnLink.keyBtn = manualList[i].btn;
                btnLink.upBtn = TVCtrl_UI.instance.scenesArr[4].btnArr[2].keyBtn;
                TVCtrl_UI.instance.scenesArr[4].btnArr.Add(btnLink);
                if (Util_zh.CheckValue(i - 1, 0, getManual.Length))
                {
                    btnLink.leftBtn = TVCtrl_UI.instance.scenesArr[4].btnArr[baseLength + i - 1].keyBtn;
                    TVCtrl_UI.instance.scenesArr[4].btnArr[baseLength + i - 1].rightBtn = btnLink.keyBtn;
                }
                else
                {
                    btnLink.leftBtn = UpBarManager.instance.BackBtn;
                    TVCtrl_UI.instance.scenesArr[4].btnArr[2].downBtn = btnLink.keyBtn;
                }
            }

        }

        SetScroll(0, diamondList.Count);

        SetScroll(1, coinList.Count);

        SetScroll(2, manualList.Count);
    }

    /// <summary>
    /// Sets a page's scroll extent from its item count. Under five items it is 1.01; otherwise each
    /// item past four adds the 1.94 item spacing, plus 0.25. For example, seven items give 3 * 1.94
    /// + 0.25 = 6.07.
    /// </summary>
    void SetScroll(int index, int length)
    {
        if (length < 5)
        {
            scrolls[index].ContentLength = 1.01f;
        }
        else
        {
            scrolls[index].ContentLength = (length - 4) * 1.94f + 0.25f;
        }
    }

    /// <summary>
    ///  获得item坐标
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Vector3 GetItemPos(int index)
    {
        // Items sit 1.94 apart starting at x = -3.27, so index 2 lands at 0.61.
        tmpPos.x = 1.94f * index - 3.27f;
        return tmpPos;
    }
    #endregion
    #region 商店方法

    /// <summary>
    /// 切换页面
    /// </summary>
    /// <param name="index"></param>
    public void SwitchPage(int index)
    {
        // This goes through the curPanelNum setter, so reselecting the active page skips the page
        // swap but still refreshes the TV focus below.
        curPanelNum = index;
        if (GlobalData.isTVMode)
        {
            // In TV mode the up bar's fourth entry points down to the active tab, and the other
            // tabs lose their down link. The active tab points down to its page's first item,
            // which must exist.
            TVCtrl_UI.instance.upBarBtnArr.btnArr[3].downBtn = ShopMenuBtns[curPanelNum];
            TVCtrl_UI.instance.SetCurBtn(ShopMenuBtns[curPanelNum]);
            for (int i = 0; i < ShopMenuBtns.Length; i++)
            {
                if (i != curPanelNum)
                {
                    TVCtrl_UI.instance.scenesArr[4].btnArr[i].downBtn = null;
                }
            }


            if (curPanelNum == 0)
            {
                TVCtrl_UI.instance.scenesArr[4].btnArr[0].downBtn = diamondList[0].btn;
            }
            else if (curPanelNum == 1)
            {
                TVCtrl_UI.instance.scenesArr[4].btnArr[1].downBtn = coinList[0].btn;
            }
            else if (curPanelNum == 2)
            {
                TVCtrl_UI.instance.scenesArr[4].btnArr[2].downBtn = manualList[0].btn;

            }
        }
    }
    /// <summary>
    /// Only shop events matter: state 0 enables and state 1 disables diamond purchases. Other
    /// systems and states are ignored.
    /// </summary>
    public void ChangeState(SYSONOFF sys, int state)
    {
        if (state == 0)
        {
            if (sys == SYSONOFF.shop)
                IsShopFlag = true;
        }
        else if (state == 1)
        {
            if (sys == SYSONOFF.shop)
                IsShopFlag = false;
        }
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    public void ShopMenuBtnClick(int Index)
    {
        // Maps a tab index to its button and reuses the button-based handler.
        ShopMenuBtnClick(ShopMenuBtns[Index]);
    }

    /// <summary>
    /// Finds the clicked tab by reference and switches to it; a button not among the tabs does
    /// nothing.
    /// </summary>
    private void ShopMenuBtnClick(tk2dUIItem button)
    {
        for (int i = 0; i < ShopMenuBtns.Length; i++)
        {
            if (button == ShopMenuBtns[i])
            {
                SwitchPage(i);
            }
        }
    }

    /// <summary>
    /// Diamond entries go to the payment call only while the shop flag is on. Coin and manual
    /// entries send a server request tagged with the type name, which the callback receives back as
    /// param.
    /// </summary>
    public void ShopItemClick(ShopItem shopItem, bool isFirstBuy = false)
    {
        UISoundMgr.instance.PlayBuyThingsSound();

        // The first-buy amount is 1.5 times buyValue, e.g. 60 gives 90, and it only feeds the
        // description text.
        int price = shopItem.buyValue;
        if (isFirstBuy)
        {
            price = (int)(1.5f * price);
        }
        if (shopItem.shopType == ShopType.Diamond)
        {
            if (!IsShopFlag)
            {
                UIHintManager.instance.CreateHint("该功能尚未开启!");
            }
            else
            {
                string desc = "购买" + price + "钻石";
                // Shop index 1 is described as the month card; onCharge skips the same index.
                if (shopItem.shopIndex == 1)
                {
                    desc = "购买月卡";
                }
                // The amount is priceValue as is in TV mode and times 100 otherwise, e.g. 6
                // becomes "600". The order string joins the id from GetDBID, that amount and the
                // shop index, separated by the letter a.
                if (GlobalData.isTVMode)
                {
                    LORVOTEC.Instance.CallPay(shopItem.priceValue + string.Empty, KBEMgr.Instance.GetDBID() + "a" + shopItem.priceValue + "a" + shopItem.shopIndex, desc);
                }
                else
                {
                    LORVOTEC.Instance.CallPay(shopItem.priceValue * 100 + string.Empty, KBEMgr.Instance.GetDBID() + "a" + shopItem.priceValue * 100 + "a" + shopItem.shopIndex, desc);
                }
            }


        }
        else if (shopItem.shopType == ShopType.Coin)
        {
            // The request key ends with the item's shop index. The Coin tag comes back as the
            // callback's param.
            SvrEventReceiver.ReqEvent("3:1:" + shopItem.shopIndex, ShopItemClickCallBack, "Coin");
        }
        else if (shopItem.shopType == ShopType.Manual)
        {
            SvrEventReceiver.ReqEvent("3:2:" + shopItem.shopIndex, ShopItemClickCallBack, "Manual");
        }

    }

    /// <summary>
    /// Flag 0 shows a failure hint and flag 1 a success panel, chosen by the tag passed to
    /// ReqEvent; other flags show nothing. Coin and manual failures share one hint.
    /// </summary>
    void ShopItemClickCallBack(int flag, string param)
    {
        if (flag == 0)
        {
            if (param == "Diamond")
            {
                UIHintManager.instance.CreateHint("暂未开放钻石购买！");
            }
            else if (param == "Coin")
            {
                UIHintManager.instance.CreateHint("可兑换钻石不足！");
            }
            else if (param == "Manual")
            {
                UIHintManager.instance.CreateHint("可兑换钻石不足！");
            }
        }
        else if (flag == 1)
        {
            if (param == "Diamond")
            {
                BuyHint.instance.OpenSuccessPanel("钻石购买成功！");
            }
            else if (param == "Coin")
            {
                BuyHint.instance.OpenSuccessPanel("金币兑换成功！");
            }
            else if (param == "Manual")
            {
                BuyHint.instance.OpenSuccessPanel("体力兑换成功！");
            }
        }
    }

    /// <summary>
    /// 首冲购买回调
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="param"></param>
    void onCharge(int flag, string param, int index)
    {
        if (flag == 0)
        {
            if (param == "Diamond")
            {
                UIHintManager.instance.CreateHint("暂未开放钻石购买！");
            }
        }
        else if (flag == 1)
        {
            if (param == "Diamond")
            {
                // A successful charge clears the first-buy badge and flag of that diamond item,
                // except at index 1. The index must be a valid diamondList position.
                if (index != 1)
                {
                    diamondList[index].DiscountTrans.gameObject.SetActive(false);
                    diamondList[index].isFirstBuy = false;
                }
                BuyHint.instance.OpenSuccessPanel("钻石购买成功！");
            }
        }
    }

    #endregion
}
