/*
 * Runs the ranking tabs: a player group and a friend group, each with a main button that opens its
 * panel and sub-buttons for ladder (0) and week (1). The chosen sub-button sets a panel index, 0
 * to 1 for the player group and 2 to 3 for the friend group, which is pushed to RankManager. That
 * index picks the highlighted main button and whether the last-week and award buttons show. A
 * single cursor sprite is moved under the selected sub-button.
 */
using UnityEngine;

public class RankBtnControl : MonoBehaviour {
    public tk2dUIItem playerMainRankBtn;
    public tk2dUIItem[] playerRankBtns;
    public tk2dUIItem friendMainRankBtn;
    public tk2dUIItem[] friendRankBtns;
    public tk2dUIItem lastWeekRankBtn;
    public tk2dUIItem rankAwardBtn;

    public Transform playerRankBtnContent;
    public Transform friendRankBtnContent;

    int panelIndex;
    /// <summary>
    /// Values below 2 mean a player panel. A player panel highlights the player main button and,
    /// outside TV mode, shows the last-week and award buttons.
    /// </summary>
    int PanelIndex {
        get { return panelIndex; }
        set { 
            panelIndex = value;
            RankManager.instance.PanelIndex = panelIndex;
            this.lastWeekRankBtn.gameObject.SetActive(panelIndex<2 && !GlobalData.isTVMode);
            this.rankAwardBtn.gameObject.SetActive(panelIndex < 2 && !GlobalData.isTVMode);
            if (panelIndex < 2) {
                this.playerMainRankBtn.GetComponent<tk2dSprite>().SetSprite("BtnBG_0");
                this.friendMainRankBtn.GetComponent<tk2dSprite>().SetSprite("BtnBG_1");
                this.playerMainRankBtn.transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("player_1");
                this.friendMainRankBtn.transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("friend_0");
            }
            else {
                this.playerMainRankBtn.GetComponent<tk2dSprite>().SetSprite("BtnBG_1");
                this.friendMainRankBtn.GetComponent<tk2dSprite>().SetSprite("BtnBG_0");
                this.playerMainRankBtn.transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("player_0");
                this.friendMainRankBtn.transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("friend_1");
            }
        }
    }

    int windowPanelIndex;
    /// <summary>
    /// Only forwards the value to RankManager; it is set by the last-week button.
    /// </summary>
    int WindowPanelIndex {
        get { return windowPanelIndex; }
        set { 
            windowPanelIndex = value; 
            RankManager.instance.WindowPanelIndex = windowPanelIndex;
        }
    }
    bool isPlayerRankBtnOpen;
    /// <summary>
    /// Opening moves the friend group down to 0.35 to make room and reassigns the current player
    /// cursor so its setter reapplies the panel and the cursor. Closing puts the friend group back
    /// at 1.52.
    /// </summary>
    bool IsPlayerRankBtnOpen
    {
        get { return isPlayerRankBtnOpen; }
        set {
            isPlayerRankBtnOpen = value;
            if (isPlayerRankBtnOpen) {
                this.friendRankBtnContent.localPosition = this.friendRankBtnsDownPos;
                PlayerBtnCursorIndex = PlayerBtnCursorIndex;
            }
            else {
                this.friendRankBtnContent.localPosition = this.friendRankBtnsUpPos;
            }
            this.playerRankBtnContent.FindChild("PlayerBtnPanel").gameObject.SetActive(isPlayerRankBtnOpen);
        }
    }
    bool isFriendRankBtnOpen;
    /// <summary>
    /// Opening reassigns the friend cursor to reapply its selection. The group's position is left
    /// unchanged.
    /// </summary>
    bool IsFriendRankBtnOpen {
        get { return isFriendRankBtnOpen; }
        set {
            isFriendRankBtnOpen = value;
            if (isFriendRankBtnOpen) {
                FriendBtnCursorIndex = FriendBtnCursorIndex;
            }
            this.friendRankBtnContent.FindChild("FriendBtnPanel").gameObject.SetActive(isFriendRankBtnOpen);
        }
    }

    public Transform cursorSprite;

