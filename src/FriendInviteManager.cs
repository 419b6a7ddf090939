/*
 * Runs the friend-invite panel. It spawns one FriendInviteBar per invitable friend, keeps the bars
 * sorted and laid out in a scrolling list, and tracks which friend dbIDs the player has chosen to
 * invite. FriendManager feeds it through InitInviteBar and, on every re-sort, through
 * AddOrDeleteInviteBar. The send button either invites the chosen friends at once inside the pvp
 * room, or first asks the server for a room and invites them in the callback. Each change to the
 * bar list ends in SortList, which in TV mode also rebuilds the up/down navigation links in group
 * 3 of TVCtrl_UI scene 14.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendInviteManager : MonoBehaviour {
public delegate void InviteFriendEvent(bool inviteState);
/// <summary>
/// Raised with the new flag whenever IsInviting is set, so listeners learn when invite mode starts
/// or ends.
/// </summary>
public static event InviteFriendEvent InviteFriend;

    private bool  isInviting = false;
    private bool isInviteAll = false;

    /// <summary>
    /// Setting this, even to the value it already has, raises InviteFriend and drops every chosen
    /// dbID, so each invite session starts with an empty selection.
    /// </summary>
    public bool IsInviting {
        get {
            return isInviting;
        }
        set {
            isInviting = value;
            TriggerInviteFriend(isInviting);
            inviteDbidList.Clear();
        }
    }

    /// <summary>
    /// dbIDs the player has ticked for inviting; AddOrDeleteInvite keeps it free of duplicates and
    /// both send paths read it.
    /// </summary>
    private List<long> inviteDbidList = new List<long>();

    public static void TriggerInviteFriend(bool inviteState) {
        if (InviteFriend != null) {
            InviteFriend(inviteState);
        }
    }

    /// <summary>
    /// The setter only stores the flag and swaps the invite-all button sprite between "cancel" and
    /// "selectAll"; marking the bars happens in InviteEventBtnsClick.
    /// </summary>
    public bool IsInviteAll {
        get {
            return isInviteAll;
        }
        set {
            isInviteAll = value;
            if(isInviteAll){
                inviteAllBtn.GetComponent<tk2dSprite>().SetSprite("cancel");
            }else{
                inviteAllBtn.GetComponent<tk2dSprite>().SetSprite("selectAll");
            }
        }
    }

	public tk2dUIItem inviteSendBtn;
	public tk2dUIItem inviteAllBtn;
	public tk2dUIItem inviteCancelBtn;
    private myComparer_FriendInvite inviteBarComparer;
    public GameObject Panel;
    private List<FriendInviteBar> inviteList = new List<FriendInviteBar>();
    public List<FriendInviteBar> GetInviteList(){
		return inviteList;
	}
    public FriendInviteBar inviteBarPre;
    private FriendInviteBar inviteBarTmp;
    public Transform content;
    /// <summary>
    /// Layout constants for SortList: the first bar sits at y 1.45 and each following one 0.9
    /// lower.
    /// </summary>
    private float InitPosY = 1.45f;
    private float offsetY = 0.9f;
	public UIScrollableArea_zh scroll;
    /// <summary>
    /// dbIDs that currently have an invite bar; FriendManager.SortList checks it to decide whether
    /// to add or remove a bar.
    /// </summary>
    public List<long> enableInviteDbidList = new List<long>();
    public Transform NoEnableInviteHint;
    /// <summary>
    /// Set in Awake; FriendManager reaches this panel only through it.
    /// </summary>
    public static FriendInviteManager instance;
    private void Awake() {
        instance = this;
    }
    /// <summary>
    /// Button handlers are attached while enabled and detached again in OnDisable, so a disabled
    /// panel does not react to these buttons.
    /// </summary>
    private void OnEnable() {
		inviteSendBtn.OnClickUIItem += InviteEventBtnsClick;
		inviteAllBtn.OnClickUIItem += InviteEventBtnsClick;
		inviteCancelBtn.OnClickUIItem += InviteEventBtnsClick;
    }

	private void OnDisable() {
		inviteSendBtn.OnClickUIItem -= InviteEventBtnsClick;
		inviteAllBtn.OnClickUIItem -= InviteEventBtnsClick;
		inviteCancelBtn.OnClickUIItem -= InviteEventBtnsClick;

    }

    // Use this for initialization
    void Start () {
        inviteBarComparer = new myComparer_FriendInvite();
	}

	/// <summary>
	/// Stops any running scroll animation by name before starting a new one, so two animations
	/// never write scroll.Value at the same time.
	/// </summary>
	public void moveToValue(int index) {
		StopCoroutine ("movetovalue");
		StartCoroutine ("movetovalue", index);
	}

	/// <summary>
	/// Moves scroll.Value from its current value to index/(Count-1) over nine frames, landing
	/// exactly on the target at the last step. For example, 6 bars and index 3 give 0.2*3 = 0.6.
	/// With four bars or fewer nothing moves, matching SortList, which gives such short lists a
	/// fixed content length.
	/// </summary>
	IEnumerator movetovalue(int index) {
		float cur = scroll.Value;
		float tar = 1f;
        if (inviteList.Count > 4) {
		    tar = 1f/(inviteList.Count-1)*index;
            float offset = tar - cur;
            int length = 9;
            for(int i=0; i<length; i++){
                scroll.Value = cur + (offset * i / (length - 1));
                yield return 1;
            }
        }
	}

    /// <summary>
    /// Shows the panel; inside the pvp room it also sets the friend panel's child "Panel" to local
    /// y 10.
    /// </summary>
    public void OpenPanel(){
        Panel.SetActive(true);

        if (UISceneManager.Instance.curScene == EScene.pvpRoom) {
            Util_zh.SetLocalY(FriendPanelControl.instance.transform.FindChild("Panel"), 10);
        }
        // The TV focus is deferred by one frame through WaitForSetTVBtn.
        if (GlobalData.isTVMode) {
            StartCoroutine("WaitForSetTVBtn");
        }
    }

    /// <summary>
    /// Focuses the first invite bar, or the send button when no friend is listed.
    /// </summary>
    private IEnumerator WaitForSetTVBtn() {
        yield return 1;
        if (inviteList.Count > 0) {
            TVCtrl_UI.instance.SetCurBtn(inviteList[0].frameBtn);
        } else {
            TVCtrl_UI.instance.SetCurBtn(inviteSendBtn);
        }
    }

    /// <summary>
    /// Destroys every bar and empties both lists. Resetting IsInviting also fires
    /// InviteFriend(false) and clears the chosen dbIDs, and resetting IsInviteAll restores the
    /// select-all sprite.
    /// </summary>
    public void ClosePanel(){
        for(int a=0; a<inviteList.Count; a++)
        {
            Destroy(inviteList[a].gameObject);
        }
        inviteList.Clear();
        enableInviteDbidList.Clear();
        IsInviting = false;
        IsInviteAll = false;
        Panel.SetActive(false);

        // In TV mode the group-3 links go with the bars, and focus returns to the key button of
        // btnArr[4], except in the pvp room.
        if (GlobalData.isTVMode) {
            TVCtrl_UI.instance.scenesArr[14].btnArrs[3].Clear();
            if (UISceneManager.Instance.curScene != EScene.pvpRoom) {
                TVCtrl_UI.instance.SetCurBtn(TVCtrl_UI.instance.scenesArr[14].btnArr[4].keyBtn);
            }
        }
    }

    /// <summary>
    /// Dispatches the three panel buttons by comparing the clicked item with each one.
    /// </summary>
    private void InviteEventBtnsClick(tk2dUIItem btn){
		if(btn == inviteSendBtn){
			// Sending with nothing chosen only shows a hint and stops.
			if(inviteDbidList.Count == 0){
				UIHintManager.instance.CreateHint("尚未邀请任何好友！");
                return;
			}
            // Outside the pvp room a room must be entered first, so the invites wait for
            // OnEnterNormalRoom. Inside it they go out at once and the whole friend panel closes.
            if (UISceneManager.Instance.curScene != EScene.pvpRoom) {
                InviteSendBtnClick();
            } else {
                for(int a=0; a<inviteDbidList.Count; a++)
                {
                    FriendManager.instance.ReqInviteFriendToRoom(inviteDbidList[a]);
                }
                
                FriendPanelControl.instance.ClosePanel();
            }
        }else if(btn == inviteAllBtn){
            // Toggling on calls JudgeInvite(true, true) on each bar not yet IsInvited. Toggling
            // off calls JudgeInvite(true, false) only on bars whose dbID is among the chosen ones.
            IsInviteAll = !IsInviteAll;

            if (IsInviteAll) {
                for (int a = 0; a < inviteList.Count; a++) {
                    if (!inviteList[a].IsInvited) {
                        inviteList[a].JudgeInvite(true, true);
                    }
                }

            } else {
                for (int a = 0; a < inviteList.Count; a++) {
                    if(inviteDbidList.Contains(inviteList[a].dbID)){
                        inviteList[a].JudgeInvite(true, false);
                    }
                }
            }
        }else if(btn == inviteCancelBtn){
            // In the pvp room cancel closes the whole friend panel; elsewhere it closes only this
            // invite panel.
            if (UISceneManager.Instance.curScene == EScene.pvpRoom) {
                FriendPanelControl.instance.ClosePanel();
            } else {
                ClosePanel();
            }
		}
    }

    /// <summary>
    /// Sends server event "2" with an empty parameter; the rest of the send flow runs in
    /// OnEnterNormalRoom.
    /// </summary>
    private void InviteSendBtnClick() {
        SvrEventReceiver.ReqEvent("2",OnEnterNormalRoom,string.Empty);
    }

    /// <summary>
    /// Only flag 1 continues. It switches to the pvp room scene and requests a normal-mode room,
    /// then invites each chosen dbID, so the room request always goes out before the invites. Any
    /// other flag leaves everything unchanged.
    /// </summary>
    private void OnEnterNormalRoom(int flag, string param) {
        if (flag == 1) {
            UISceneManager.Instance.SwitchScene(EScene.pvpRoom);
            UpBarManager.instance.ShowSceneName("好友战");
            RoomPlayerManager.instance.ReqEnterRoom(PVPMODE.normal, true, 1);

            for (int a = 0; a < inviteDbidList.Count; a++) {
                FriendManager.instance.ReqInviteFriendToRoom(inviteDbidList[a]);
            }

            FriendPanelControl.instance.ClosePanel();

            if (GlobalData.isTVMode) {
                TVCtrl_UI.instance.SetCurBtn(RoomControl.instance.matchPlayerBtn);
            }
        }
    }
    /// <summary>
    /// Adding a dbID that is already present, or removing one that is absent, does nothing.
    /// </summary>
    public void AddOrDeleteInvite(bool isAdd, long friendDBID) {
        if (isAdd) {
            if (!inviteDbidList.Contains(friendDBID)) {
                inviteDbidList.Add(friendDBID);
            }
        } else {
            if (inviteDbidList.Contains(friendDBID)) {
                inviteDbidList.Remove(friendDBID);
            }
        }
    }

    /// <summary>
    /// A friend in state 0 gets an invite bar unless one with its dbID already exists; a friend in
    /// any other state loses its bar.
    /// </summary>
    public void AddOrDeleteInviteBar(FriendBar friendBar) {
        if (friendBar.getState() == 0) {
            for(int a=0; a<inviteList.Count; a++){
                if(inviteList[a].dbID == friendBar.dbID){
                    return;
                }
            }
            CreateInviteBar(friendBar);
        }else{
            for(int a=0; a<inviteList.Count; a++){
                if(inviteList[a].dbID == friendBar.dbID){
                    DeleteInviteBar(inviteList[a]);
                }
            }
        }
    }

    /// <summary>
    /// Spawns a bar for each given friend and records its dbID in enableInviteDbidList. In TV mode
    /// the group-3 links are built before SortList, because HandleBtnLinkForTV writes one link per
    /// bar by index.
    /// </summary>
    public void InitInviteBar(List<FriendBar> friendBarList) {
        for (int a = 0; a < friendBarList.Count; a++) {
            inviteBarTmp = inviteBarPre.Spawn();
            inviteBarTmp.transform.SetParent(content);
            inviteBarTmp.friendName = friendBarList[a].friendName;
            inviteBarTmp.dbID = friendBarList[a].dbID;
            inviteBarTmp.level = friendBarList[a].level;
            enableInviteDbidList.Add(inviteBarTmp.dbID);
            inviteList.Add(inviteBarTmp);
        }

        if (GlobalData.isTVMode) {
            CreateBtnLinkForTV();
        }

        SortList();
    }

    /// <summary>
    /// Resets group 3 to exactly one empty BtnLink per bar; SortList fills them in.
    /// </summary>
    private void CreateBtnLinkForTV() {
        TVCtrl_UI.instance.scenesArr[14].btnArrs[3].Clear();
        for (int a = 0; a < inviteList.Count; a++) {
            BtnLink btnLink = new BtnLink();
            TVCtrl_UI.instance.scenesArr[14].btnArrs[3].Add(btnLink);
        }
    }

    /// <summary>
    /// Adds one bar for a friend who became invitable. In TV mode one link is added before
    /// SortList, so the link count still matches the bar count when the links are rebound.
    /// </summary>
    private void CreateInviteBar(FriendBar friendBar) {
        inviteBarTmp = inviteBarPre.Spawn();
        inviteBarTmp.transform.SetParent(content);
        inviteBarTmp.friendName = friendBar.friendName;
        inviteBarTmp.dbID = friendBar.dbID;
        inviteBarTmp.headImg = friendBar.headImg;
        inviteBarTmp.level = friendBar.level;
        enableInviteDbidList.Add(inviteBarTmp.dbID);
        inviteList.Add(inviteBarTmp);

        if (GlobalData.isTVMode) {
            InsetBtnLinkForTV();
        }

        SortList();
    }

    private void InsetBtnLinkForTV() {
        BtnLink btnLink = new BtnLink();
        TVCtrl_UI.instance.scenesArr[14].btnArrs[3].Add(btnLink);
    }

    /// <summary>
    /// The TV link is removed while the bar is still in inviteList, so DeleteBtnLinkForTV can pick
    /// a remaining bar to focus; SortList then rebinds the remaining links.
    /// </summary>
    private void DeleteInviteBar(FriendInviteBar inviteBar) {
        if (GlobalData.isTVMode) {
            DeleteBtnLinkForTV(inviteBar);
        }
        enableInviteDbidList.Remove(inviteBar.dbID);
        inviteList.Remove(inviteBar);
        Destroy(inviteBar.gameObject);
        SortList();
    }

    /// <summary>
    /// Drops the last link, since SortList reassigns every link by position. If the removed bar
    /// holds TV focus, focus moves to the first other bar (the second one when the first is being
    /// removed), or to the cancel button when it was the only bar.
    /// </summary>
    private void DeleteBtnLinkForTV(FriendInviteBar inviteBar) {
        TVCtrl_UI.instance.scenesArr[14].btnArrs[3].RemoveRange(TVCtrl_UI.instance.scenesArr[14].btnArrs[3].Count - 1, 1);
        if (TVCtrl_UI.instance.curBtn == inviteBar.frameBtn) {
            if (inviteList.Count > 1) {
                if (inviteList[0] == inviteBar) {
                    TVCtrl_UI.instance.SetCurBtn(inviteList[1].frameBtn);
                } else {
                    TVCtrl_UI.instance.SetCurBtn(inviteList[0].frameBtn);
                }
            } else {
                TVCtrl_UI.instance.SetCurBtn(inviteCancelBtn);
            }
        }
    }

    /// <summary>
    /// Orders the bars with myComparer_FriendInvite, then places bar a at y = 1.45 - a*0.9, so the
    /// fourth bar sits at -1.25.
    /// </summary>
    public void SortList() {
        inviteList.Sort(inviteBarComparer);
        Vector3 tmp = Vector3.zero;
        for (int a = 0; a < inviteList.Count; a++) {
            tmp.y = InitPosY - a * offsetY;
            inviteList[a].transform.localPosition = tmp;
            inviteList[a].transform.localScale = Vector3.one;
        }
        // The hint for having no invitable friend shows only when the list is empty.
        NoEnableInviteHint.renderer.enabled = inviteList.Count == 0;
        // Beyond four bars, each extra bar adds 0.9 to the content length: 6 bars give 2*0.9 + 1 =
        // 2.8. Shorter lists get a fixed 1.01.
        if (inviteList.Count > 4) {
            scroll.ContentLength = (inviteList.Count - 4)*offsetY + 1;
        } else {
            scroll.ContentLength = 1.01f;
        }

        if (GlobalData.isTVMode) {
            HandleBtnLinkForTV();
        }
    }

    /// <summary>
    /// Chains the sorted bars vertically. Each link's key is its bar's frame button, and up/down
    /// point at the neighbours that pass Util_zh.CheckValue. The last bar's down leads to
    /// btnArr[5], and btnArr[5] to [7] point up at it; with no bars their up targets are cleared.
    /// The group must hold at least one link per bar.
    /// </summary>
    private void HandleBtnLinkForTV() {
        int barListCount = inviteList.Count;
        int tvGroudnIndex = 3;
        if (barListCount == 0) {
            TVCtrl_UI.instance.scenesArr[14].btnArr[5].upBtn = null;
            TVCtrl_UI.instance.scenesArr[14].btnArr[6].upBtn = null;
            TVCtrl_UI.instance.scenesArr[14].btnArr[7].upBtn = null;
        }
        for (int a = 0; a < barListCount; a++) {
            TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn = inviteList[a].frameBtn;
        }
        for (int a = 0; a < barListCount; a++) {
            if (Util_zh.CheckValue(a - 1, 0, barListCount)) {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].upBtn = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a - 1].keyBtn;
            }
            if (Util_zh.CheckValue(a + 1, 0, barListCount)) {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].downBtn = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a + 1].keyBtn;
            } else {
                TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].downBtn = TVCtrl_UI.instance.scenesArr[14].btnArr[5].keyBtn;
                TVCtrl_UI.instance.scenesArr[14].btnArr[5].upBtn = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn;
                TVCtrl_UI.instance.scenesArr[14].btnArr[6].upBtn = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn;
                TVCtrl_UI.instance.scenesArr[14].btnArr[7].upBtn = TVCtrl_UI.instance.scenesArr[14].btnArrs[tvGroudnIndex][a].keyBtn;
            }
        }
    }
}
