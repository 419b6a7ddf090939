using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>Friends, chat, mail and ranks, reached from the main hall as the player does.</summary>
public class SocialTests : GameTest
{
    public SocialTests()
    {
        // TV mode stays on for every test, so entering the hall also builds the remote's scene
        // links that the rank test checks.
        GlobalData.isTVMode = true;
        // A fresh game has no friends, mails, chat or ranks yet.
        FriendSystem.Init();
        MailSystem.Init();
        RankSystem.Init();
        ChatSystem.worldChatList.Clear();
        ChatSystem.friendChatList.Clear();
        ChatSystem.hasUnReadMSGFrmFrd = false;
        // EngineHost.Reset drops the last test's behaviours without OnDisable, so they would stay on the game's
        // static events (a fresh game has none there).
        foreach (System.Type t in new[] { typeof(FriendSystem), typeof(ChatSystem), typeof(MailSystem), typeof(RankSystem), typeof(FriendManager), typeof(FriendInviteManager), typeof(UITextInput_zh) })
        {
            // Static fields public or not, since a handler left by an earlier test would run twice
            // or reach destroyed objects.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Only delegate-typed fields (events and callbacks) are cleared. Lists and flags
                // keep the values reset above.
                if (typeof(System.Delegate).IsAssignableFrom(f.FieldType))
                {
                    // A null target sets a static field.
                    f.SetValue(null, null);
                }
            }
        }
    }

    static long MyDbid
    {
        // Convert accepts the property whether it is stored as int or long, so it compares equal
        // to the long dbids used in the rank data.
        get { return System.Convert.ToInt64(Player.getDefinedProperty("dbid")); }
    }

    static void Server(string method, params object[] args)
    {
        // Fails the test if the client does not accept the server call, so a mistyped method name
        // cannot pass unnoticed.
        Assert.True(GameServer.CallClient(Player, method, args));
        // Three frames let the handlers and the panels they open update before the caller asserts.
        EngineHost.RunFrames(3);
    }

    static Dictionary<string, object> Values(params object[] items)
    {
        // The server sends each list wrapped under a "values" key.
        return new Dictionary<string, object> { { "values", new List<object>(items) } };
    }

    static Dictionary<string, object> Friend(long dbid, string name, int state, int offlineTime = 0)
    {
        return new Dictionary<string, object> { { "dbid", dbid }, { "name", name }, { "level", 5 }, { "state", state }, { "offlineTime", offlineTime }, { "giftTime", 0 } };
    }

    static object[] LastArgs(string method)
    {
        // Only the latest call of that name is checked. Earlier calls are ignored.
        GameServer.Call c = GameServer.Calls.FindLast(x => x.Method == method);
        Assert.NotNull(c);
        return c.Args;
    }

    /// <summary>The components T shown (active) directly under parent.</summary>
    static List<T> Shown<T>(Transform parent) where T : Component
    {
        // Only direct children count, and hidden ones are skipped, so pooled rows that were
        // switched off never appear.
        return parent.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.GetComponent<T>() != null).Select(t => t.GetComponent<T>()).ToList();
    }

    static List<string> Hints()
    {
        return Shown<UIHint>(UIHintManager.instance.transform).Select(h => h.hintStr).ToList();
    }

    static List<string> Msgs()
    {
        return Shown<MsgHint>(MsgHintManager.instance.transform).Select(m => m.transform.FindChild("MsgText").GetComponent<TextMesh>().text).ToList();
    }

    static List<string> FriendNames()
    {
        return FriendManager.instance.GetFriendBarList().Select(b => b.nameText.text).ToList();
    }

    [Fact]
    public void FriendButtonOpensThePanelWithTheServersFriendList()
    {
        // The server sends Cat before Bob, but online friends list first; "1/2" is online over
        // total.
        EnterHall(() => Server("onFriendListResp", Values(Friend(20003, "Cat", 0, 100), Friend(20002, "Bob", 1)), 0));
        MainSceneManager.instance.FriendBtn.Tap();
        EngineHost.RunFrames(30);
        Assert.True(FriendPanelControl.instance.isOpen);
        Assert.Equal(new[] { "Bob", "Cat" }, FriendNames());
        Assert.Equal("1/2", FriendManager.instance.friendOnlineStateText.text);
    }

    [Fact]
    public void SearchingANameAndTappingAddAsksTheServerToAddThatPlayer()
    {
        EnterHall();
        MainSceneManager.instance.FriendBtn.Tap();
        FriendPanelControl.instance.panelSwitchBtns[(int)FriendMode.Add].Tap();
        FriendAddManager.instance.searchInput.Text = "Bob";
        FriendAddManager.instance.searchBtn.Tap();
        // The search goes out with 0 before the typed name.
        Assert.Equal(new object[] { 0L, "Bob" }, LastArgs("reqFriendResearch"));

        Server("onFriendResearchReqResp", Values(Friend(20002, "Bob", 1)));
        FriendAddBar bar = Assert.Single(FriendAddManager.instance.GetFriendAddList());
        Assert.Equal("Bob", bar.nameText.text);
        bar.checkBtn.Tap();
        Assert.Equal(new object[] { 20002L }, LastArgs("reqFriendAdd"));
        Assert.Contains("已发送加好友消息！", Hints());

        // Bob accepts: the server adds him to the list.
        Server("onFriendListAddResp", Values(Friend(20002, "Bob", 1)), 0);
        Assert.Equal(new[] { "Bob" }, FriendNames());
        Assert.Contains(Msgs(), m => m.Contains("已成为好友"));
    }

    [Fact]
    public void AcceptingAFriendRequestPopupAddsTheRequester()
    {
        EnterHall();
        Server("onFriendRecvBeAddResp", Values(new Dictionary<string, object> { { "dbid", 20004L }, { "name", "Amy" }, { "level", 3 } }));
        ReqHint popup = Assert.Single(Shown<ReqHint>(ReqHintManager.instance.transform));
        Assert.Contains("Amy", popup.msgText.text);
        Assert.Contains("请求添加好友", popup.msgText.text);
        popup.acceptBtn.Tap();
        Assert.Equal(new object[] { 20004L }, LastArgs("reqFriendAccept"));
        Assert.Empty(FriendSystem.friendApplyList);

        Server("onFriendListAddResp", Values(Friend(20004, "Amy", 1)), 0);
        Assert.Equal(new[] { "Amy" }, FriendNames());
    }

    static List<string> ChatLines(int list)
    {
        return ChatControl.instance.GetChatBarListArr(list).Select(b => b.charText.text).ToList();
    }

    [Fact]
    public void WorldChatSendsTheTypedTextAndShowsTheServersMessages()
    {
        EnterHall();
        ChatMsgPanel.instance.ChatBtn.Tap();
        EngineHost.RunFrames(3);
        Assert.True(ChatPanelManager.instance.isShowPanel);
        ChatPanelManager.instance.changePanelBtns[(int)ChatType.WrdChat].Tap();
        ChatControl.instance.chatTextInput.Text = "hello";
        ChatControl.instance.sendBtn.Tap();
        // Channel 2 is the same one the server's onShowText uses below for world chat.
        Assert.Equal(new object[] { 2, 0L, "hello" }, LastArgs("reqSendMessage"));
        Assert.Equal("", ChatControl.instance.chatTextInput.Text);

        // The world channel comes back to everyone in it, the sender too.
        Server("onShowText", 2, "Bob,20002", "hi all");
        List<string> lines = ChatLines((int)ChatType.WrdChat);
        Assert.Single(lines);
        Assert.Contains("Bob", lines[0]);
        Assert.Contains("hi all", lines[0]);
        // The small list shown while the panel is closed has it too.
        Assert.Single(ChatLines(3 + (int)ChatType.WrdChat));
    }

    static Dictionary<string, object> Mail(long id, string title, string attachment)
    {
        return new Dictionary<string, object>
        {
            { "id", id }, { "state", 0 }, { "reason", (int)MailSource.sys }, { "title", title }, { "text", "Thanks for playing" },
            { "time", 1700000000 }, { "timeout", 1800000000 }, { "from_name", "GM" }, { "attachment", attachment },
        };
    }

    /// <summary>The player opens the mail screen from the main hall and the first system mail in it.</summary>
    static SysMailBar OpenFirstMail()
    {
        MainSceneManager.instance.MailBtn.Tap();
        EngineHost.RunFrames(3);
        Assert.Equal(EScene.mail, UISceneManager.Instance.curScene);
        MailBarBase bar = MailManager.instance.MailPanels[0].GetMailList()[0];
        bar.checkBtn.Tap();
        Assert.True(MailManager.instance.InfoPanelOfSys.activeSelf);
        return (SysMailBar)bar;
    }

    [Fact]
    public void ClaimingAMailsAttachmentThroughMailManagerCreditsTheAward()
    {
        EnterHall(() => Server("onMailInfoReq", Values(Mail(7, "Gift", "{\"1\":100}"))));
        int coin = AccountInformation.Instance.Coin;
        SysMailBar bar = OpenFirstMail();
        Assert.Equal("Gift", bar.mailTitleText.text);
        // The attachment "{\"1\":100}" gives one award slot, Award_0, showing 100.
        Assert.Equal("100", bar.transform.FindChild("AwardPanel/Award_0/Num").GetComponent<EasyFontTextMesh>().text);
        Assert.Equal("Thanks for playing", MailManager.instance.sysInfoContentText.text);
        MailManager.instance.sysInfoGetBtn.Tap();
        Assert.Equal(new object[] { 7L }, LastArgs("reqMailRead"));

        // Result 0 is a successful claim; the failed-claim test sends 1.
        Server("onMailReadReq", new Dictionary<string, object> { { "id", 7L } }, (ushort)0);
        Assert.Empty(MailManager.instance.MailPanels[0].GetMailList());
        Assert.Empty(MailSystem.sysMailList);
        Assert.True(GetAwardManager.instance.isOpen);
        // The coin credit sends -100 with the new total, e.g. 500 coins before gives [-100, 600].
        Assert.Equal(new object[] { -100, coin + 100 }, LastArgs("reqUseGold"));
    }

    static Dictionary<string, object> Ranked(long dbid, string name, int rank, int score)
    {
        return new Dictionary<string, object> { { "dbid", dbid }, { "name", name }, { "rank", rank }, { "score", score }, { "level", 9 } };
    }

    static List<string> RankNames(RankScollBase list)
    {
        return list.GetRankBarList().Select(b => ((GradeRankBar)b).nameText.text).ToList();
    }

    [Fact]
    public void ServerBroadcastsScrollThroughTheMarqueeAndLeaveIt()
    {
        // A fresh game's start of the first line (each lobby that starts moves it by the screen's offset).
        RollingMgr.initX = 6.0f;
        EnterHall();
        RollingMgr marquee = RollingMgr.instance;
        Server("onShowText", 5, "", "今晚维护");
        Server("onShowText", 6, "", "恭喜Bob获得坐骑&name:Bob&award:坐骑");
        RollingBar bar = Shown<RollingBar>(marquee.barContent).Single();
        Assert.Equal("今晚维护", bar.text.text);
        // The second line colours the name and the award it names.
        Assert.Equal("恭喜<color=#aeff00>Bob</color>获得<color=#ff6df3>坐骑</color>", Shown<RollingBar2>(marquee.bar2Content).Single().text.text);
        Assert.True(marquee.barBg.gameObject.activeSelf && marquee.bar2Bg.gameObject.activeSelf);

        float x = bar.transform.localPosition.x;
        EngineHost.RunSeconds(1);
        Assert.True(bar.transform.localPosition.x < x);
        // Once both lines have scrolled out, the marquee hides and nothing waits to be shown.
        Assert.True(EngineHost.RunUntil(() => !marquee.barBg.gameObject.activeSelf && !marquee.bar2Bg.gameObject.activeSelf, 60 * 20));
        Assert.Empty(RollingMgr.msgList);
        Assert.Empty(RollingMgr.msg2List);
    }

    [Fact]
    public void TheSignatureTypedInTheProfileIsSavedAsItCloses()
    {
        EnterHall();
        UpBarManager.instance.HeadBtn.Tap();
        EngineHost.RunSeconds(0.5f);
        UserInfoManager profile = UserInfoManager.instance;
        Assert.True(profile.isOpen);
        profile.textInput.Text = "see you on the track";
        Assert.Equal("see you on the track", profile.PersonalSignatureText.text);
        profile.CloseBtn.Tap();
        EngineHost.RunSeconds(0.5f);
        Assert.False(profile.isOpen);
        Assert.Equal(new object[] { "see you on the track" }, LastArgs("reqSetSignature"));
    }

    [Fact]
    public void RankScreenAsksForTheListsAndShowsTheServersLadder()
    {
        EnterHall();
        // The remote's links of the rank lists and windows, the reward windows too, are made as the hall starts.
        Assert.NotNull(TVCtrl_UI.instance.scenesArr[7].btnArrs[(int)RankType.PlayerLadderAward]);
        Assert.NotNull(TVCtrl_UI.instance.scenesArr[7].btnArrs[(int)RankType.PlayerWeeklyAward]);
        // Calls from entering the hall are cleared so only those made by opening the rank screen
        // are counted.
        GameServer.Calls.Clear();
        MainSceneManager.instance.RankBtn.Tap();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(EScene.rank, UISceneManager.Instance.curScene);
        string[] asked = GameServer.Calls.Where(c => c.Method == "reqGetRankData").Select(c => string.Join(",", c.Args)).ToArray();
        // The six requests are compared in order, so changing the order in which the rank screen
        // asks breaks this.
        Assert.Equal(new[] { "0,0,0", "1,0,0", "0,1,0", "1,1,0", "0,0,1", "1,0,1" }, asked);

        Server("onGetRankData", 0, 0, 0, Values(Ranked(20002, "Bob", 0, 1500), Ranked(MyDbid, "me", 4, 1200)));
        Server("onRankCallBack", 0, 0, 0, "4,0,1200");
        RankManager rank = RankManager.instance;
        Assert.Equal(new[] { "Bob", "me" }, RankNames(rank.rankPanels[0]));
        // The server's rank 4 is shown as 5, one higher.
        Assert.Equal("5", ((GradeRankBar)rank.rankPanels[0].GetRankBarList()[1]).rankText.text);
        Assert.Equal("5", rank.curRankText.text);
        Assert.Equal("1200", rank.myCreditText.text);
    }

    [Fact]
    public void FriendsComeOnlineAndGoOfflineInTheListsOrder()
    {
        // Server states: 1 online, 2 in a game, 0 offline (since offlineTime; the latest to leave first).
        EnterHall(() => Server("onFriendListResp", Values(Friend(20003, "Cat", 0, 100), Friend(20002, "Bob", 1), Friend(20004, "Dan", 0, 200), Friend(20005, "Eve", 2)), 0));
        MainSceneManager.instance.FriendBtn.Tap();
        EngineHost.RunFrames(3);
        // Online (1) before in-game (2) before offline (0); offline friends by offlineTime,
        // highest first, so Dan at 200 is ahead of Cat at 100.
        Assert.Equal(new[] { "Bob", "Eve", "Dan", "Cat" }, FriendNames());
        Assert.Equal("2/4", FriendManager.instance.friendOnlineStateText.text);

        Server("onFriendStatusEx", 20003L, 1, 0);
        // Cat's new state moves her row up among the online friends, ahead of Eve.
        Assert.Equal(new[] { "Bob", "Cat", "Eve", "Dan" }, FriendNames());
        Assert.Contains(Msgs(), m => m.Contains("Cat") && m.Contains("已上线"));
        Server("onFriendStatusEx", 20002L, 0, 300);
        // Bob, offline at 300, goes ahead of Dan at 200. One friend came on and one went off, so
        // the count is still 2/4.
        Assert.Equal(new[] { "Cat", "Eve", "Bob", "Dan" }, FriendNames());
        Assert.Contains(Msgs(), m => m.Contains("Bob") && m.Contains("已下线"));
        Assert.Equal("2/4", FriendManager.instance.friendOnlineStateText.text);

        // Once a friend has left the list, the others' changes still reach their own rows.
        Server("onFriendListRemoveResp", 20003L);
        Server("onFriendStatusEx", 20004L, 1, 0);
        // Dan's row is found by dbid after Cat's removal, and the total drops to 3.
        Assert.Equal(new[] { "Dan", "Eve", "Bob" }, FriendNames());
        Assert.Equal("2/3", FriendManager.instance.friendOnlineStateText.text);
    }

    [Fact]
    public void AFullFriendListTakesOnlyTheFriendsTheServerAdds()
    {
        EnterHall(() => Server("onFriendListResp", Values(Friend(20002, "Bob", 1), Friend(20003, "Cat", 1), Friend(20004, "Dan", 1)), 0));
        MainSceneManager.instance.FriendBtn.Tap();
        EngineHost.RunFrames(3);

        // The server refuses the add (the list is full): nothing changes.
        Server("onFriendListAddResp", Values(Friend(20005, "Eve", 1)), 1);
        Assert.Equal(new[] { "Bob", "Cat", "Dan" }, FriendNames());
        Assert.DoesNotContain(Msgs(), m => m.Contains("Eve"));

        // A batch that repeats a listed friend still adds the new ones.
        Server("onFriendListAddResp", Values(Friend(20004, "Dan", 1), Friend(20005, "Eve", 1), Friend(20006, "Fay", 0, 50)), 0);
        // Dan is already listed and is not repeated. Fay is offline, so the count is 4 online of
        // 5.
        Assert.Equal(new[] { "Bob", "Cat", "Dan", "Eve", "Fay" }, FriendNames());
        Assert.Equal("4/5", FriendManager.instance.friendOnlineStateText.text);
    }

    [Fact]
    public void AFailedMailClaimKeepsTheMailAndCanBeClaimedAgain()
    {
        EnterHall(() => Server("onMailInfoReq", Values(Mail(8, "Gift", "{\"2\":5}"))));
        SysMailBar bar = OpenFirstMail();
        MailManager.instance.sysInfoGetBtn.Tap();
        // While the claim is on its way, opening and claiming the mail again asks nothing more.
        bar.checkBtn.Tap();
        MailManager.instance.sysInfoGetBtn.Tap();
        // The second tap finds a claim already pending and sends no second request.
        Assert.Equal(1, CallsOf("reqMailRead"));

        // Result 1 fails the claim. The mail stays listed and no award is opened or credited.
        Server("onMailReadReq", new Dictionary<string, object> { { "id", 8L } }, (ushort)1);
        Assert.Contains("领取失败！", Hints());
        Assert.Single(MailManager.instance.MailPanels[0].GetMailList());
        Assert.False(GetAwardManager.instance.isOpen);
        Assert.Equal(0, CallsOf("reqUseDiamond"));

        bar.checkBtn.Tap();
        MailManager.instance.sysInfoGetBtn.Tap();
        // Once the failure is answered, the same mail can be claimed again.
        Assert.Equal(2, CallsOf("reqMailRead"));
    }

    [Fact]
    public void ARankListShowsAllOfALongerListTheServerSendsLater()
    {
        // On entering the hall the friend ladder holds only the player.
        EnterHall();
        // Friend ladder data that arrives before the rank screen opens holds one entry.
        Server("onGetRankData", 0, 1, 0, Values(Ranked(MyDbid, "me", 0, 1200)));
        MainSceneManager.instance.RankBtn.Tap();
        EngineHost.RunSeconds(0.5f);
        RankBtnControl tabs = RankManager.instance.GetComponentInChildren<RankBtnControl>();
        tabs.friendMainRankBtn.Tap();
        // Panel 2 holds the friend ladder shown by this tab.
        Assert.True(RankManager.instance.rankPanels[2].scoll.gameObject.activeSelf);

        Server("onGetRankData", 0, 1, 0, Values(Ranked(20002, "Bob", 0, 1500), Ranked(MyDbid, "me", 1, 1200), Ranked(20003, "Cat", 2, 900)));
        // The longer list must replace the one-row list, with every row shown.
        Assert.Equal(new[] { "Bob", "me", "Cat" }, RankNames(RankManager.instance.rankPanels[2]));
    }
}
