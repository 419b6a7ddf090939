/*
 * Manages the four seats of a PVP room: it spawns four pooled player objects at startup, moves
 * them into seat transforms as server room updates arrive, and returns them to a storage point
 * when players leave. Server events from PVPSystem reach onUpdateRoomPlayer, which dispatches by
 * message ID to CreateRoom, PlayersLeaveRoom, LeaveRoom or ReplaceRoomOwner. roomPlayerObjs
 * records which seats are occupied, and a seat index is also the index into tempStorages and
 * roomPlayerPos, so seat i always shows pooled object i. CreatePlayerObjs must have filled
 * tempStorages before any seat is filled. In TV mode, every seat change rebuilds a twelve-entry
 * directional navigation table for UI scene 6, so a remote can move between each occupied seat's
 * three buttons and the room's match buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoomPlayerManager : SceneModuleMove
{
    /// <summary>
    /// Read once in Awake from KBEMgr. Incoming dbids are compared with it to tell the local
    /// player's seat from others, and to decide whether a leave event clears the whole room.
    /// </summary>
    private long dbidOfMe;  // 最开始进来就是playerList[0]的dbid，可能玩家断线但是一直在玩即为房主
    /// <summary>
    /// Set in CreatePlayer when the local dbid is seated, together with
    /// TmpServerPlayersManager.MePlot.
    /// </summary>
    public int plotOfMe { get; set; }  // 记录自己的位置

    private int _roomID;
    private int roomID
    {
        get { return _roomID; }
        set { _roomID = value; }
    }

    public RoomPlayerObj roomPlayerPrefab;
    public Transform tempStoragePos;  // 出生点，当做对象池的一个位置。

    /// <summary>
    /// Filled once by CreatePlayerObjs and never reassigned, so pooled object i is permanently tied
    /// to seat i.
    /// </summary>
    private RoomPlayerObj[] tempStorages = new RoomPlayerObj[4];  // 创建对象池。
    public Transform[] roomPlayerPos = new Transform[4];  // 四个角色放置位置。
    /// <summary>
    /// A non-null entry marks the seat as occupied and refers to the same object as tempStorages at
    /// that index. Null means the seat is free, and every lookup below scans this array.
    /// </summary>
    private RoomPlayerObj[] roomPlayerObjs = new RoomPlayerObj[4];  

    public static RoomPlayerManager instance;  // 单例引用。

    /// <summary>
    /// instance is assigned before anything else so that other classes can reach this manager.
    /// CreatePool must run before the coroutine calls Spawn on the same prefab.
    /// </summary>
    private void Awake()
    {
        instance = this;
        ScreenAdaptation();
        roomPlayerPrefab.CreatePool();
        dbidOfMe = KBEMgr.Instance.GetDBID();
        StartCoroutine(CreatePlayerObjs());  // 创建对象池。
    }

    /// <summary>
    /// The sign of the screen offset factor chooses between enlarging and shrinking; zero changes
    /// nothing. Example: factor 0.5 adds 0.05 to the seat group's x and y scale, raises its parent
    /// by 0.1 and lowers the buttons by 0.1; factor -0.5 subtracts 0.05 from the scale and raises
    /// the parent by 0.125.
    /// </summary>
    void ScreenAdaptation()
    {
        float factor = UISceneManager.screenOffsetScale;
        if (factor > 0)
        {
            //12:9 =~ 1.333f <1.5f(16:9)
            roomPlayerPos[0].transform.parent.localScale += new Vector3(0.1f, 0.1f, 0)*factor;
            roomPlayerPos[0].transform.parent.parent.localPosition += Vector3.up * 0.2f*factor;
            transform.FindChild("RoomInfoPanel/Buttons").localPosition += Vector3.down * 0.2f * factor;
        }
        else if (factor < 0)
        {
            factor = -factor;
            roomPlayerPos[0].transform.parent.localScale -= new Vector3(0.1f, 0.1f, 0) * factor;
            roomPlayerPos[0].transform.parent.parent.localPosition += Vector3.up * 0.25f * factor;
        }
    }

    /// <summary>
    /// Subscribes to the static events while enabled. OnDisable removes exactly the same three
    /// handlers, so a disabled manager receives no room or friend events.
    /// </summary>
    void OnEnable()
    {
        FriendSystem.AddFriend += CheckRoomFriend;
        PVPSystem.FriendInvite += onFriendInvite;
        PVPSystem.UpdateRoomPlayer += onUpdateRoomPlayer;
    }

    void OnDisable()
    {
        FriendSystem.AddFriend -= CheckRoomFriend;
        PVPSystem.FriendInvite -= onFriendInvite;
        PVPSystem.UpdateRoomPlayer -= onUpdateRoomPlayer;
    }

    /// <summary>
    /// Each spawn is followed by a yield, which pauses the coroutine until a later frame, so the
    /// four objects are set up over several frames. Each object is parked under tempStoragePos with
    /// an identity local transform.
    /// </summary>
    IEnumerator CreatePlayerObjs()
    {
        for (int i = 0; i < 4; i++)
        {
            tempStorages[i] = roomPlayerPrefab.Spawn();  // 生成对象池对象。
            yield return tempStorages[i];
            tempStorages[i].name = "Player_" + i;
            tempStorages[i].transform.parent = tempStoragePos;
            tempStorages[i].transform.localPosition = Vector3.zero;
            tempStorages[i].transform.localEulerAngles = Vector3.zero;
            tempStorages[i].transform.localScale = Vector3.one;
        }
        // The TV link list is created only after all four pooled objects exist.
        if (GlobalData.isTVMode) CreateBtnLinkForTV();
    }

    /// <summary>
    /// Creates twelve empty BtnLink entries, three for each of the four seats, in scene 6's single
    /// list. HandleBtnLinkForTV later overwrites entries by index, so the list must already have
    /// this length.
    /// </summary>
    void CreateBtnLinkForTV()
    {
        TVCtrl_UI.instance.scenesArr[6].btnArrs = new List<BtnLink>[1];
        TVCtrl_UI.instance.scenesArr[6].btnArrs[0] = new List<BtnLink>();
        for (int i = 0; i < tempStorages.Length * 3; i++)
        {
            BtnLink linkInfo = new BtnLink();
            TVCtrl_UI.instance.scenesArr[6].btnArrs[0].Add(linkInfo);
        }
    }

    /// <summary>
    /// Frees the seat and moves its pooled object back under the storage point with an identity
    /// local transform. The object is not despawned, so the same instance is reused when the seat
    /// fills again.
    /// </summary>
    private void RecoveryPlayerObj(int index)
    {
        roomPlayerObjs[index] = null;
        tempStorages[index].transform.parent = tempStoragePos;
        tempStorages[index].transform.localPosition = Vector3.zero;
        tempStorages[index].transform.localEulerAngles = Vector3.zero;
        tempStorages[index].transform.localScale = Vector3.one;
    }

    // 离开房间做的清空操作
    void ClearRoom()
    {
        // Calls LeaveRoom for each dbid in PVPSystem's player list. When the loop reaches the
        // local dbid, LeaveRoom frees every seat and calls RoomControl.ExitRoom.
        for (int i = 0; i < KBEMgr.Instance.PVPSystem.mPlayers.Count; i++)
        {
            LeaveRoom(KBEMgr.Instance.PVPSystem.mPlayers[i].mDbid);
        }
    }

    /// <summary>
    /// dbid is the room owner's dbid and becomes PVPSystem's MasterDBID. Every player in the list
    /// is registered with PVPSystem first, and then each one is placed in the lowest free seat.
    /// </summary>
    void CreatePlayer(long dbid, List<object> playersList)
    {
        KBEMgr.Instance.PVPSystem.MasterDBID = dbid;
        List<FriendData> friendList = new List<FriendData>();
        // friendList refers to FriendSystem's shared list, which is only read by the friend check
        // below.
        friendList = FriendSystem.friendInfoList;
        // A single parse target is reused for every player. Each ParseData call overwrites its
        // fields before they are copied into the seat.
        KBEServerCharacter teamPlayerData = new KBEServerCharacter();
        KBEServerMount mountPlayerData = new KBEServerMount();
        int plot = 0;  // 记录角色在房间的预设位置
        for (int i = 0; i < playersList.Count; i++)
            KBEMgr.Instance.PVPSystem.AddPlayerInfo(playersList[i] as Dictionary<string, object>);//CreateTeamPlayersList
        for (int i = 0; i < playersList.Count; i++)
        {
            Dictionary<string, object> playerInfo = playersList[i] as Dictionary<string, object>;
            int j = 0;
            // Takes the first free seat. Example: if seats 0 and 2 are occupied, the next player
            // is placed in seat 1.
            for (; j < roomPlayerObjs.Length; j++)
            {
                if (roomPlayerObjs[j] == null)
                {
                    plot = j;  // 找到合适位置了
                    break;
                }
            }
            teamPlayerData.ParseData(playerInfo["character"] as string);
            mountPlayerData.ParseData(playerInfo["mount"] as string);
            // The seat takes the pooled object with the same index and reparents it to that seat's
            // position with an identity local transform.
            roomPlayerObjs[plot] = tempStorages[plot];
            roomPlayerObjs[plot].transform.parent = roomPlayerPos[plot];
            roomPlayerObjs[plot].transform.localPosition = Vector3.zero;
            roomPlayerObjs[plot].transform.localEulerAngles = Vector3.zero;
            roomPlayerObjs[plot].transform.localScale = Vector3.one;
            // The background sprite is CharacterBG_1 while a seat is occupied. LeaveRoom sets it
            // back to CharacterBG_0.
            roomPlayerPos[plot].FindChild("BG").GetComponent<tk2dSprite>().SetSprite("CharacterBG_1");
            roomPlayerObjs[plot].playerLevel = teamPlayerData.level;
            // Convert accepts whatever boxed numeric type the server dictionary holds for these
            // fields.
            roomPlayerObjs[plot].pvpCredit = Convert.ToInt32(playerInfo["point"]);
            roomPlayerObjs[plot].playerName = playerInfo["name"] as string;
            roomPlayerObjs[plot].roomPlot = plot;
            roomPlayerObjs[plot].winCount = Convert.ToInt32(playerInfo["gameLastWinCount"]);
            roomPlayerObjs[plot].DBID = Convert.ToInt64(playerInfo["dbid"]);
            // Only the player whose dbid equals the owner dbid passed in is flagged as owner.
            roomPlayerObjs[plot].isRoomOwner = (dbid == roomPlayerObjs[plot].DBID);
            roomPlayerObjs[plot].roleID = (int)teamPlayerData.baseCharacterID;
            roomPlayerObjs[plot].clothID = (int)teamPlayerData.currentCloth;
            roomPlayerObjs[plot].faceAccessoryID = (int)teamPlayerData.currentFace;
            roomPlayerObjs[plot].headAccessoryID = (int)teamPlayerData.currentHead;
            roomPlayerObjs[plot].mountID = (int)mountPlayerData.mountId;
            // Both flags are reset because the pooled object may still hold values from a previous
            // occupant.
            roomPlayerObjs[plot].isPlayer = false;
            roomPlayerObjs[plot].isFriend = false;
            // 玩家自身信息确定
            if (roomPlayerObjs[plot].DBID == dbidOfMe)
            {
                // The local player's seat is flagged as the player and skips the friend lookup.
                roomPlayerObjs[plot].isPlayer = true;
                TmpServerPlayersManager.MePlot = plot;
                plotOfMe = plot;
            }
            else
            {
                // 玩家的对手信息确定
                for (int k = 0; k < friendList.Count; k++)
                {
                    // A seat is marked as a friend on the first dbid match in the friend list.
                    if (friendList[k].dbID == roomPlayerObjs[plot].DBID)
                    {
                        roomPlayerObjs[plot].isFriend = true;
                        break;
                    }
                }
            }
            // Called only after all fields have been set, so the display reflects the complete
            // data.
            roomPlayerObjs[plot].InitPlayerInfo();
        }
        if (GlobalData.isTVMode) HandleBtnLinkForTV();
    }

    /// <summary>
    /// Occupied seats are collected in seat order, which compacts the navigation entries: entries
    /// 3k to 3k+2 belong to pList[k], not to seat k. Example: with seats 0 and 3 occupied, pCount
    /// is 2, entries 0–5 are wired and entries 6–11 stay blank.
    /// </summary>
    void HandleBtnLinkForTV()
    {
        List<RoomPlayerObj> pList = new List<RoomPlayerObj>();
        for (int i = 0; i < roomPlayerObjs.Length; i++) if (roomPlayerObjs[i] != null) pList.Add(roomPlayerObjs[i]);
        int pCount = pList.Count;
        int btnNum = 3;
        int scIndex = 0;
        int scene_index = 6;
        // 4个角色，每个三个按钮，初始化时全部设为不可交互状态（nothing按钮），因为升级后可能变成追踪按钮
        for (int i = 0; i < roomPlayerObjs.Length * btnNum; i++)
        {
            // All twelve entries are replaced with new BtnLinks, so links from an earlier layout
            // do not survive. Only the first pCount*3 entries get a keyBtn; the remaining entries
            // keep a null key.
            TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i] = new BtnLink();
            if (i < pCount * btnNum)
            {
                if (i % btnNum == 0)
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].keyBtn = pList[i / 3].roleObj.BodyButton;
                else if (i % btnNum == 1)
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].keyBtn = pList[i / 3].infoBtn;
                else if (i % btnNum == 2)
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].keyBtn = pList[i / 3].kickFriendBtn;
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].upBtn = null;
            }
        }
        // 布局方式：RoleObj InfoObj FriendObj
        int index = 0;
        // Second pass. Element 0 of each group is the body button: up goes to the same seat's info
        // button, and down goes to the match, wait or cancel button depending on the PVP mode and
        // on whether the local player owns the room.
        for (int i = 0; i < pCount * btnNum; i++)
        {
            index = i % btnNum;
            if (index == 0)
            {
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].upBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i + 1].keyBtn;
                //正在匹配或者已经匹配成功只能按取消匹配按钮
                if (RoomControl.instance.pvpMode == PVPMODE.normal)
                {
                    if (RoomControl.instance.isRoomOwner)
                    {
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn = RoomControl.instance.matchPlayerBtn;
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn2 = RoomControl.instance.cancelMatchBtn;
                    }
                    else
                    {
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn = RoomControl.instance.waitMatchPlayerBtn;
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn2 = RoomControl.instance.cancelMatchBtn;
                    }
                }
                else
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn = RoomControl.instance.cancelMatchBtn;
                }
                // The previous group's body button becomes the left neighbour when
                // Util_zh.CheckValue accepts i - 3 against the bounds 0 and pCount*3. Otherwise
                // left goes to the up bar's back button. The previous body button also gets this
                // one as its right neighbour.
                if (Util_zh.CheckValue(i - btnNum, 0, pCount * btnNum))
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - btnNum].keyBtn;
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - btnNum].rightBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].keyBtn;
                }
                else
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn = UpBarManager.instance.BackBtn;
                }
            }
            else if (index == 1)
            {
                // Element 1 is the info button: up goes to the back button, down to the same
                // seat's body button, and left to the same seat's third button. leftBtn2 goes to
                // the previous group's body button, or to the back button for the first group.
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].upBtn = UpBarManager.instance.BackBtn;
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - 1].keyBtn;
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn =
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i + 1].keyBtn;
                if (Util_zh.CheckValue(i - btnNum, 0, pCount * btnNum))
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn2 =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - btnNum].keyBtn;
                }
                else
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn2 = UpBarManager.instance.BackBtn;
                }
                // When a following group exists, the right link ends up pointing at that group's
                // info button.
                if (Util_zh.CheckValue(i + btnNum, 0, pCount * btnNum))
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].rightBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i + btnNum + 1].keyBtn;
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].rightBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i + btnNum].keyBtn;
                }
            }
            else if (index == 2)
            {
                // Element 2 is the kick/friend button: up goes to the back button, down to the
                // same seat's body button (i - 2), and right to the same seat's info button (i -
                // 1). Example: for i = 5, left is entry 1 and leftBtn2 is entry 2 of the previous
                // group.
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].upBtn = UpBarManager.instance.BackBtn;
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].downBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - 2].keyBtn;
                TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].rightBtn =
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - 1].keyBtn;
                if (Util_zh.CheckValue(i - btnNum, 0, pCount * btnNum))
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - btnNum - 1].keyBtn;
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn2 =
                        TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i - btnNum].keyBtn;
                }
                else
                {
                    TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[scIndex][i].leftBtn = UpBarManager.instance.BackBtn;
                }
            }
        }
        // With at least one player seated and the room scene active, the up links of the five room
        // action buttons all point at entry 0's key, which is the body button of the first
        // occupied seat.
        if (pList.Count > 0 && UISceneManager.Instance.curScene == EScene.pvpRoom)
        {
            TVCtrl_UI.instance.scenesArr[scene_index].btnArr[(int)TeamUIBtnIndex.MatchPlayer].upBtn = TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[0][0].keyBtn;
            TVCtrl_UI.instance.scenesArr[scene_index].btnArr[(int)TeamUIBtnIndex.CancelMatch].upBtn = TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[0][0].keyBtn;

            TVCtrl_UI.instance.scenesArr[scene_index].btnArr[(int)TeamUIBtnIndex.TeamFight].upBtn = TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[0][0].keyBtn;
            TVCtrl_UI.instance.scenesArr[scene_index].btnArr[(int)TeamUIBtnIndex.TeamLadderFight].upBtn = TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[0][0].keyBtn;
            TVCtrl_UI.instance.scenesArr[scene_index].btnArr[(int)TeamUIBtnIndex.WaitMatchPlayer].upBtn = TVCtrl_UI.instance.scenesArr[scene_index].btnArrs[0][0].keyBtn;
        }
    }

    /// <summary>
    /// 敲击匹配玩家 State:3 Storage UI = 7
    /// </summary>
    public void ReqEnterRoom(PVPMODE mode, bool isRoomOwner = true, int gameID = 1)
    {
        // 打开房间界面
        if (mode == PVPMODE.normal)
        {
            // Normal mode opens the room as owner or as member. Only owners also request a scene:
            // ID 2 while guideStep is 3 or lower, and ID 1 otherwise. Ladder mode opens the ladder
            // room without a scene request. Chat switches to room chat in both modes.
            RoomControl.instance.EnterNormalRoom(isRoomOwner);
            if(isRoomOwner)
            {
                if(AccountInformation.Instance.guideStep <= 3) KBEMgr.Instance.reqEnterScene(2, 0);
                else KBEMgr.Instance.reqEnterScene(1, 0);
            }
        }
        else if (mode == PVPMODE.ladder)
            RoomControl.instance.EnterLadderRoom();
        ChatPanelManager.instance.panelState = ChatPanelState.RoomChat;
        ChatControl.instance.EnterOrLeaveRoom(true);
        // TV
        if (GlobalData.isTVMode) HandleTVBtn(mode, isRoomOwner);
    }

    /// <summary>
    /// Picks the focused button: the match button for an owner, the wait button for a member, and
    /// the cancel button in ladder mode (indexed as TeamLadderFight). For any other mode, curBtn
    /// stays null and teamIndex stays 0.
    /// </summary>
    void HandleTVBtn(PVPMODE mode, bool isRoomOwner)
    {
        tk2dUIItem curBtn = null;
        int teamIndex = 0;
        int sceneIndex = 6;
        if (mode == PVPMODE.normal)
        {
            // 房主，默认选中匹配玩家按钮
            if (isRoomOwner)
            {
                curBtn = RoomControl.instance.matchPlayerBtn;
                teamIndex = (int)TeamUIBtnIndex.MatchPlayer;
            }
            // 房员，提示玩家已加入房间，当前处于等待匹配阶段的使用默认选取配置
            else
            {
                curBtn = RoomControl.instance.waitMatchPlayerBtn;
                teamIndex = (int)TeamUIBtnIndex.WaitMatchPlayer;
            }
        }
        else if (mode == PVPMODE.ladder)
        {
            curBtn = RoomControl.instance.cancelMatchBtn;
            teamIndex = (int)TeamUIBtnIndex.TeamLadderFight;
        }
        TVCtrl_UI.instance.SetCurBtn(curBtn);
        // 美化下配置，不然从过渡界面返回时会出现没有从属按钮的情况
        for (int i = 0; i < 4; i++) TVCtrl_UI.instance.upBarBtnArr.btnArr[i].downBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArr[teamIndex].keyBtn;
    }

    // 告诉服务器要离开组队界面
    public void ReqLeaveRoom()
    {
        // Sends the leave request with the current master dbid, then clears local seats and
        // switches chat back to world chat without waiting for a server reply.
        KBEMgr.Instance.reqLeaveTeam(KBEMgr.Instance.PVPSystem.MasterDBID);
        ClearRoom();
        ChatPanelManager.instance.panelState = ChatPanelState.WorldChat;
        ChatControl.instance.EnterOrLeaveRoom(false);
    }

// 事件响应=========================================================================================
    void onFriendInvite(Dictionary<string, object> friend)
    {
        // Reads the inviter's name and dbid from the event dictionary and forwards them to the
        // invite prompt.
        var playerNickName = friend["name"] as string;
        var playerDbid = Convert.ToInt64(friend["dbid"]);
        ReqHintManager.instance.InviteFriendReq(playerNickName, playerDbid);
    }

    // 组队信息发生变化事件
    void onUpdateRoomPlayer(int msgID, long dbid, List<object> playerInfos)
    {
        // 创建一个以上玩家的房间（第一个进入房间的创建自己的房间，其他人进入）
        switch (msgID)
        {
            // IDs 1, 2 and 7 all fill seats through CreateRoom with the owner dbid. ID 3 removes
            // the listed players. IDs 4 and 10 clear the local room and pass status 3 and 4
            // respectively to onRoomStatus. ID 5 transfers ownership, and IDs 8 and 9 set the
            // matching state. Any other ID is ignored.
            case 1:
                CreateRoom(dbid, playerInfos);
                break;

            case 2:
                CreateRoom(dbid, playerInfos);
                break;

            // 成员离开房间
            case 3:
                PlayersLeaveRoom(playerInfos);
                break;

            // 被踢出房间
            case 4:
                LeaveRoom(dbidOfMe);
                onRoomStatus(3);
                break;

            // 房主离开（房主变更）
            case 5:
                ReplaceRoomOwner(dbid);
                break;

            case 7:
                CreateRoom(dbid, playerInfos);
                break;

            case 8:
                RoomControl.instance.RoomState = ROOMSTATE.isMatching;
                break;

            case 9:
                RoomControl.instance.RoomState = ROOMSTATE.readyMatch;
                break;

            case 10:
                // Besides clearing the room, ID 10 also triggers the back button and requests
                // scene 0 with argument -1.
                LeaveRoom(dbidOfMe);
                onRoomStatus(4);
                UISceneManager.Instance.BackBtnClick();
                KBEMgr.Instance.reqEnterScene(0, -1);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Status 0 switches to the room scene and enters it in normal mode as a non-owner. Statuses
    /// 1–4 show a hint message, and any other value does nothing.
    /// </summary>
    public void onRoomStatus(int status)
    {
        switch (status)
        {
            case 0:
                UISceneManager.Instance.SwitchScene(EScene.pvpRoom);
                instance.ReqEnterRoom(PVPMODE.normal, false);
                break;
            case 1:
                MsgHintManager.instance.CreateMsg("房间已满", null);
                break;
            case 2:
                MsgHintManager.instance.CreateMsg("房间已开始游戏", null);
                break;
            case 3:
                MsgHintManager.instance.CreateMsg("房间已被解散", null);
                break;
            case 4:
                MsgHintManager.instance.CreateMsg("您被房主踢出房间", null);
                break;
            default:
                break;
        }
    }

    // 房主移交
    public void ReplaceRoomOwner(long dbid)
    {
        // 不管游戏阶段，所有人的房主全部变更
        KBEMgr.Instance.PVPSystem.MasterDBID = dbid;
        // MasterDBID is replaced first. When the new owner is the local player, RoomControl
        // switches to owner mode in the normal ready state. Then every seat whose dbid matches is
        // flagged as owner and refreshed.
        if(dbid == dbidOfMe)
        {
            RoomControl.instance.isRoomOwner = true;
            RoomControl.instance.pvpMode = PVPMODE.normal;
            RoomControl.instance.RoomState = ROOMSTATE.readyMatch;
        }
        for (int i = 0; i < roomPlayerObjs.Length; i++)
        {
            if (roomPlayerObjs[i] != null && roomPlayerObjs[i].DBID == dbid)
            {
                roomPlayerObjs[i].isRoomOwner = true;
                roomPlayerObjs[i].InitPlayerInfo();
            }
        }
    }

    // 玩家创建房间
    public void CreateRoom(long dbid, List<object> playersList)
    {
        // Delegates to CreatePlayer, which places the listed players into free seats.
        CreatePlayer(dbid, playersList);
    }

    /// <summary>
    /// For each entry, the seat is freed before the player is removed from PVPSystem. After any
    /// departure, a room that was matching goes back to readyMatch.
    /// </summary>
    public void PlayersLeaveRoom(List<object> playerInfos)
    {
        for (int i = 0; i < playerInfos.Count; i++)
        {
            Dictionary<string, object> playerInfo = playerInfos[i] as Dictionary<string, object>;
            long playerDBID = Convert.ToInt64(playerInfo["dbid"]);
            LeaveRoom(playerDBID);
            KBEMgr.Instance.PVPSystem.PlayerLeave(playerDBID);
        }
        // 如果玩家离开时是匹配的状态
        if (RoomControl.instance.RoomState == ROOMSTATE.isMatching)
        {
            RoomControl.instance.RoomState = ROOMSTATE.readyMatch;
        }
    }

    // 玩家离开房间
    public void LeaveRoom(long dbid)
    {
        // 自己离开房间
        if (dbid == dbidOfMe)
        {
            // When the local player leaves, every occupied seat is freed, its background is reset,
            // and RoomControl.ExitRoom runs. For anyone else, only seats with that dbid are freed.
            for (int i = 0; i < roomPlayerObjs.Length; i++)
                if (roomPlayerObjs[i] != null)
                {
                    RecoveryPlayerObj(i);
                    roomPlayerPos[i].FindChild("BG").GetComponent<tk2dSprite>().SetSprite("CharacterBG_0");
                }
            RoomControl.instance.ExitRoom();
        }
        // 他人离开房间
        else
            for (int i = 0; i < roomPlayerObjs.Length; i++)
                if (roomPlayerObjs[i] != null && roomPlayerObjs[i].DBID == dbid)
                {
                    RecoveryPlayerObj(i);
                    roomPlayerPos[i].FindChild("BG").GetComponent<tk2dSprite>().SetSprite("CharacterBG_0");
                }
        // In TV mode the navigation table is rebuilt after every leave. Focus moves to the match
        // button only when another player left and the room state is not PlayerLogout.
        if (GlobalData.isTVMode)
        {
            HandleBtnLinkForTV();
            if (dbid != dbidOfMe && RoomControl.instance.RoomState != ROOMSTATE.PlayerLogout)
                TVCtrl_UI.instance.SetCurBtn(RoomControl.instance.matchPlayerBtn);
        }
    }

    // 对玩家进来的时候进行检测（只需要检测自己是否在这个房间即可）
    public void CheckRoomFriend(FriendData friendData)
    {
        // Only the first seat with the matching dbid gets the friend flag. InitPlayerInfo is not
        // called here.
        for (int i = 0; i < roomPlayerObjs.Length; i++)
        {
            if (roomPlayerObjs[i] != null && roomPlayerObjs[i].DBID == friendData.dbID)
            {
                roomPlayerObjs[i].isFriend = true;
                return;
            }
        }
    }

    public string GetRoomPlayerName(int plot)
    {
        // Returns null for an empty seat. plot must be 0–3; any other value makes the array access
        // throw IndexOutOfRangeException.
        if (roomPlayerObjs[plot] != null)
        {
            return roomPlayerObjs[plot].playerName;
        }
        else
        {
            return null;
        }
    }

    public RoomPlayerObj GetRoomPlayerObj(int plot)
    {
        // Same rules as GetRoomPlayerName: null for an empty seat and an exception for a plot
        // outside 0–3.
        if (roomPlayerObjs[plot] != null)
        {
            return roomPlayerObjs[plot];
        }
        else
        {
            return null;
        }
    }

    // 通过dbid获取玩家的plot
    public int GetPlotByDbid(long dbid)
    {
        // Returns the stored roomPlot of the first seat with the given dbid. When no seat matches,
        // it returns 0, which is the same value as seat 0.
        for (int i = 0; i < roomPlayerObjs.Length; i++)
        {
            if (roomPlayerObjs[i] != null && roomPlayerObjs[i].DBID == dbid)
            {
                return roomPlayerObjs[i].roomPlot;
            }
        }
        return 0;
    }

    // 获取房主的Dbid （玩家登出重连后会使用）
    public long GetRoomOwnerDbid()
    {
        // Returns the dbid of the first seat, in index order, whose owner flag is set, or 0 when
        // no seat has the flag.
        for (int i = 0; i < roomPlayerObjs.Length; i++)
            if (roomPlayerObjs[i] != null && roomPlayerObjs[i].isRoomOwner)
                return roomPlayerObjs[i].DBID;
        return 0;
    }

    // =============================================================================================================
    public void ChangeRoomState(ROOMSTATE state)
    {
        // The camera changes state first, then each occupied seat receives the same state.
        Camera3DCtrl.instance.ChangeState(state);
        for (int i = 0; i < roomPlayerObjs.Length; i++)
            if (roomPlayerObjs[i] != null)
                roomPlayerObjs[i].SetState(state);
    }
}
