/*
 * Builds the friend list panel from FriendSystem.friendInfoList, spawning one FriendBar per
 * friend. The bars are kept sorted by myComparer_Friend, laid out in a scroll area and counted in
 * an online/total label. FriendSystem's add, delete and status events each change the bar list and
 * end in SortList. SortList also writes every FriendData's friendBarIndex back and keeps
 * FriendInviteManager's invite bars in step with friend states. In TV mode each bar owns four
 * navigation links in group 0 of TVCtrl_UI scene 14, rebound on every sort. Server requests are
 * forwarded one-to-one to KBEMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendManager : MonoBehaviour {

    public delegate void SelectFriendEvent(long friendDBID, string receiverName);
    public static event SelectFriendEvent SelectFriend;

    private myComparer_Friend friendBarComparer;
    private List<FriendBar> friendBarList = new List<FriendBar>();
    public List<FriendBar> GetFriendBarList(){
		return friendBarList;	
	}
    public FriendBar friendBarPre;
    public Transform Content;
    private float friendBarInitY = 1.08f;
    private float friendBarOffsetY = 0.96f;
    private List<FriendData> friendInfoList;
    private int _friendTotalNum;
    /// <summary>
    /// Negative values clamp to 0. The setter also shows the no-friend hint at 0 and rewrites the
    /// label as online/total, so 3 of 5 online reads "3/5".
    /// </summary>
    private int friendTotalNum {
        get {
            return _friendTotalNum;
        }
        set {
            if (value < 0) {
                value = 0;
            }
            _friendTotalNum = value;
            NoFriendHintText.renderer.enabled = _friendTotalNum == 0;
            friendOnlineStateText.text = friendOnlineNum + "/" + _friendTotalNum;
        }
    }
    private int _friendOnlineNum;
    /// <summary>
    /// Clamps like friendTotalNum and rewrites the same label using the current total.
    /// </summary>
    private int friendOnlineNum {
        get {
            return _friendOnlineNum;
        }
        set {
            if (value < 0) {
                value = 0;
            }
            _friendOnlineNum = value;
            friendOnlineStateText.text = _friendOnlineNum + "/" + friendTotalNum;
        }
    }
    public EasyFontTextMesh friendOnlineStateText;
    public Transform NoFriendHintText;

    public tk2dUIItem inviteBtn;

    /// <summary>
    /// Raises SelectFriend with the friend's dbID and name; with no subscribers it does nothing.
    /// </summary>
    public static void TriggerSelectFriend(long friendDBID, string receiverName) {
        if (SelectFriend != null) {
            SelectFriend(friendDBID, receiverName);
        }
    }

    public UIScrollableArea_zh scroll;
    private int enableInviteNum;
    /// <summary>
    /// Set in Awake; FriendInviteManager reaches this list through it.
    /// </summary>
    public static FriendManager instance;
    private void Awake() {
        instance = this;
    }
    /// <summary>
    /// Subscriptions exist only while enabled, so FriendSystem events that arrive while the panel
    /// is disabled do not update the bars.
    /// </summary>
    private void OnEnable() {
        FriendSystem.AddFriend += onAddFriend;
        FriendSystem.DeleteFriend += onDeleteFriend;
        FriendSystem.FriendStatus += onFriendStatus;

        inviteBtn.OnClick += InviteSelectBtnClick;
    }
    
    private void OnDisable() {
        FriendSystem.AddFriend -= onAddFriend;
        FriendSystem.DeleteFriend -= onDeleteFriend;
        FriendSystem.FriendStatus -= onFriendStatus;

        inviteBtn.OnClick -= InviteSelectBtnClick;
    }

	/// <summary>
	/// Same restart pattern as the invite panel: the running animation is stopped by name first.
	/// </summary>
	public void moveToValue(int index) {
		StopCoroutine ("movetovalue");
		StartCoroutine ("movetovalue", index);
	}

	/// <summary>
	/// Animates scroll.Value toward index/(Count-1) over nine frames. Only lists of more than three
	/// bars scroll; for example, 5 bars and index 2 aim at 0.5.
	/// </summary>
	IEnumerator movetovalue(int index) {
		float cur = scroll.Value;
		float tar = 1f;
		if (friendBarList.Count>3) {
			tar = 1f/(friendBarList.Count-1)*index;
			float offset = tar - cur;
			int length = 9;
			for(int i=0; i<length; i++){
				scroll.Value = cur + (offset * i / (length - 1));
				yield return 1;
			}
		}		
	}

    // Use this for initialization
    void Start () {
        // The comparer must exist before InitFriendList runs, because its SortList call uses it.
        friendBarComparer = new myComparer_Friend();
        InitFriendList();
	}

    /// <summary>
    /// friendBarIndex maps each FriendData to its bar's position in the sorted list; SortList
    /// finds each bar's FriendData by its dbID, so removals from the list keep both in step.
    /// </summary>
    private void InitFriendList() {
        friendInfoList = FriendSystem.friendInfoList;
        // Setting the total first updates the label and also bounds the loop.
        friendTotalNum = friendInfoList.Count;
        FriendBar tmp = null;
        for(int a=0; a<friendTotalNum; a++){
            friendInfoList[a].friendBarIndex = a;
            // Spawned one unit forward of this object, then parented under Content; SortList sets
            // the real position.
            tmp = friendBarPre.Spawn(transform.position + Vector3.forward);
            tmp.transform.SetParent(Content);
            tmp.friendName = friendInfoList[a].name;
            tmp.dbID = friendInfoList[a].dbID;
            tmp.headImg = friendInfoList[a].headImg;
            tmp.offlineTime = friendInfoList[a].offlineTime;
            tmp.SetState(friendInfoList[a].state);
            tmp.friendListIndex = a;
            tmp.level = friendInfoList[a].level;
            // DateTime.Today is midnight of the current day, so the gift flag is set only when
            // giftTime equals exactly that value.
            if (friendInfoList[a].giftTime == System.DateTime.Today) {
                tmp.HasGiveGift = true;
            } else {
                tmp.HasGiveGift = false;
            }
            friendBarList.Add(tmp);
        }

        // Links are created before SortList, because HandleBtnLinkForTV writes four links per bar
        // by index.
        if (GlobalData.isTVMode) {
            CreateBtnLinkForTV();
        }

        SortList();
    }

    /// <summary>
    /// Lets FriendPanelControl build its own links, then adds four empty links per friend to group
    /// 0; for example, 3 friends give 12 links.
    /// </summary>
    private void CreateBtnLinkForTV() {
        FriendPanelControl.instance.CreateBtnLinkForTV();
        for (int a = 0; a < friendTotalNum * 4; a++) {
            BtnLink btnLink = new BtnLink();
            TVCtrl_UI.instance.scenesArr[14].btnArrs[0].Add(btnLink);
        }
    }

    /// <summary>
    /// friendBarIndex starts at the last position of friendInfoList, and friendListIndex at the
    /// bar's append position; SortList then overwrites friendBarIndex with the sorted position.
    /// </summary>
    private void InsertFriendToList(FriendData friendData){
        friendData.friendBarIndex = friendInfoList.Count - 1;
        FriendBar tmp = null;
        tmp = friendBarPre.Spawn(transform.position + Vector3.forward);
        tmp.transform.SetParent(Content);
        tmp.friendName = friendData.name;
        tmp.dbID = friendData.dbID;
        tmp.headImg = friendData.headImg;
        tmp.friendListIndex = friendBarList.Count;
        tmp.level = friendData.level;
        tmp.offlineTime = friendData.offlineTime;
        tmp.SetState(friendData.state);
        if (friendData.giftTime == System.DateTime.Today) {
            tmp.HasGiveGift = true;
        } else {
            tmp.HasGiveGift = false;
        }
        friendBarList.Add(tmp);
        // Raising the total refreshes the label before SortList recounts who is online.
        friendTotalNum++;

        if (GlobalData.isTVMode) {
            InsetBtnLinkForTV();
        }

        SortList();
    }

    /// <summary>
    /// Adds the four links for one new bar.
    /// </summary>
    private void InsetBtnLinkForTV() {
        for (int a = 0; a < 4; a++) {
            BtnLink btnLink = new BtnLink();
            TVCtrl_UI.instance.scenesArr[14].btnArrs[0].Add(btnLink);
        }
    }

    /// <summary>
    /// Removes the bar with the given dbID and lowers the total. It then drops four TV links and
    /// re-sorts, which rebinds the remaining links.
    /// </summary>
    private void DeleteFriendFromList(long dbID) {
        for (int a = 0; a < friendBarList.Count; a++) {
            if (friendBarList[a].dbID == dbID) {
                friendTotalNum--;
                GameObject tmp = friendBarList[a].gameObject;
                friendBarList.Remove(friendBarList[a]);
                Destroy(tmp);
            }
        }

        if (GlobalData.isTVMode) {
            DeleteBtnLinkForTV();
        }

        SortList();
    }
    /// <summary>
    /// Removes the last four links, and SortList rebinds the rest by position. If scene 14 is
    /// current, focus goes to the key button of btnArr[0], since the focused button may belong to
    /// the destroyed bar.
    /// </summary>
    private void DeleteBtnLinkForTV() {
        TVCtrl_UI.instance.scenesArr[14].btnArrs[0].RemoveRange(TVCtrl_UI.instance.scenesArr[14].btnArrs[0].Count - 4, 4);

        if (TVCtrl_UI.instance.curSceneIndex == 14) {
            TVCtrl_UI.instance.SetCurBtn(TVCtrl_UI.instance.scenesArr[14].btnArr[0].keyBtn);
        }
    }

	/// <summary>
	/// Sorts the bars, places bar a at y = 1.08 - a*0.96, and counts bars not in state 2 as online.
	/// </summary>
	public void SortList() {
		friendBarList.Sort(friendBarComparer);
        Vector3 tmp = Vector3.zero;
        enableInviteNum = 0;
        int xx = 0;
        for(int a=0; a<friendBarList.Count; a++){
            tmp.y = friendBarInitY - a * friendBarOffsetY;
            if (friendBarList[a].getState() != 2) {
                xx++;
            }
            // While inviting, a state-0 friend without an invite bar gets one. A friend who
            // already has one is passed on, and AddOrDeleteInviteBar drops that bar once the
            // friend's state is no longer 0.
            if (FriendInviteManager.instance.IsInviting && friendBarList[a].getState() == 0) {
                if (!FriendInviteManager.instance.enableInviteDbidList.Contains(friendBarList[a].dbID)) {
                    FriendInviteManager.instance.AddOrDeleteInviteBar(friendBarList[a]);
                }
            } else if (FriendInviteManager.instance.enableInviteDbidList.Contains(friendBarList[a].dbID)) {
                FriendInviteManager.instance.AddOrDeleteInviteBar(friendBarList[a]);
            }
            friendBarList[a].transform.localPosition = tmp;
            friendBarList[a].transform.localScale = Vector3.one;

            
            // Finds this bar's FriendData through the index of its dbID in
            // FriendSystem.friendDBIDList, so that list and friendInfoList must stay in the same
            // order.
            friendInfoList[FriendSystem.friendDBIDList.IndexOf(friendBarList[a].dbID)].friendBarIndex = a;
        }
        friendOnlineNum = xx;
        // Content length grows by 0.96 per friend beyond three: 5 friends give 2*0.96 + 0.62 =
        // 2.54. Three or fewer get 1.01.
        if (friendTotalNum > 3) {
            scroll.ContentLength = (friendTotalNum - 3) * friendBarOffsetY + 0.62f;
        } else {
            scroll.ContentLength = 1.01f;
        }

        if (GlobalData.isTVMode) {
            HandleBtnLinkForTV();
        }
    }

    /// <summary>
    /// Link a belongs to bar a/4 and column a%4, the columns being frame, delete, chat and gift.
    /// For example, link 6 is the chat button of bar 1.
    /// </summary>
    private void HandleBtnLinkForTV() {
        int barListCount = friendBarList.Count;
        int tvGroupChildCount = 4;
        int tvGroudnIndex = 0;
        for (int a = 0; a < barListCount * 4; a++) {
            if (a % tvGroupChildCount == 0) {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn = friendBarList[a / tvGroupChildCount].frameBtn;
            } else if (a % tvGroupChildCount == 1) {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn = friendBarList[a / tvGroupChildCount].deleteBtn;
            } else if (a % tvGroupChildCount == 2) {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn = friendBarList[a / tvGroupChildCount].chatBtn;
            } else if (a % tvGroupChildCount == 3) {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn = friendBarList[a / tvGroupChildCount].giftBtn;
            }
        }

        // Up and down step four links, reaching the same column of the neighbouring bar. Above the
        // first bar, up leads to btnArr[0]; below the last bar, down leads to btnArr[4]. Only the
        // frame column sets the return links, so btnArr[0] and btnArr[4] lead back to the first
        // and last frame buttons.
        int index = 0;
        for (int a = 0; a < barListCount * 4; a++) {
            index = a % tvGroupChildCount;
            if (index == 0) {
                if (Util_zh.CheckValue(a - tvGroupChildCount, 0, barListCount * 4)) {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].upBtn 
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a - tvGroupChildCount].keyBtn;
                } else {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].upBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArr[0].keyBtn;
                    TVCtrl_UI.instance.scenesArr[14].btnArr[0].downBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn;
                }


                if (Util_zh.CheckValue(a + tvGroupChildCount, 0, barListCount * 4)) {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].downBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a + tvGroupChildCount].keyBtn;
                } else {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].downBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArr[4].keyBtn;
                    TVCtrl_UI.instance.scenesArr[14].btnArr[4].upBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn;
                }
            } else {
                if (Util_zh.CheckValue(a - tvGroupChildCount, 0, barListCount * 4)) {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].upBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a - tvGroupChildCount].keyBtn;
                } else {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].upBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArr[0].keyBtn;
                }
                if (Util_zh.CheckValue(a + tvGroupChildCount, 0, barListCount * 4)) {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].downBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a + tvGroupChildCount].keyBtn;
                } else {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].downBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArr[4].keyBtn;
                }
                // Columns 1 to 3 link left and right to the previous column of the same bar. The
                // second links skip one column: from delete to gift, and from chat or gift back
                // two columns.
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].leftBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a - 1].keyBtn;
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a - 1].rightBtn
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn;
                if (index == 1) {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].rightBtn2
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a + 2].keyBtn;
                }
                if (index == 2 || index == 3) {
                    TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].leftBtn2
                        = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a - 2].keyBtn;
                }
            }
        }
    }


    private void ReaddFriendWarningMsg(string name) {
        MsgHintManager.instance.CreateMsg("您与 " + name + " 已是好友，无需重新添加", name);
    }
    private void BeFriendMsg(string name) {
           MsgHintManager.instance.CreateMsg("您与 " + name + " 已成为好友", name);
    }
    private void DeleteFriendMsg(string name){
        MsgHintManager.instance.CreateMsg("您与 " + name + " 已解除好友关系", name);
    }
    /// <summary>
    /// status 0 picks the offline word and status 1 the online word; friendIDX indexes
    /// friendInfoList.
    /// </summary>
    private void FriendStateMsg(int friendIDX, int status){
        string[] statusTmp = new string[] { "下线", "上线" };
        MsgHintManager.instance.CreateMsg("您的好友" + friendInfoList[friendIDX].name + "已" + statusTmp[status], friendInfoList[friendIDX].name);
    }
    /// <summary>
    /// Reapplies each FriendData state to its bar through friendBarIndex, which the last SortList
    /// left matching the bar order, then re-sorts.
    /// </summary>
    public void FreshFriendListForEnterOrLeaveRoom(){
        for(int a=0; a<friendTotalNum; a++){
            friendBarList[friendInfoList[a].friendBarIndex].SetState(friendInfoList[a].state);
        }
        SortList();
    }

	/// <summary>
	/// IsInviting is set first, which raises InviteFriend and clears any earlier selection. It also
	/// makes later SortList calls add bars for friends who reach state 0. Only friends in state 0
	/// now seed the panel.
	/// </summary>
	public void InviteSelectBtnClick(){
        List<FriendBar> tmpList = new List<FriendBar>();
        FriendInviteManager.instance.IsInviting = true;
        for(int a=0; a<friendBarList.Count; a++){
            if(friendBarList[a].getState() == 0){
				tmpList.Add(friendBarList[a]);
            }
        }

        FriendInviteManager.instance.InitInviteBar(tmpList);
        FriendInviteManager.instance.OpenPanel();
    }

    /// <summary>
    /// Returns the placeholder text "无此好友" when the dbID is not in FriendSystem.friendDBIDList.
    /// </summary>
    public string GetNameByDBID(long dbid) {
        return FriendSystem.friendDBIDList.Contains(dbid) ? friendInfoList[FriendSystem.friendDBIDList.IndexOf(dbid)].name : "无此好友";
    }

    /// <summary>
    /// Follows the dbID to its index in friendDBIDList, then to that FriendData's friendBarIndex;
    /// returns null for an unknown dbID.
    /// </summary>
    public FriendBar GetFriendBarByDBID(long dbid) {
        return FriendSystem.friendDBIDList.Contains(dbid) ? friendBarList[friendInfoList[FriendSystem.friendDBIDList.IndexOf(dbid)].friendBarIndex] : null;
    }
    public void ReqDeleteFriend(long dbID) {
        KBEMgr.Instance.reqFriendDel(dbID);
    }
    public void ReqFriendBless(long dbID) {
        KBEMgr.Instance.reqFriendBless(dbID);
    }

    public void ReqInviteFriendToRoom(long friendDBID) {
        KBEMgr.Instance.reqAddFriendToTeam(friendDBID);
    }
    /// <summary>
    /// KBEMgr takes the status before the dbID.
    /// </summary>
    public void ReqAcceptFriendInvite(long dbid, int status) {
        KBEMgr.Instance.reqResFriendInvite(status, dbid);
    }

    public void ReqLeaveTeam(long dbid) {
        KBEMgr.Instance.reqLeaveTeam(dbid);
    }

    public void ReqMatchPlayer(long dbid, int status) {
        KBEMgr.Instance.reqMatch(dbid, status);
    }

    public void onAddFriend(FriendData friendData) {
        BeFriendMsg(friendData.name);
        InsertFriendToList(friendData);
    }

    public void onDeleteFriend(string playerName, long dbID) {
        DeleteFriendMsg(playerName);
        DeleteFriendFromList(dbID);
    }

    /// <summary>
    /// Status 1 gives the online message only when the bar was in state 2, the state SortList does
    /// not count as online. Status 0 always gives the offline message, and other values give none.
    /// The bar's offline time and state are updated in every case and the list is re-sorted.
    /// </summary>
    public void onFriendStatus(int friendIDX, int status, int offlineTime) {
        if (status == 1) {
            if (friendBarList[friendInfoList[friendIDX].friendBarIndex].getState() == 2) {
                FriendStateMsg(friendIDX, 1);
            }
        } else if (status == 0) {
            FriendStateMsg(friendIDX, 0);
        }
        friendBarList[friendInfoList[friendIDX].friendBarIndex].offlineTime = offlineTime;
        friendBarList[friendInfoList[friendIDX].friendBarIndex].SetState(status);
        SortList();
    }
}