    int playerBtnCursorIndex = 0;
    /// <summary>
    /// Must be 0 or 1 because it indexes playerRankBtns. The selected player sub-button gets its _1
    /// sprite and every other sub-button, friends included, gets _0.
    /// </summary>
    int PlayerBtnCursorIndex {
        get { return playerBtnCursorIndex; }
        set { 
            playerBtnCursorIndex = value;
            PanelIndex = playerBtnCursorIndex;
            this.cursorSprite.SetParent(playerRankBtns[playerBtnCursorIndex].transform);
            this.cursorSprite.localPosition = Vector3.forward * 0.01f;
            if (playerBtnCursorIndex == 0) {
                this.playerRankBtns[0].GetComponent<tk2dSprite>().SetSprite("ladder_1");
                this.playerRankBtns[1].GetComponent<tk2dSprite>().SetSprite("week_0");
            }
            else {
                this.playerRankBtns[0].GetComponent<tk2dSprite>().SetSprite("ladder_0");
                this.playerRankBtns[1].GetComponent<tk2dSprite>().SetSprite("week_1");
            }
            this.friendRankBtns[0].GetComponent<tk2dSprite>().SetSprite("ladder_0");
            this.friendRankBtns[1].GetComponent<tk2dSprite>().SetSprite("week_0");
        }
    }
    int friendBtnCursorIndex = 0;
    /// <summary>
    /// Offset by 2, so the friend week button (1) gives panel index 3.
    /// </summary>
    int FriendBtnCursorIndex
    {
        get { return friendBtnCursorIndex; }
        set {
            friendBtnCursorIndex = value;
            PanelIndex = friendBtnCursorIndex + 2;
            this.cursorSprite.SetParent(friendRankBtns[friendBtnCursorIndex].transform);
            this.cursorSprite.localPosition = Vector3.forward * 0.01f;
            if (friendBtnCursorIndex == 0) {
                this.friendRankBtns[0].GetComponent<tk2dSprite>().SetSprite("ladder_1");
                this.friendRankBtns[1].GetComponent<tk2dSprite>().SetSprite("week_0");
            }
            else {
                this.friendRankBtns[0].GetComponent<tk2dSprite>().SetSprite("ladder_0");
                this.friendRankBtns[1].GetComponent<tk2dSprite>().SetSprite("week_1");
            }
            this.playerRankBtns[0].GetComponent<tk2dSprite>().SetSprite("ladder_0");
            this.playerRankBtns[1].GetComponent<tk2dSprite>().SetSprite("week_0");
        }
    }

    /// <summary>
    /// Local positions of the friend group when the player panel is closed and when it is open.
    /// </summary>
    Vector3 friendRankBtnsUpPos = Vector3.up*1.52f;
    Vector3 friendRankBtnsDownPos = Vector3.up*0.35f;

    void OnEnable() {
        this.playerMainRankBtn.OnDownUIItem += PlayerRankBtnsClick;
        this.friendMainRankBtn.OnDownUIItem += FriendRankBtnsClick;
        this.lastWeekRankBtn.OnDown += LastWeekRankBtnClick;
        this.rankAwardBtn.OnDown += RankAwardBtnClick;
        for (int i = 0; i < playerRankBtns.Length; i++) {
            playerRankBtns[i].OnDownUIItem += PlayerRankBtnsClick;
        }
        // The loop is bounded by playerRankBtns.Length, so friendRankBtns needs at least that many
        // entries.
        for (int i = 0; i < playerRankBtns.Length; i++) {
            friendRankBtns[i].OnDownUIItem += FriendRankBtnsClick;
        }
    }
    void OnDisable() {
        this.playerMainRankBtn.OnDownUIItem -= PlayerRankBtnsClick;
        this.friendMainRankBtn.OnDownUIItem -= FriendRankBtnsClick;
        this.lastWeekRankBtn.OnDown -= LastWeekRankBtnClick;
        this.rankAwardBtn.OnDown -= RankAwardBtnClick;
        for (int i = 0; i < playerRankBtns.Length; i++) {
            playerRankBtns[i].OnDownUIItem -= PlayerRankBtnsClick;
        }
        for (int i = 0; i < playerRankBtns.Length; i++) {
            friendRankBtns[i].OnDownUIItem -= FriendRankBtnsClick;
        }
    }
    
    /// <summary>
    /// The main button toggles the panel. playerRankBtns[0] selects ladder, and any other
    /// sub-button selects week.
    /// </summary>
    void PlayerRankBtnsClick(tk2dUIItem btn) {
        if (btn == this.playerMainRankBtn) {
            IsPlayerRankBtnOpen = !IsPlayerRankBtnOpen;
        }
        else if (btn == this.playerRankBtns[0]) {
            PlayerBtnCursorIndex = 0;
        }
        else {
            PlayerBtnCursorIndex = 1;
        }      
    }
    void FriendRankBtnsClick(tk2dUIItem btn) {
        if (btn == this.friendMainRankBtn) {
            IsFriendRankBtnOpen = !IsFriendRankBtnOpen;
        }
        else if (btn == this.friendRankBtns[0]) {
            FriendBtnCursorIndex = 0;
        }
        else {
            FriendBtnCursorIndex = 1;
        }   
    }
    /// <summary>
    /// Only the player panels 0 and 1 open the last-week window.
    /// </summary>
    void LastWeekRankBtnClick() {
        if(this.PanelIndex <2)
            this.WindowPanelIndex = PanelIndex;
    }
    /// <summary>
    /// Only shows a hint that awards are still being prepared.
    /// </summary>
    void RankAwardBtnClick() {
        UIHintManager.instance.CreateHint("奖励还在筹备中，敬请期待！");
    }
}
