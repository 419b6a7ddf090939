using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>The friend match, the arena and the PVP race, reached from the main hall as the player does.</summary>
public class MatchTests : GameTest
{
    public MatchTests()
    {
        // The game's own setting (GlobalData): the lobby is driven by the TV remote's links.
        GlobalData.isTVMode = true;
    }

    static long MyDbid
    {
        get { return System.Convert.ToInt64(Player.getDefinedProperty("dbid")); }
    }

    /// <summary>The server's push of the friend list at login.</summary>
    static System.Action FriendList(params Dictionary<string, object>[] friends)
    {
        return () => GameServer.CallClient(Player, "onFriendListResp", new Dictionary<string, object> { { "values", new List<object>(friends) } }, 0);
    }

    static Dictionary<string, object> RoomPlayer(long dbid, string name)
    {
        return new Dictionary<string, object>
        {
            { "dbid", dbid }, { "name", name }, { "level", 5 }, { "point", 120 }, { "ailevel", 0 }, { "headImg", "CharacterHead_1" },
            { "gameLastWinCount", 2 }, { "character", "1,5,1,0,0,0,0,1,1,1" }, { "mount", "1,1,1" },
        };
    }

    static void UpdateRoom(int msgID, long owner, params Dictionary<string, object>[] players)
    {
        GameServer.CallClient(Player, "onUpdateRoomPlayer", msgID, owner, new Dictionary<string, object> { { "values", new List<object>(players) } });
        EngineHost.RunFrames(3);
    }

    static string Last(string method, int arg)
    {
        GameServer.Call c = GameServer.Calls.FindLast(x => x.Method == method);
        return c == null ? null : System.Convert.ToString(c.Args[arg]);
    }

