/*
 * Runs the PVP mode selection panel. Opening it moves the panel into view and rebuilds one
 * PVPOptionItem per entry in PVPSystem.PVPParamList, then sorts, lays out and animates the items
 * in one by one. In TV mode it also builds directional navigation links in scene 11 of TVCtrl_UI.
 * Choosing a mode sends an entry request to the server. On success it asks to enter the scene and
 * waits for PVPEnterLadder, then switches to the room or shows a hint. Awake sets the static
 * instance that option items use to call EnterGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleOptionMgr 实现模式选择界面的显示状态
/// </summary>
public class PVPOptionMgr : MonoBehaviour
{
    public static PVPOptionMgr instance;
    public Transform content;
    public UIScrollableArea_zh scroll;
    public PVPOptionItem optionItemPre;

    private PVPOptionItem optionItemTmp;
    public GameObject noParamHint;

    public tk2dUIItem backBtn;

    public List<PVPOptionItem> optionList = new List<PVPOptionItem>();
    private myComparer_OptionItem OptionItemComparer = new myComparer_OptionItem();

    int paramNum;
    bool getCallBack;
    int errorNum;

    public bool isOpen = false;
    public PVPParam pvpParam;

    /// <summary>
    /// Items sit 2.85 units apart; offsetPos is also the per-item scroll length in CreateOption.
    /// </summary>
    Vector3 initPos = Vector3.left*2.85f;
    Vector3 offsetPos = Vector3.right*2.85f;

    /// <summary>
    /// Items spawn small near the lower right, each shifted slightly further by createOffset, and
    /// ShowOption then tweens them to their slots.
    /// </summary>
    Vector3 createPos = new Vector3(4.4f, -2.7f, 0);
    Vector3 createOffset = new Vector3(0.05f, 0, 0.01f);
    Vector3 createScale = new Vector3(0.2f,0.2f,1f);

    void Awake()
    {
        instance = this;
        ScreenAdaptation();
    }

    void ScreenAdaptation()
    {
        float offsetScale = UISceneManager.screenOffsetScale;
        // A positive or zero offset leaves the panel as it is; a negative one shrinks it by a
        // tenth of its size, so -0.5 takes 0.05 off every axis.
        if (offsetScale > 0)
        {
            return;
        }
        else if (offsetScale < 0)
        {
            offsetScale = -offsetScale;
            transform.FindChild("Panel").localScale -= Vector3.one * 0.1f * offsetScale;
        }
    }

    #region 初始化方法
    void OnEnable()
    {
        backBtn.OnClick += ClosePanel;
        PVPSystem.PVPParamFresh += FreshData;
        PVPSystem.PVPEnterLadder+=PVPEnterLadder; 
    }

    void OnDisable()
    {
        backBtn.OnClick -= ClosePanel;
        PVPSystem.PVPParamFresh -= FreshData;
        PVPSystem.PVPEnterLadder -= PVPEnterLadder; 
    }
    #endregion 

    #region Unity 回调方法

    /// <summary>
    /// 滚动到指定位置
    /// </summary>
    /// <param name="index"></param>
    public void moveToValue(int index)
    {
        // Stopping by name works because the coroutine is also started by name, so only one scroll
        // animation runs at a time.
        StopCoroutine("movetovalue");
        StartCoroutine("movetovalue", index);
    }

    IEnumerator movetovalue(int index)
    {
        float cur = scroll.Value;
        float tar = 1;
        if (optionList.Count > 3)
        {
            // Index i maps to i/(count-1); with 6 items, index 2 gives 0.4. The scroll reaches the
            // target in 11 steps over 11 frames, and the last step lands exactly on it. With three
            // or fewer items it does not move.
            tar = 1f / ((float)optionList.Count - 1) * (float)index;
            float offset = tar - cur;
            int length = 11;
            for (int i = 0; i < length; i++)
            {
                scroll.Value = cur + offset * (float)i / ((float)length - 1);
                yield return 1;

            }
        }
    }
    #endregion
    #region 公共方法
    void FreshData()
    {
        if (optionList.Count > 0)
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                Destroy(optionList[i].gameObject);
            }
            optionList.Clear();
        }
        if (GlobalData.isTVMode)
        {
            // Clears the TV navigation links so that CreateOption can rebuild them from scratch.
            TVCtrl_UI.instance.scenesArr[11].btnArr.Clear();
        }
        CreateOption();
    }

    public void OpenPanel()
    {
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SwitchScene(11);
        }
        // The panel opens and closes by moving on or off screen rather than being deactivated, so
        // the handlers subscribed in OnEnable stay attached.
        transform.localPosition = Vector3.back * 1f;
        FreshData();
        isOpen = true;
    }

    public void ClosePanel()
    {
        transform.localPosition = Vector3.right * 30f;
        isOpen = false;
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SwitchScene(0);
        }
    }


    /// <summary>
    /// 创建被选的条目
    /// </summary>
    void CreateOption()
    {
        paramNum = PVPSystem.PVPParamList.Count;
        // With no modes, only the hint shows, and in TV mode the focus goes to the back button.
        noParamHint.SetActive(paramNum == 0);
        if (paramNum == 0)
        {
            if (GlobalData.isTVMode)
            {
                StartCoroutine("SetCurBtn");
            }
            return;
        }

        for (int i = 0; i < paramNum; i++)
        {
            optionItemTmp = optionItemPre.Spawn();
            optionItemTmp.transform.SetParent(content);

            optionItemTmp.SetData(PVPSystem.PVPParamList[i]);
            optionList.Add(optionItemTmp);
        }
        scroll.Value = 0;
        if (paramNum <= 3)
        {
            // Up to three items fit without scrolling, and each extra item adds 2.85; five items
            // give 2 × 2.85 + 1.01 = 6.71.
            scroll.ContentLength = 1.01f;
        }
        else
        {
            scroll.ContentLength = (paramNum-3) * offsetPos.x + 1.01f;
        }

        if (GlobalData.isTVMode)
        {
            //链接 返回按钮
            BtnLink tmpBtnLink = new BtnLink();
            // The back button's link is added first, at index 0, so the option links start at
            // index 1, which SetCurBtn relies on.
            tmpBtnLink.keyBtn = backBtn;
            TVCtrl_UI.instance.scenesArr[11].btnArr.Add(tmpBtnLink);
        }

        // Sorting comes before positioning and linking, so both the layout and the navigation
        // follow the comparer's order.
        optionList.Sort(OptionItemComparer);

        for (int i = 0; i < optionList.Count; i++)
        {
            optionList[i].transform.localScale = createScale;
            optionList[i].transform.localPosition = createPos + i * createOffset;
            if (GlobalData.isTVMode)
            {
                //链接 每个模式
                BtnLink tmpBtnLink = new BtnLink();
                tmpBtnLink.keyBtn = optionList[i].enterBtn;
                tmpBtnLink.upBtn = backBtn;
                if (i != 0)
                {
                    //链接 模式左边
                    tmpBtnLink.leftBtn = optionList[i - 1].enterBtn;
                    //链接 模式左边的右边
                    TVCtrl_UI.instance.scenesArr[11].btnArr[TVCtrl_UI.instance.scenesArr[11].btnArr.Count-1].rightBtn = tmpBtnLink.keyBtn;
                }
                else
                {
                    //链接 第一个模式左边 返回按钮
                    tmpBtnLink.leftBtn = backBtn;
                    //链接 返回按钮右边 第一个模式
                    TVCtrl_UI.instance.scenesArr[11].btnArr[0].rightBtn = tmpBtnLink.keyBtn;
                    //链接 返回按钮下面 第一个模式
                    TVCtrl_UI.instance.scenesArr[11].btnArr[0].downBtn = tmpBtnLink.keyBtn;
                }
                TVCtrl_UI.instance.scenesArr[11].btnArr.Add(tmpBtnLink);
            }
        }

        if(GlobalData.isTVMode)
        {
            StartCoroutine("SetCurBtn");
        }

        StartCoroutine("ShowOption");
    }

    IEnumerator SetCurBtn()
    {
        yield return 1;
        if (optionList.Count > 0)
        {
            // Focuses btnArr[1], the first sorted option.
            TVCtrl_UI.instance.SetCurBtn(TVCtrl_UI.instance.scenesArr[11].btnArr[1].keyBtn);
        }
        else
        {
            TVCtrl_UI.instance.SetCurBtn(backBtn);
        }
    }

    /// <summary>
    /// 设置次序出现
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowOption()
    {
        // Input is blocked during the staggered entrance and unblocked at the end.
        UISceneManager.refuseInput = true;
        // The first slot depends on the count: one item is centred at 0, two sit at -1.43 and
        // +1.42, and three or more start at -2.85.
        if (optionList.Count <= 1)
        {
            initPos = Vector3.zero;
        }
        else if (optionList.Count <= 2)
        {
            initPos = Vector3.left * 1.43f;
        }
        else
        {
            initPos = Vector3.left * 2.85f;
        }
        float waitTime = 0.15f;
        for (int i = 0; i < optionList.Count; i++)
        {
            Util_zh.SetLocalZ(optionList[i].transform, 0f);
            Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutBack, 0.35f, initPos + offsetPos * i, optionList[i].gameObject, true, 0f, null);
            Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.Linear, 0.35f, Vector3.one, optionList[i].gameObject, false, 0f, null);
            // The first four items each wait 0.15 seconds, and later ones wait only a frame, so a
            // long list finishes quickly.
            if (i < 4)
            {
                yield return new WaitForSeconds(waitTime);
            }
            else
            {
                yield return 1;
            }
        }
        yield return new WaitForSeconds(0.1f);
        UISceneManager.refuseInput = false;
    }

    /// <summary>
    /// 提交入场请求
    /// </summary>
    /// <param name="item"></param>
    public void EnterGame(PVPParam item)
    {
        pvpParam = item;
        // The request string is "1:type:fee", so type 2 with fee 50 sends "1:2:50"; pvpParam is
        // kept for the callback.
        SvrEventReceiver.ReqEvent("1:" + item.nEntryType+":"+item.nEntryFee, EnterGameCallBack, string.Empty);
    }

    /// <summary>
    /// 申请入场后的回调
    /// </summary>
    /// <param name="flag"></param>
    void EnterGameCallBack(int flag, string param)
    {
        // Flag 1 continues into the scene and flag 0 shows an error hint; any other value does
        // nothing.
        if (flag == 1)
        {
            RoomControl.instance.gameNameText.text = pvpParam.sGameName;
            MonoSingleton<KBEMgr>.Instance.reqEnterScene(1, pvpParam.nGameID);
            StartCoroutine(waitForEnter(pvpParam.nGameID));
        }
        else if (flag  == 0)
        {
            UIHintManager.instance.CreateHint("进入房间数据有误！");
        }
    }

    IEnumerator waitForEnter(int gameID)
    {
        NetworkConnection.HasNetHint(true);
        // Polls every frame until PVPEnterLadder sets getCallBack; there is no timeout.
        while (!getCallBack)
        {
            yield return 1;
        }
        NetworkConnection.HasNetHint(false);
        if (errorNum == 0)
        {
            ClosePanel();
            yield return 1;
            UISceneManager.Instance.SwitchScene(EScene.pvpRoom);
            UpBarManager.instance.ShowSceneName("竞技场");
            RoomPlayerManager.instance.ReqEnterRoom(PVPMODE.ladder, false, gameID);
        }
        else
        {
            UIHintManager.instance.CreateHint("此模式尚未开启！");
        }
        // Resets both values so that the next entry attempt waits for a fresh reply.
        errorNum = 0;
        getCallBack = false;
    }

    private void PVPEnterLadder(int error)
    {
        errorNum = error;
        getCallBack = true;
    }
    #endregion
}
