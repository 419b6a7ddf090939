/*
 * Runs a popup with three tabbed pages: friends, friend requests and add friend. Awake parks the
 * panel at x 12, clears the background mask and shrinks the frame to 0.2. OpenPanel moves the
 * panel in and tweens the mask and frame into view. ClosePanel reverses those tweens, and
 * HidePanel runs when the shrink finishes to park the panel again. Every tab change goes through
 * CurPanelIndex, which swaps page depth and button sprites and, in TV mode, relinks scene 14's
 * navigation and re-sorts the matching manager's list.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/**
 * <param name="">FriendPanel对象绑定的脚本</param>
 * <param name="">控制“好友、请求好友、添加好友”三个页面的切换</param>
 **/
public class FriendPanelControl : MonoBehaviour
{
    public GameObject friendFrame;
    public tk2dSprite BGMask;
    public tk2dUIItem closeBtn;
    public tk2dUIItem panelCloseBtn;
    public tk2dUIItem[] panelSwitchBtns;
    public Transform[] panels;

    private int curPanelIndex;
    public int CurPanelIndex
    {
        get
        { return curPanelIndex; }
        set
        {
            // Setting the same index does nothing. Because curPanelIndex starts at 0, SetPanel(0)
            // on first use swaps no sprites and sorts no list.
            if (curPanelIndex != value)
            {
                // The old page goes to z 1 and the new one to z 0, so only the chosen page sits at
                // z 0.
                panels[curPanelIndex].localPosition = new Vector3( panels[curPanelIndex].localPosition.x, panels[curPanelIndex].localPosition.y, 1);                
                // This must run before curPanelIndex is overwritten, because SwitchBtn needs the
                // old index to reset that tab's sprites.
                SwitchBtn(curPanelIndex, value);
                curPanelIndex = value;                
                panels[curPanelIndex].localPosition = new Vector3(panels[curPanelIndex].localPosition.x, panels[curPanelIndex].localPosition.y, 0);
                if(GlobalData.isTVMode)
                {
                    // Each branch clears downBtn on two of entries 0–2 of scene 14's btnArr. Only
                    // index 2 sets a new target, the keyBtn of btnArr[8].
                    if(curPanelIndex==0)
                    {
                        TVCtrl_UI.instance.scenesArr[14].btnArr[1].downBtn = null;
                        TVCtrl_UI.instance.scenesArr[14].btnArr[2].downBtn = null;
                        FriendManager.instance.SortList();
                    }
                    else if(curPanelIndex == 1)
                    {
                        TVCtrl_UI.instance.scenesArr[14].btnArr[0].downBtn = null;
                        TVCtrl_UI.instance.scenesArr[14].btnArr[2].downBtn = null;                        
                        FriendApplyManager.instance.SortList();
                    }
                    else if(curPanelIndex == 2)
                    {
                        TVCtrl_UI.instance.scenesArr[14].btnArr[0].downBtn = null;
                        TVCtrl_UI.instance.scenesArr[14].btnArr[1].downBtn = null;
                        TVCtrl_UI.instance.scenesArr[14].btnArr[2].downBtn = TVCtrl_UI.instance.scenesArr[14].btnArr[8].keyBtn;                        
                        FriendAddManager.instance.SortFriendSearchList();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Awake assigns this, so it is null until the panel object wakes, and a later instance
    /// overwrites it.
    /// </summary>
    public static FriendPanelControl instance;
    public bool isOpen;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        ScreenAdaptation();
        // This is the same parked position that HidePanel restores after closing.
        transform.localPosition = new Vector3(12, 0, 1);
        BGMask.color = new Color(1, 1, 1, 0);
        // The frame starts at 0.2 scale, the size that OpenPanel grows from and ClosePanel shrinks
        // back to.
        friendFrame.transform.localScale = new Vector3(0.2f, 0.2f, 1);
    }

    /// <summary>
    /// 面板尺寸位置适配
    /// </summary>
    void ScreenAdaptation()
    {
        float screenRate = UISceneManager.screenOffsetScale;
        // A positive or zero rate leaves the scale alone. A negative rate shrinks the panel by 0.1
        // per unit and grows the BGMask child by the same amount; for example, -2 takes 0.2 off
        // the panel's x and y scale and adds 0.2 to the mask's.
        if (screenRate > 0)
        {
        }
        else if (screenRate < 0)
        {
            screenRate = -screenRate;            
            transform.localScale -= new Vector3(0.1f * screenRate, 0.1f * screenRate, 0.0f);
            transform.FindChild("BGMask").localScale += new Vector3(0.1f * screenRate, 0.1f * screenRate, 0f);
        }
    }

    void OnEnable()
    {
        // These subscriptions are removed in OnDisable, so handlers do not pile up across enable
        // cycles.
        closeBtn.OnClick += ClosePanel;
        panelCloseBtn.OnClick += ClosePanel;
        for (int i = 0; i < panelSwitchBtns.Length; i++)
        {
            panelSwitchBtns[i].OnDownUIItem += PanelSwitchBtnClick;
        }
    }

    void OnDisable()
    {
        closeBtn.OnClick -= ClosePanel;
        panelCloseBtn.OnClick -= ClosePanel;
        for (int i = 0; i < panelSwitchBtns.Length; i++)
        {
            panelSwitchBtns[i].OnDownUIItem -= PanelSwitchBtnClick;
        }
    }

    public void CreateBtnLinkForTV()
    {
        // The four empty lists are created only once; later calls keep the existing lists.
        if(TVCtrl_UI.instance.scenesArr[14].btnArrs == null)
        {
            TVCtrl_UI.instance.scenesArr[14].btnArrs = new List<BtnLink>[4];
            for(int i = 0; i < TVCtrl_UI.instance.scenesArr[14].btnArrs.Length; i++)
            {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[i] = new List<BtnLink>();
            }
        }
    }

    void PanelSwitchBtnClick(tk2dUIItem btn)
    {
        // The pressed button's array position becomes the tab index, so panelSwitchBtns and panels
        // must share order and length.
        for (int i = 0; i < panelSwitchBtns.Length; i++)
        {
            if (btn == panelSwitchBtns[i])
            {
                CurPanelIndex = i;
            }
        }
    }

    void SwitchBtn(int oldValue, int newValue)
    {
        // The old tab gets the "_0" sprites with its label at y 0.166, and the new tab gets "_1"
        // at y 0.226. For example, switching from 0 to 2 sets friendPanelBtn_0_0 and
        // friendPanelBtn_2_1.
        panelSwitchBtns[oldValue].transform.FindChild("BG").GetComponent<tk2dSprite>().SetSprite("MenuBtn_0");
        panelSwitchBtns[oldValue].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("friendPanelBtn_" + oldValue + "_0");
        Util_zh.SetLocalY(panelSwitchBtns[oldValue].transform.FindChild("Sprite"), 0.166f);

        panelSwitchBtns[newValue].transform.FindChild("BG").GetComponent<tk2dSprite>().SetSprite("MenuBtn_1");
        panelSwitchBtns[newValue].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("friendPanelBtn_" + newValue + "_1");
        Util_zh.SetLocalY(panelSwitchBtns[newValue].transform.FindChild("Sprite"), 0.226f);
    }

    public void OpenPanel()
    {
        isOpen = true;
        transform.localPosition = Vector3.back * 0.55f;
        Util_zh.AlphaTo(BGMask.gameObject, 0.0f, 0.7f, 0.1f);
        // The frame grows from 0.2 to full scale over 0.35 s while the mask fades to 0.7 alpha
        // over 0.1 s.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.35f, Vector3.one, friendFrame);
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SwitchScene(14);
        }
    }

    public void ClosePanel()
    {
        isOpen = false;
        Util_zh.AlphaTo(BGMask.gameObject, 0.7f, 0, 0.3f);
        // HidePanel is passed as the completion callback, so the panel is parked only after the
        // 0.2 s shrink ends.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.2f, new Vector3(0.2f, 0.2f, 1), friendFrame, true, 0, HidePanel);        
        FriendAddManager.instance.ClearInputBtnClick();
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.BackToPreScene();
            // After returning to the previous TV scene, focus jumps to the match button if the
            // room is in readyMatch.
            if (RoomControl.instance.RoomState == ROOMSTATE.readyMatch)
            {
                TVCtrl_UI.instance.SetCurBtn(RoomControl.instance.matchPlayerBtn);
            }
        }
    }

    void HidePanel()
    {
        transform.localPosition = new Vector3(12, 0, 1);
        // This resets the "Panel" child to y -0.35 so the next open starts from the same layout.
        Util_zh.SetLocalY(transform.FindChild("Panel"), -0.35f);
        if(FriendInviteManager.instance.IsInviting)
        {
            FriendInviteManager.instance.ClosePanel();
        }
    }

    /// <summary>
    /// The isOpen parameter hides the field of the same name; the field changes only inside
    /// OpenPanel.
    /// </summary>
    public void SetPanel(int panelIndex, bool isOpen = false)
    {
        CurPanelIndex = panelIndex;
        if(isOpen)
        {
            OpenPanel();
        }
    }
}