    [Fact]
    public void FriendMatchOpensARoomInvitesAFriendAndStartsTheGame()
    {
        EnterHall(FriendList(Friend(20001, "pal")));
        MainSceneManager.instance.NormalModeBtn.Tap();
        Assert.Equal("2", Last("reqUseEvent", 0));
        AnswerEvent(1);
        Assert.Equal(EScene.pvpRoom, UISceneManager.Instance.curScene);
        Assert.Equal("1", Last("reqEnterScene", 0));

        UpdateRoom(1, MyDbid, RoomPlayer(MyDbid, "me"));
        RoomPlayerObj mine = RoomPlayerManager.instance.GetRoomPlayerObj(0);
        Assert.True(mine.isRoomOwner && mine.isPlayer);
        Assert.Equal("me", mine.playerNameText.text);

        // Invite the friend from the room: tick the friend in the picker and send.
        RoomControl.instance.inviteFriendBtn.Tap();
        EngineHost.RunFrames(3);
        FriendInviteManager.instance.GetInviteList()[0].frameBtn.Tap();
        FriendInviteManager.instance.inviteSendBtn.Tap();
        Assert.Equal("20001", Last("reqAddFriendToTeam", 0));
        UpdateRoom(2, MyDbid, RoomPlayer(20001, "pal"));
        Assert.Equal("pal", RoomPlayerManager.instance.GetRoomPlayerName(1));
        Assert.True(RoomPlayerManager.instance.GetRoomPlayerObj(1).isFriend);
        // Tapping the friend's racer pokes them: the room's chat carries the poke of the racer in place 1.
        RoomPlayerManager.instance.GetRoomPlayerObj(1).roleObj.HeadButton.Tap();
        Assert.Equal("4", Last("reqSendMessage", 0));
        Assert.StartsWith(":/CC_1", Last("reqSendMessage", 2));

        RoomControl.instance.matchPlayerBtn.Tap();
        Assert.Equal(MyDbid + ",0", Last("reqMatch", 0) + "," + Last("reqMatch", 1));
        Assert.Equal(ROOMSTATE.isMatching, RoomControl.instance.RoomState);
        GameServer.CallClient(Player, "onRoomCallBack", 8, MyDbid + ",20001;1,2,3,77");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "PVPLoadingScene", 600));
        Assert.Equal(GameModeType.PVPNormal, GlobalData.gameModeType);
        Assert.Equal(77, GlobalData.seed);
    }

    static Dictionary<string, object> Friend(long dbid, string name)
    {
        return new Dictionary<string, object> { { "dbid", dbid }, { "name", name }, { "level", 5 }, { "state", 1 }, { "giftTime", 0 }, { "headImg", "CharacterHead_1" } };
    }

    [Fact]
    public void ArenaPaysTheEntryFeeMatchesAndStartsTheLadderGame()
    {
        EnterHall();
        GameServer.CallClient(Player, "onGold", (uint)500);
        GameServer.CallClient(Player, "onPvpAllGameParam", Modes(Mode(7, "金币赛", 1, 100, 1), Mode(8, "钻石赛", 2, 10, 0)));
        MainSceneManager.instance.LadderModeBtn.Tap();
        EngineHost.RunSeconds(1);
        Assert.True(PVPOptionMgr.instance.isOpen);
        PVPOptionItem coinMode = PVPOptionMgr.instance.optionList[0];
        Assert.Equal("金币赛", coinMode.optionNameText.text);

        coinMode.enterBtn.Tap();
        Assert.Equal("1:1:100", Last("reqUseEvent", 0));
        AnswerEvent(1);
        Assert.Equal("1,7", Last("reqEnterScene", 0) + "," + Last("reqEnterScene", 1));
        GameServer.CallClient(Player, "onPvpStartFailure", 0);
        EngineHost.RunFrames(5);
        Assert.Equal(EScene.pvpRoom, UISceneManager.Instance.curScene);
        Assert.False(PVPOptionMgr.instance.isOpen);
        Assert.Equal(PVPMODE.ladder, RoomControl.instance.pvpMode);
        Assert.Equal(ROOMSTATE.isMatching, RoomControl.instance.RoomState);
        Assert.Equal("金币赛", RoomControl.instance.gameNameText.text);

        UpdateRoom(1, 2, RoomPlayer(2, "robot"), RoomPlayer(MyDbid, "me"));
        GameServer.CallClient(Player, "onRoomCallBack", 8, "2," + MyDbid + ";0,1,1,5");
        EngineHost.RunFrames(3);
        // The entry fee is paid once the match is made: 100 coins of 500.
        Assert.Equal("100,400", Last("reqUseGold", 0) + "," + Last("reqUseGold", 1));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "PVPLoadingScene", 600));
        Assert.Equal(GameModeType.PVPLadder, GlobalData.gameModeType);
    }

    [Fact]
    public void AMemberJoinsByInviteWaitsForTheOwnerAndTakesOverWhenTheOwnerLeaves()
    {
        EnterHall(FriendList(Friend(20001, "host")));
        GameServer.CallClient(Player, "onEnergy", (uint)10);
        GameServer.CallClient(Player, "onFriendInvite", new Dictionary<string, object> { { "dbid", 20001L }, { "name", "host" } }, 0);
        EngineHost.RunFrames(3);
        ReqHint invite = ReqHintManager.instance.GetHintList()[0];
        Assert.Contains("host", invite.msgText.text);
        invite.acceptBtn.Tap();
        Assert.Equal("2,20001", Last("reqResFriendInvite", 0) + "," + Last("reqResFriendInvite", 1));

        // The server seats this client in the host's room: a member waits, cannot match, kick or go back.
        UpdateRoom(7, 20001, RoomPlayer(20001, "host"), RoomPlayer(MyDbid, "me"), RoomPlayer(20002, "other"));
        RoomControl room = RoomControl.instance;
        Assert.Equal(EScene.pvpRoom, UISceneManager.Instance.curScene);
        Assert.False(room.isRoomOwner);
        Assert.False(room.RoomOwnerBtnContent.activeSelf);
        Assert.True(room.waitRoomOwnerMatchHint.activeSelf);
        Assert.False(UpBarManager.instance.BackBtn.gameObject.activeSelf);
        RoomPlayerObj host = RoomPlayerManager.instance.GetRoomPlayerObj(0), other = RoomPlayerManager.instance.GetRoomPlayerObj(2);
        Assert.True(host.isRoomOwner && host.roomOwnerSprite.renderer.enabled);
        Assert.False(other.kickFriendBtn.transform.parent.gameObject.activeSelf);
        Assert.DoesNotContain(GameServer.Calls, c => c.Method == "reqEnterScene" && (int)c.Args[0] == 1);

        // The owner leaves: this client becomes the owner and may kick the other member.
        UpdateRoom(3, 20001, RoomPlayer(20001, "host"));
        UpdateRoom(5, MyDbid);
        Assert.Null(RoomPlayerManager.instance.GetRoomPlayerObj(0));
        Assert.True(room.isRoomOwner && room.RoomOwnerBtnContent.activeSelf);
        Assert.Equal(MyDbid, KBEMgr.Instance.PVPSystem.MasterDBID);
        Assert.True(other.kickFriendBtn.transform.parent.gameObject.activeSelf);
        other.kickFriendBtn.Tap();
        Assert.Equal("20002", Last("reqSubFriendToTeam", 0));

        // The new owner goes back: the team is left and the room emptied.
        Assert.True(UpBarManager.instance.BackBtn.gameObject.activeSelf);
        UpBarManager.instance.BackBtn.Tap();
        EngineHost.RunFrames(3);
        Assert.Equal(MyDbid.ToString(), Last("reqLeaveTeam", 0));
        Assert.Equal(EScene.main, UISceneManager.Instance.curScene);
        Assert.Equal(new string[4], Names());
    }

    [Fact]
    public void AFullRoomSeatsFourAndAJoinerTakesTheSeatALeaverFreed()
    {
        EnterHall();
        MainSceneManager.instance.NormalModeBtn.Tap();
        AnswerEvent(1);
        UpdateRoom(1, MyDbid, RoomPlayer(MyDbid, "me"));
        UpdateRoom(2, MyDbid, RoomPlayer(20001, "a"));
        UpdateRoom(2, MyDbid, RoomPlayer(20002, "b"), RoomPlayer(20003, "c"));
        Assert.Equal(new[] { "me", "a", "b", "c" }, Names());
        Assert.Equal(4, KBEMgr.Instance.PVPSystem.mPlayers.Count);

        // A member leaves while the owner is matching: the match stops and the seat is free again.
        RoomControl.instance.matchPlayerBtn.Tap();
        UpdateRoom(3, MyDbid, RoomPlayer(20002, "b"));
        Assert.Equal(new[] { "me", "a", null, "c" }, Names());
        Assert.Equal(ROOMSTATE.readyMatch, RoomControl.instance.RoomState);
        UpdateRoom(2, MyDbid, RoomPlayer(20004, "d"));
        Assert.Equal(new[] { "me", "a", "d", "c" }, Names());
        Assert.Equal(2, RoomPlayerManager.instance.GetPlotByDbid(20004));
    }

    static string[] Names()
    {
        string[] names = new string[4];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = RoomPlayerManager.instance.GetRoomPlayerName(i);
        }
        return names;
    }

    [Fact]
    public void AFailedArenaEntryShowsWhyAndLeavesTheRoomClosed()
    {
        EnterHall();
        GameServer.CallClient(Player, "onPvpAllGameParam", Modes(Mode(7, "金币赛", 1, 100, 1)));
        MainSceneManager.instance.LadderModeBtn.Tap();
        EngineHost.RunSeconds(1);

        // Not enough coin: the purchase popup says so, and its button leads to the shop's coin page.
        PVPOptionMgr.instance.optionList[0].enterBtn.Tap();
        AnswerEvent(3);
        Assert.True(BuyHint.instance.isOpen);
        Assert.Equal(" 金币不足！", BuyHint.instance.windows_fail.transform.FindChild("InfoText").GetComponent<EasyFontTextMesh>().text);
        Assert.Equal(EScene.main, UISceneManager.Instance.curScene);
        BuyHint.instance.btn_fail.Tap();
        EngineHost.RunFrames(5);
        Assert.False(PVPOptionMgr.instance.isOpen);
        Assert.Equal(EScene.shop, UISceneManager.Instance.curScene);

        // Paid, but the server does not start the mode: a hint, and no room.
        MainSceneManager.instance.LadderModeBtn.Tap();
        EngineHost.RunSeconds(1);
        PVPOptionMgr.instance.optionList[0].enterBtn.Tap();
        AnswerEvent(1);
        GameServer.CallClient(Player, "onPvpStartFailure", 2);
        EngineHost.RunFrames(5);
        Assert.Equal("此模式尚未开启！", LastHint());
        Assert.Equal(EScene.main, UISceneManager.Instance.curScene);
        Assert.Equal(0, CallsOf("reqUseGold"));
    }

    static string LastHint()
    {
        Transform hints = UIHintManager.instance.transform;
        return hints.childCount == 0 ? null : hints.GetChild(hints.childCount - 1).GetComponent<UIHint>().hintStr;
    }

    static Dictionary<string, object> Modes(params Dictionary<string, object>[] modes)
    {
        return new Dictionary<string, object> { { "values", new List<object>(modes) } };
    }

    static Dictionary<string, object> Mode(int id, string name, int entryType, int fee, int open)
    {
        return new Dictionary<string, object>
        {
            { "nGameID", id }, { "nEnabledRecommend", 0 }, { "nPlayMode", 1 }, { "nEntryType", entryType }, { "nEntryFee", fee }, { "nBorderType", 0 },
            { "nStartType", 0 }, { "nGameOpen", open }, { "sGameName", name }, { "sStartValues", "" }, { "sStartInfo", "四人竞速" }, { "sAwardValues", "1:200,2:5" },
        };
    }

    /// <summary>From the main hall to the start of a friend match's race against "pal" (a remote player, dbid 20001,
    /// whose Account the server drives): the room, the match, the loading and both racers ready.</summary>
    static Account RaceAgainstPal()
    {
        EnterHall(FriendList(Friend(20001, "pal")));
        MainSceneManager.instance.NormalModeBtn.Tap();
        AnswerEvent(1);
        UpdateRoom(1, MyDbid, RoomPlayer(MyDbid, "me"), RoomPlayer(20001, "pal"));
        RoomControl.instance.matchPlayerBtn.Tap();
        GameServer.CallClient(Player, "onRoomCallBack", 8, MyDbid + ",20001;1,2,3,77");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "PVPLoadingScene", 600));
        Account pal = new Account { id = 99, className = "Account" };

        // Loading: this client reports its progress, the room's progress shows on the cards.
        EngineHost.RunSeconds(1);
        Assert.StartsWith(MyDbid + ",", Last("reqTriggerRoomEvent", 3));
        GameServer.CallClient(pal, "onTriggerRoomEvent", 9, -1, "20001,60", -1);
        EngineHost.RunSeconds(1);
        Assert.Equal("60%", PVPLoadCreateCharacter.instance.transform.FindChild("Players/Row/Pos_1").GetComponentInChildren<PVPLoadPlayerObj>().progressText.text);
        GameServer.CallClient(Player, "onRoomCallBack", 10, "");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "GameScene", 600));

        // Each client's racer is ready ("plot,dbid"), then every player has joined ("dbid"), then the game begins.
        EngineHost.RunFrames(5);
        Assert.Equal("11,0," + MyDbid, Last("reqTriggerRoomEvent", 0) + "," + Last("reqTriggerRoomEvent", 3));
        GameServer.CallClient(Player, "onTriggerRoomEvent", 11, -1, "0," + MyDbid, -1);
        GameServer.CallClient(pal, "onTriggerRoomEvent", 11, -1, "1,20001", -1);
        EngineHost.RunFrames(3);
        Assert.Equal("12," + MyDbid, Last("reqTriggerRoomEvent", 0) + "," + Last("reqTriggerRoomEvent", 3));
        GameServer.CallClient(Player, "onTriggerRoomEvent", 12, -1, MyDbid.ToString(), -1);
        GameServer.CallClient(pal, "onTriggerRoomEvent", 12, -1, "20001", -1);
        EngineHost.RunFrames(3);
        Assert.Equal("17", Last("reqTriggerRoomEvent", 0));
        GameServer.CallClient(Player, "onTriggerRoomEvent", 17, 0, "20001", -1);
        return pal;
    }

    /// <summary>The server's echo of a racer's finish (event 13) with the place and win streak it adds.</summary>
    static void Finish(Account on, long dbid, float time, int rank)
    {
        string pos = KBEMgr.Instance.tomato.PosToString(Vector3.right * 300), vel = KBEMgr.Instance.tomato.PosToString(Vector3.zero);
        GameServer.CallClient(on, "onTriggerRoomEvent", 13, (int)dbid, dbid + "," + pos + "," + vel + "," + time + "," + rank + ",1", -2);
    }

    static List<PVPPlayerResultBar> ResultBars()
    {
        List<PVPPlayerResultBar> bars = new List<PVPPlayerResultBar>();
        Transform list = PVPEndStat.instance.transform.FindChild("Panel/MainInfo");
        for (int i = 0; i < list.childCount; i++)
        {
            bars.Add(list.GetChild(i).GetComponent<PVPPlayerResultBar>());
        }
        return bars;
    }

    [Fact]
    public void PVPRaceLoadsWithTheRoomRacesARemotePlayerAndShowsTheResult()
    {
        Account pal = RaceAgainstPal();
        EngineHost.RunSeconds(3.2f);

        // The remote racer is driven by the server: a position well ahead moves it there.
        Transform palRacer = pal.renderObj.transform;
        Assert.NotNull(palRacer.GetComponent<CharacterControlOfServerPlayer>());
        Vector3 ahead = palRacer.position + Vector3.right * 20;
        GameServer.CallClient(pal, "onTriggerEvent", 18, 20001, KBEMgr.Instance.tomato.PosToString(ahead), 5f);
        EngineHost.RunFrames(2);
        Assert.True(palRacer.position.x >= ahead.x - 0.5f, "the remote racer is not racing: " + palRacer.position);

        // It rides the mount the room gives it (an alpaca) when the server says it calls it.
        Character palCharacter = palRacer.GetComponent<Character>();
        Assert.Equal(MOUNTID.Alpaca, palCharacter.characterAttribute.mountID);
        GameServer.CallClient(pal, "onTriggerEvent", 4, 20001, "1", 5f);
        EngineHost.RunFrames(2);
        Assert.True(palCharacter.isMount);
        Assert.NotNull(palRacer.GetComponentInChildren<AlpacaCrol>());

        // Both finish, pal first; the server ends the race with each one's rewards in place order.
        Finish(pal, 20001, 30.5f, 1);
        Finish(Player, MyDbid, 32f, 2);
        GameServer.CallClient(Player, "onRoomCallBack", 14, "20001," + MyDbid + ";4:100,7:20;4:50,7:10");
        EngineHost.RunSeconds(15);
        Assert.True(PVPEndStat.instance.panel.gameObject.activeSelf);
        List<PVPPlayerResultBar> bars = ResultBars();
        Assert.Equal(new[] { "pal:1", "me:2" }, bars.ConvertAll(b => b.nameText.text + ":" + b.rank).ToArray());
        Assert.True(bars[1].isMe);
        Assert.Equal(50, bars[1].awardList[0].awardNum);
        Assert.Equal("00:32:00", bars[1].timeText.text);

        // The TV remote's cursor waits on the confirm button; OK leaves the race.
        Assert.Same(PVPEndStat.instance.confirmBtn_s.transform, TVCtrl_Game.instance.TVCursorTrans.parent);
        Key(KeyCode.Return);
        Assert.Equal(1, CallsOf("reqLeaveGameScene"));
    }

    [Fact]
    public void PVPResultRanksARacerWhoDidNotFinishByTheServersOrder()
    {
        Account pal = RaceAgainstPal();
        EngineHost.RunSeconds(3.2f);
        AccountInformation.Instance.guideStep = 30;
        int wins = AccountInformation.Instance.guidePvpNormalWin;

        // Only this client's racer finishes; when the server's countdown ends, pal is placed second, unfinished.
        Finish(Player, MyDbid, 32f, 1);
        GameServer.CallClient(Player, "onRoomCallBack", 14, MyDbid + ",20001;4:100,7:20;4:30,7:5");
        EngineHost.RunSeconds(15);
        List<PVPPlayerResultBar> bars = ResultBars();
        Assert.Equal(new[] { "me:1", "pal:2" }, bars.ConvertAll(b => b.nameText.text + ":" + b.rank).ToArray());
        Assert.Equal("未完成", bars[1].timeText.text);
        Assert.Equal(30, bars[1].awardList[0].awardNum);
        // A place in the first two during the guide's PVP steps counts toward opening the arena.
        Assert.Equal(wins + 1, AccountInformation.Instance.guidePvpNormalWin);
        AccountInformation.Instance.guideStep = 44;
    }
}
