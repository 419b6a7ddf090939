/*
 * Shows pending friend requests as a scrolling list of bars, one per entry in
 * FriendSystem.friendApplyList, built once in Start. SortList lays the bars out, sizes the scroll
 * area and updates both new-request badges, and it runs after every change to the list. In TV mode
 * each bar owns three consecutive button links (info, delete, check) in the request scene's second
 * button list, and these must be created or removed before SortList relinks them.
 * ResponseAddFriendReq removes the answered request from the bars and from the shared list, then
 * sends reject or accept to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DeJson;

public class FriendApplyManager : MonoBehaviour
{
    /// <summary>
    /// Same list object as FriendSystem.friendApplyList, so removals here also change that list.
    /// </summary>
    private List<FriendAddData> friendApplyList;//好友申请列表

    public FriendApplyBar BarPre;
    public Transform Content;
    public Transform NoApplyHintText;
    public UIScrollableArea_zh scroll;
    private int applyNum = 0;
    private List<FriendApplyBar> friendApplyBarList = new List<FriendApplyBar>();
    /// <summary>
    /// Vertical gap between bars in local units, also used to work out the scroll content length.
    /// </summary>
    private float BarOffsetY = 0.96f;
    /// <summary>
    /// Write-only count: a negative value becomes 0, and the result is pushed to both the panel
    /// badge and the main-menu badge.
    /// </summary>
    private int ApplyNum
    {
        set
        {
            if (value < 0)
                value = 0;

            applyNum = value;

            newApplyHint.GetComponent<NewMsgHintDot>().ValueOfMsg = applyNum;


            //快按钮上
            
            newApplyHint_MainMenu.GetComponent<NewMsgHintDot>().ValueOfMsg = applyNum;
        }
    }

    public Transform newApplyHint;
    public Transform newApplyHint_MainMenu; 
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static FriendApplyManager instance;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The handler is attached only while this component is enabled, so requests that arrive while
    /// it is disabled are not forwarded.
    /// </summary>
    void OnEnable()
    {
        FriendSystem.ApplyFriendReq += ApplyFriendReq;
    }

    void OnDisable()
    {
        FriendSystem.ApplyFriendReq -= ApplyFriendReq;
    }


    /// <summary>
    /// Restarts the scroll animation by name, so a new call replaces one that is still running.
    /// </summary>
    public void moveToValue(int index)
    {
        StopCoroutine("movetovalue");
        StartCoroutine("movetovalue", index);
    }
    /// <summary>
    /// Eases the scroll value toward the given bar index over nine frames, and nothing moves with
    /// four bars or fewer. With six bars and index 2 the target is 1/5*2 = 0.4, and step i sets cur
    /// + (0.4 - cur)*i/8, reaching 0.4 on the last step.
    /// </summary>
    IEnumerator movetovalue(int index)
    {
        float cur = scroll.Value;
        float tar = 1;
        if (friendApplyBarList.Count > 4)
        {
            tar = 1.0f / (friendApplyBarList.Count - 1) * index;
            float offset = tar - cur;
            int length = 9;
            for (int i = 0; i < length; i++)
            {
                scroll.Value = cur + offset * i / (length - 1);
                // Waits one frame between steps.
                yield return 1;
            }
        }
    }
    void Start()
    {
        InitFriendApplyList();
    }

    public List<FriendApplyBar> GetFriendApplyList()
    {
        return friendApplyBarList;
    }
    /// <summary>
    /// Spawns one bar per stored request and copies its name, id, level and head image. In TV mode
    /// the links are created before SortList because HandleBtnLinkForTV indexes them by bar.
    /// </summary>
    private void InitFriendApplyList()
    {
        friendApplyList = FriendSystem.friendApplyList;
        FriendApplyBar friendApplyBar = null;
        for (int i = 0; i < friendApplyList.Count; i++)
        {
            // The spawn position does not last: after reparenting, SortList sets the local
            // position and scale.
            friendApplyBar = BarPre.Spawn(transform.position + Vector3.forward);
            friendApplyBar.transform.SetParent(Content);
            friendApplyBar.applyerName = friendApplyList[i].name;
            friendApplyBar.dbID = friendApplyList[i].dbID;
            friendApplyBar.level = friendApplyList[i].level;
            friendApplyBar.headImg = friendApplyList[i].headImg;//图片

            friendApplyBarList.Add(friendApplyBar);
        }

        if (GlobalData.isTVMode)
        {
            CreateBtnLinkForTV();
        }

        SortList();
    }

    /// <summary>
    /// Appends three empty links per request to the scene's second button list; HandleBtnLinkForTV
    /// fills in their keyBtn and neighbours.
    /// </summary>
    private void CreateBtnLinkForTV()
    {
        FriendPanelControl.instance.CreateBtnLinkForTV();
        //好友申请列表按钮
        for (int i = 0; i < friendApplyList.Count * 3; i++)
        {
            BtnLink btnLink = new BtnLink();

            TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[1].Add(btnLink);
        }

    }

    /// <summary>
    /// Stacks the bars downward from y = 1.6: index 0 sits at 1.6, 1 at 0.64 and 2 at -0.32. The
    /// no-request hint shows only when the list is empty.
    /// </summary>
    public void SortList()
    {
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < friendApplyBarList.Count; i++)
        {
            pos.y = 1.6f - i * BarOffsetY;
            friendApplyBarList[i].transform.localPosition = pos;
            friendApplyBarList[i].transform.localScale = Vector3.one;
        }
        NoApplyHintText.renderer.enabled = friendApplyBarList.Count == 0;

        // Beyond four bars the content grows by one gap per extra bar, so six bars give (6-4)*0.96
        // + 0.72 = 2.64; otherwise it stays at 1.01.
        if (friendApplyBarList.Count > 4)
        {
            scroll.ContentLength = (friendApplyBarList.Count - 4) * BarOffsetY + 0.72f;
        }
        else
        {
            scroll.ContentLength = 1.01f;
        }
        ApplyNum = friendApplyBarList.Count;

        if (GlobalData.isTVMode)
        {
            HandleBtnLinkForTV();
        }
    }

    /// <summary>
    /// 批量设置按钮
    /// </summary>
    private void HandleBtnLinkForTV()
    {
        // Slot 3k holds bar k's info button, 3k+1 its delete button and 3k+2 its check button, so
        // i / 3 picks the bar and i % 3 the column. This requires btnArrs[1] to hold at least
        // listCount*3 links.
        int listCount = friendApplyBarList.Count;
        int offsetNum = 3;
        int line = 1;
        //批量设置按钮，为了更新按钮
        for (int i = 0; i < listCount * offsetNum; i++)
        {
            if (i % offsetNum == 0)
            {
                TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].keyBtn = friendApplyBarList[i / offsetNum].infoBtn;
            }
            else if (i % offsetNum == 1)
            {
                TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].keyBtn = friendApplyBarList[i / offsetNum].deleteBtn;
            }
            else if (i % offsetNum == 2)
            {
                TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].keyBtn = friendApplyBarList[i / offsetNum].checkBtn;
            }
        }
        int index = 0;
        //设置按钮上下左右
        for (int i = 0; i < listCount * offsetNum; i++)
        {
            // Up and down go to the same column of the previous or next bar (i ± 3) when
            // Util_zh.CheckValue passes for that index with bounds 0 and listCount*3. With two
            // bars, slot 4 (bar 1's delete) goes up to slot 1 and gets no down link, since 7 is
            // past the end.
            index = i % offsetNum;
            if (index == 0)
            {
                //上键
                if (Util_zh.CheckValue(i - offsetNum, 0, listCount * offsetNum))
                {
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].upBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i - offsetNum].keyBtn;
                }
                else
                {
                    // With no bar above, the info button goes up to the scene's 下 button, and that
                    // button's down is pointed back at it so the two connect both ways.
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].upBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArr[(int)LineDownOrientationTV.下].keyBtn;

                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArr[(int)LineDownOrientationTV.下].downBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].keyBtn;
                }
                //下键
                if (Util_zh.CheckValue(i + offsetNum, 0, listCount * offsetNum))
                {
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].downBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i + offsetNum].keyBtn;
                }
            }
            else
            {
                //上键
                if (Util_zh.CheckValue(i - offsetNum, 0, listCount * offsetNum))
                {
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].upBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i - offsetNum].keyBtn;
                }
                else
                {
                    // With no bar above, delete and check buttons also go up to the 下 button, but
                    // without a link back.
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].upBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArr[(int)LineDownOrientationTV.下].keyBtn;
                }
                //下键
                if (Util_zh.CheckValue(i + offsetNum, 0, listCount * offsetNum))
                {
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].downBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i + offsetNum].keyBtn;
                }
                //左键
                TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].leftBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i - 1].keyBtn;
                //右键
                TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i - 1].rightBtn = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].keyBtn;
                //左键2
                if (index == 2)
                {
                    // Each delete and check button links left to the slot before it and sets that
                    // slot's right to itself. The check button also gets a second left link that
                    // skips the delete button and reaches the info button at i - 2.
                    TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i].leftBtn2 = TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[line][i - 2].keyBtn;
                }
            }
        }
    }

    //收到好友申请
    public void ApplyFriendReq(FriendAddData applyData)
    {
        // A new request only raises a hint with the sender's name and id; no bar is added to this
        // list.
        ReqHintManager.instance.AddFriendReq(applyData.name, applyData.dbID);
    }


    //回应添加好友请求的情况0：忽略 1：添加 2：拒绝
    public void ResponseAddFriendReq(long dbID, int status)
    {
        // Accepting someone already among friends shows a warning, reading the name from
        // friendInfoList at the same index the id has in friendDBIDList. The request is still
        // removed and accepted below.
        if (status == 1 && FriendSystem.friendDBIDList.Contains(dbID))
        {
            ReaddFriendWarningMsg(FriendSystem.friendInfoList[FriendSystem.friendDBIDList.IndexOf(dbID)].name);
        }

        for (int i = 0; i < friendApplyBarList.Count; i++)
        {
            if (friendApplyBarList[i].dbID == dbID)
            {
                // Destroying the bar, removing three TV links and relaying out happen together, so
                // the link count stays at three per remaining bar.
                FriendApplyBar tempBar = friendApplyBarList[i];
                friendApplyBarList.RemoveAt(i);
                Destroy(tempBar.gameObject);

                if (GlobalData.isTVMode)
                {
                    DeleteBtnLinkForTV();
                }
                SortList();
            }
        }
        //直接删除了多余的好友申请，因为拒绝与忽略都会有同一个请求
        for (int i = 0; i < friendApplyList.Count; i++)
        {
            // Also removes the entry from the shared request list, so FriendSystem no longer holds
            // it.
            if (friendApplyList[i].dbID == dbID)
            {
                friendApplyList.RemoveAt(i);
            }
        }


        //忽略
        if (status == 0)
        {
            // Status 0 sends a reject request and status 1 an accept; other values only remove the
            // request locally.
            MonoSingleton<KBEMgr>.Instance.reqFriendReject(dbID);
        }
        else if (status == 1)
        {
            MonoSingleton<KBEMgr>.Instance.reqFriendAccept(dbID);
        }
    }

    /// <summary>
    /// 删除btnLink,为tv模式服务
    /// </summary>
    private void DeleteBtnLinkForTV()
    {
        //先删除btnlink,再设置按钮
        TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[1].RemoveRange(TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArrs[1].Count - 3, 3);

        // Drops the last three links, since HandleBtnLinkForTV then reassigns every slot from the
        // remaining bars. If the request scene is showing, focus moves to btnArr[1]'s key button
        // so it does not stay on a removed link.
        if (TVCtrl_UI.instance.curSceneIndex == (int)SceneNumTV.好友请求)
        {
            TVCtrl_UI.instance.SetCurBtn(TVCtrl_UI.instance.scenesArr[(int)SceneNumTV.好友请求].btnArr[1].keyBtn);
        }
    }

    private void ReaddFriendWarningMsg(string name)
    {
        MsgHintManager.instance.CreateMsg("您与 " + name + " 已是好友，无需重新添加", name);
    }
}
