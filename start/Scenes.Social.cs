// The lobby's friends, chat, mail and ranks: the friend panel and the chat panel laid over the lobby, the friend and
// invite request popups, the rank screen (ui.Scenes[7]) and the mail screen (ui.Scenes[8]), with the children the code
// finds by path, the arrays it indexes, the prefabs it spawns and the TV remote's links for them, as the UIScene file
// would hold them. Missing art stays blank.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildSocialParts(UISceneManager ui)
    {
        MainSceneManager main = (MainSceneManager)ui.Scenes[(int)EScene.main];
        FriendPanelControl friends = BuildFriendPanel(main);
        RootWithPrefabs<ReqHintManager>("ReqHintManager", r => r.reqPre = LoadedPrefab<ReqHint>("UIScene/ReqHint", h => Fill(h, 1)));
        ChatPanelManager chat = BuildChatPanel(ui);
        RankBtnControl rankBtns = BuildRankScreen((RankManager)ui.Scenes[(int)EScene.rank]);
        MailManager mail = (MailManager)ui.Scenes[(int)EScene.mail];
        BuildMailScreen(mail);
        BuildSocialTVLinks(friends, chat, rankBtns, mail);
    }

    // ---- friends ----

    /// <summary>The friend panel: three tabs (friends, requests, search) over the lobby, and the invite picker.</summary>
    static FriendPanelControl BuildFriendPanel(MainSceneManager main)
    {
        return RootWithPrefabs<FriendPanelControl>("FriendPanel", f =>
        {
            Transform panel = Path(f.transform, "Panel");
            f.friendFrame = panel.gameObject;
            f.BGMask = At<tk2dSprite>(f.transform, "BGMask");
            f.closeBtn = SpriteButton(panel, "CloseBtn");
            f.panelCloseBtn = SpriteButton(f.BGMask.transform, "MaskBtn");
            string[] tabs = { "Friend", "Apply", "Add" };
            f.panels = new Transform[tabs.Length];
            f.panelSwitchBtns = new tk2dUIItem[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                f.panels[i] = Path(panel, tabs[i] + "Panel");
                f.panels[i].localPosition = new Vector3(0, 0, i == 0 ? 0 : 1);
                f.panelSwitchBtns[i] = SpriteButton(panel, "Tabs/" + tabs[i] + "Btn");
                At<tk2dSprite>(f.panelSwitchBtns[i].transform, "BG");
                At<tk2dSprite>(f.panelSwitchBtns[i].transform, "Sprite");
            }

            SocialChild<FriendManager>(f.panels[0], "FriendManager", m => m.friendBarPre = LoadedPrefab<FriendBar>("UIScene/FriendBar", b => Fill(b, 1)), m =>
            {
                m.Content = m.scroll.contentContainer.transform;
                m.NoFriendHintText.gameObject.AddComponent<MeshRenderer>();
            });
            SocialChild<FriendApplyManager>(f.panels[1], "FriendApplyManager", a => a.BarPre = LoadedPrefab<FriendApplyBar>("UIScene/FriendApplyBar", b => Fill(b, 1)), a =>
            {
                a.Content = a.scroll.contentContainer.transform;
                a.NoApplyHintText.gameObject.AddComponent<MeshRenderer>();
                // The count of requests shows on the request tab and on the main hall's friend button.
                a.newApplyHint = At<NewMsgHintDot>(f.panelSwitchBtns[1].transform, "NewHint").transform;
                a.newApplyHint_MainMenu = At<NewMsgHintDot>(main.FriendBtn.transform, "NewHint").transform;
            });
            SocialChild<FriendAddManager>(f.panels[2], "FriendAddManager", a => a.BarPre = LoadedPrefab<FriendAddBar>("UIScene/FriendAddBar", b =>
            {
                Fill(b, 1);
                b.checkBtn.gameObject.AddComponent<tk2dSprite>();
            }), a =>
            {
                a.scroll = a.friendSearchScroll;
                a.friendSearchContent = a.friendSearchScroll.contentContainer.transform;
                a.NoSearchResultHintText.gameObject.AddComponent<MeshRenderer>();
                // The clear button shows only once something is typed.
                a.clearInputBtn.gameObject.SetActive(false);
            });
            SocialChild<FriendInviteManager>(panel, "FriendInvite", m => m.inviteBarPre = LoadedPrefab<FriendInviteBar>("UIScene/FriendInviteBar", b => Fill(b, 1)), m =>
            {
                m.content = m.scroll.contentContainer.transform;
                m.NoEnableInviteHint.gameObject.AddComponent<MeshRenderer>();
                m.inviteAllBtn.gameObject.AddComponent<tk2dSprite>();
                foreach (Component part in new Component[] { m.inviteSendBtn, m.inviteAllBtn, m.inviteCancelBtn, m.scroll, m.NoEnableInviteHint })
                {
                    part.transform.parent = m.Panel.transform;
                }
                m.Panel.SetActive(false);
            });
        });
    }

    // ---- chat ----

    /// <summary>The chat: its lists and input (ChatControl), the panel that slides in with the world, room and friend
    /// tabs and the quick phrases (ChatPanelManager), and the small list shown while the panel is closed.</summary>
    static ChatPanelManager BuildChatPanel(UISceneManager ui)
    {
        ChatPanelManager chat = null;
        RootWithPrefabs<ChatControl>("ChatUI", c =>
        {
            c.chatBarPre = LoadedPrefab<ChatBar>("UIScene/ChatBar", b =>
            {
                Fill(b, 1);
                b.quickChatSprite.renderer.enabled = false;
            });
            c.roomChatBubblePre = LoadedPrefab<RoomChatBubble>("UIScene/RoomChatBubble", b =>
            {
                Fill(b, 1);
                b.bubbleText.gameObject.AddComponent<MeshRenderer>();
            });
        }, c =>
        {
            chat = SocialChild<ChatPanelManager>(Path(c.transform, "Anchor"), "ChatPanel", p => { }, p =>
            {
                p.switchPanelBtn.gameObject.AddComponent<tk2dSprite>();
                p.InputArea.parent = p.BG.transform;
                c.sendBtn.transform.parent = p.InputArea;
                c.chatTextInput.transform.parent = p.InputArea;
                string[] tabs = { "World", "Room", "Friend" };
                p.chatPanels = new Transform[tabs.Length];
                p.changePanelBtns = new tk2dUIItem[tabs.Length];
                for (int i = 0; i < tabs.Length; i++)
                {
                    p.chatPanels[i] = Path(p.BG.transform, "Panels/" + tabs[i]);
                    p.changePanelBtns[i] = SpriteButton(p.BG.transform, "Tabs/" + tabs[i] + "Btn");
                    At<tk2dSprite>(p.changePanelBtns[i].transform, "Sprite");
                }
                // The chat panel's quick phrases, and the room's with its input (its chat panel is on the room screen).
                Transform room = Path(ui.Scenes[(int)EScene.pvpRoom].transform, "RoomInfoPanel");
                c.roomChatTextInput.transform.parent = room;
                p.quickChatCtrls = new QuickChatControl[] { SocialQuickChat(p.InputArea, EScene.main), SocialQuickChat(room, EScene.pvpRoom) };
            });

            // Lists 0-2: the tabs of the open panel; 3-5: the same tabs in the small list shown while it is closed.
            ChatMsgPanel closed = Child<ChatMsgPanel>(c.transform, "ChatMsgPanel");
            c.scroll = new UIScrollableArea_zh[6];
            c.barContents = new Transform[6];
            for (int i = 0; i < c.scroll.Length; i++)
            {
                c.scroll[i] = At<UIScrollableArea_zh>(i < 3 ? chat.chatPanels[i] : closed.transform, i < 3 ? "Scroll" : "Scroll_" + (i - 3));
                c.barContents[i] = c.scroll[i].contentContainer.transform;
            }
        });
        return chat;
    }

    static QuickChatControl SocialQuickChat(Transform parent, EScene scene)
    {
        return SocialChild<QuickChatControl>(parent, "QuickChat", q =>
        {
            q.curScene = scene;
            q.quickWordPre = LoadedPrefab<tk2dUIItem>("UIScene/QuickWord", b => At<TextMesh>(b.transform, "Text"));
            q.quickImgPre = LoadedPrefab<tk2dUIItem>("UIScene/QuickImg", b => At<tk2dSprite>(b.transform, "Sprite"));
        }, q =>
        {
            q.quickWordContent.parent = q.quickWordScroll.transform;
            q.quickImgContent.parent = q.quickImgScroll.transform;
            q.quickWordScroll.gameObject.SetActive(false);
            q.quickImgScroll.gameObject.SetActive(false);
            q.closePanelBtn.gameObject.SetActive(false);
        });
    }

    // ---- ranks ----

    /// <summary>The rank screen: the player and friend lists (ladder and weekly), last week's and the reward
    /// windows, and the tab buttons.</summary>
    static RankBtnControl BuildRankScreen(RankManager rank)
    {
        Transform panel = Path(rank.transform, "Panel");
        Path(rank.transform, "awardIntroduce").gameObject.SetActive(false);
        RankBar gradeBar = LoadedPrefab<GradeRankBar>("UIScene/GradeRankBar", b =>
        {
            SocialFillBar(b);
            At<tk2dSprite>(b.transform, "BG");
        });
        RankBar awardBar = LoadedPrefab<RankAwardBar>("UIScene/RankAwardBar", SocialFillBar);
        rank.rankPanels = new RankScollBase[4];
        for (int i = 0; i < rank.rankPanels.Length; i++)
        {
            rank.rankPanels[i] = SocialRankScroll<GradeRankScroll>(panel, "RankPanel_" + i, (RankType)i, gradeBar);
            rank.rankPanels[i].scoll.gameObject.SetActive(i == 0);
        }
        RankType[] windows = { RankType.lastWeekPlayerLadder, RankType.lastWeekPlayerWeekly, RankType.PlayerLadderAward, RankType.PlayerWeeklyAward };
        rank.windowPanels = new RankScollBase[windows.Length];
        for (int i = 0; i < windows.Length; i++)
        {
            WindowRankScroll window = SocialRankScroll<WindowRankScroll>(rank.transform, "Window_" + windows[i], windows[i], i < 2 ? gradeBar : awardBar);
            window.closeBtn.transform.parent = window.scoll.transform;
            window.scoll.gameObject.SetActive(false);
            rank.windowPanels[i] = window;
        }

        RankBtnControl btns = Child<RankBtnControl>(rank.transform, "RankBtns");
        btns.playerMainRankBtn.gameObject.AddComponent<tk2dSprite>();
        At<tk2dSprite>(btns.playerMainRankBtn.transform, "Sprite");
        btns.friendMainRankBtn.gameObject.AddComponent<tk2dSprite>();
        At<tk2dSprite>(btns.friendMainRankBtn.transform, "Sprite");
        Transform playerList = Path(btns.playerRankBtnContent, "PlayerBtnPanel");
        Transform friendList = Path(btns.friendRankBtnContent, "FriendBtnPanel");
        btns.playerRankBtns = new tk2dUIItem[] { SpriteButton(playerList, "LadderBtn"), SpriteButton(playerList, "WeekBtn") };
        btns.friendRankBtns = new tk2dUIItem[] { SpriteButton(friendList, "LadderBtn"), SpriteButton(friendList, "WeekBtn") };
        friendList.gameObject.SetActive(false);
        // The last-week and reward buttons sit on the screen itself, where the TV layout hides them by name.
        btns.lastWeekRankBtn.name = "LastWeekBtn";
        btns.lastWeekRankBtn.transform.parent = rank.transform;
        btns.rankAwardBtn.name = "RankAwardBtn";
        btns.rankAwardBtn.transform.parent = rank.transform;
        return btns;
    }

    /// <summary>A rank list: its scroll area, the bars' content, the bar prefab, and the triggers above and below the
    /// view that a bar passes when it scrolls out (first bar at y 1.44, seven bars).</summary>
    static T SocialRankScroll<T>(Transform parent, string name, RankType type, RankBar barPre) where T : RankScollBase
    {
        return SocialChild<T>(parent, name, s =>
        {
            s.rankType = type;
            s.rankBarPre = barPre;
        }, s =>
        {
            s.barContent = s.scoll.contentContainer.transform;
            s.upTrigger.localPosition = Vector3.up * 2.3f;
            s.downTrigger.localPosition = Vector3.down * 4.4f;
        });
    }

    /// <summary>A rank bar's parts; its list (scroll) is set by the list that spawns it.</summary>
    static void SocialFillBar(RankBar b)
    {
        Fill(b, 0);
        UnityEngine.Object.DestroyImmediate(b.scroll.gameObject);
        b.scroll = null;
    }

    // ---- mail ----

    /// <summary>The mail screen: the system and friend mail lists with their tabs, and the system mail's panel.</summary>
    static void BuildMailScreen(MailManager mail)
    {
        MailBarBase barPre = LoadedPrefab<SysMailBar>("UIScene/SysMailBar", b =>
        {
            Fill(b, 1);
            // As many attachment slots as the award panel shows.
            for (int i = 0; i < 6; i++)
            {
                tk2dSprite award = At<tk2dSprite>(b.transform, "AwardPanel/Award_" + i);
                At<EasyFontTextMesh>(award.transform, "Num");
                award.gameObject.SetActive(false);
            }
        });
        string[] names = { "SysMail", "FrdMail" };
        mail.MailPanels = new MailManager.MailPanel[names.Length];
        mail.panelBtns = new tk2dUIItem[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject panel = Path(mail.transform, "Panels/" + names[i]).gameObject;
            UIScrollableArea_zh scroll = At<UIScrollableArea_zh>(panel.transform, "Scroll");
            mail.MailPanels[i] = new MailManager.MailPanel { panel = panel, scroll = scroll, barContent = scroll.contentContainer.transform, mailBarPre = barPre };
            mail.panelBtns[i] = SpriteButton(mail.transform, "Tabs/" + names[i] + "Btn");
        }
        foreach (Component part in new Component[] { mail.sysInfoTitleText, mail.sysInfoContentText, mail.sysInfoSenderText, mail.sysInfoGetBtn })
        {
            part.transform.parent = mail.InfoPanelOfSys.transform;
        }
    }

    // ---- TV remote ----

    /// <summary>The TV remote's links of these screens, in the slots their code reads: the chat's quick phrases in the
    /// main hall (scene 0), the rank tabs (7), the mail tabs (12), the friend panel (14) and the request popup (16).</summary>
    static void BuildSocialTVLinks(FriendPanelControl friends, ChatPanelManager chat, RankBtnControl rankBtns, MailManager mail)
    {
        TVCtrl_UI tv = UnityEngine.Object.FindObjectOfType<TVCtrl_UI>();
        if (tv == null || tv.scenesArr == null)
        {
            return;
        }
        // Main hall: 20/21 open the quick phrases and emoticons, 23-30 the phrases, 31-50 the emoticons (ChatPanelManager).
        List<BtnLink> main = tv.scenesArr[(int)EScene.main].btnArr;
        SocialLink(main, 20, chat.quickChatCtrls[0].showQuickWordPanelBtn);
        SocialLink(main, 21, chat.quickChatCtrls[0].showQuickImgPanelBtn);
        SocialLink(main, 31 + QuickChatControl.quickImgNum - 1, null);

        List<BtnLink> rank = tv.scenesArr[(int)EScene.rank].btnArr;
        tk2dUIItem[] rankTabs = { rankBtns.playerMainRankBtn, rankBtns.playerRankBtns[0], rankBtns.playerRankBtns[1], rankBtns.friendMainRankBtn, rankBtns.friendRankBtns[0], rankBtns.friendRankBtns[1] };
        for (int i = 0; i < rankTabs.Length; i++)
        {
            SocialLink(rank, i, rankTabs[i]);
        }
        // The tabs stand in a column under the top bar's back button; a main tab passes over its closed sub-tabs.
        UpBarManager bar = UnityEngine.Object.FindObjectOfType<UpBarManager>();
        for (int i = 0; i < rankTabs.Length; i++)
        {
            rank[i].upBtn = i > 0 ? rankTabs[i - 1] : bar.BackBtn;
            rank[i].downBtn = i < rankTabs.Length - 1 ? rankTabs[i + 1] : null;
        }
        rank[0].leftBtn = bar.BackBtn;
        rank[0].downBtn2 = rankBtns.friendMainRankBtn;
        rank[3].upBtn2 = rankBtns.playerMainRankBtn;
        TVSwitch(tv, (int)EScene.rank, 0, 0, 0, 0, 0);

        List<BtnLink> mailBox = tv.scenesArr[(int)SceneMgr.MailBox].btnArr;
        SocialLink(mailBox, 0, mail.panelBtns[0]);
        SocialLink(mailBox, 1, mail.panelBtns[1]);
        SocialLink(mailBox, 2, mail.sysInfoGetBtn);
        // The two tabs stand one above the other; each leads right into its own mails (MailManager).
        ShopScreenGrid(mailBox, bar, new[] { mail.panelBtns[0] }, new[] { mail.panelBtns[1] });
        TVSwitch(tv, (int)SceneMgr.MailBox, 0, 0, 0, 0);

        // Friend panel: the three tabs, close, invite, the invite picker's send/all/cancel, then the search row.
        FriendManager list = friends.GetComponentInChildren<FriendManager>();
        FriendAddManager add = friends.GetComponentInChildren<FriendAddManager>();
        FriendInviteManager invite = friends.GetComponentInChildren<FriendInviteManager>();
        tk2dUIItem[] friendBtns = { friends.panelSwitchBtns[0], friends.panelSwitchBtns[1], friends.panelSwitchBtns[2], friends.closeBtn, list.inviteBtn,
            invite.inviteSendBtn, invite.inviteAllBtn, invite.inviteCancelBtn, add.searchInput.selectionBtn, add.searchBtn, add.clearInputBtn };
        List<BtnLink> friendLinks = tv.scenesArr[(int)SceneNumTV.好友请求].btnArr;
        for (int i = 0; i < friendBtns.Length; i++)
        {
            SocialLink(friendLinks, i, friendBtns[i]);
        }
        // The tabs and close button in a row; the invite button under the friends' list (which links itself between
        // them once it has friends), the invite picker's buttons in a row, and the search row under the search tab.
        ShopGrid(new[] { friendLinks }, new[] { friendBtns[0], friendBtns[1], friendBtns[2], friendBtns[3] });
        ShopGrid(new[] { friendLinks }, new[] { friendBtns[5], friendBtns[6], friendBtns[7] });
        ShopGrid(new[] { friendLinks }, new[] { friendBtns[8], friendBtns[9], friendBtns[10] });
        friendLinks[0].downBtn = friendBtns[4];
        friendLinks[4].upBtn = friendBtns[0];
        for (int i = 8; i < friendBtns.Length; i++)
        {
            friendLinks[i].upBtn = friendBtns[2];
        }

        // The request popup's refuse and accept buttons are set by ReqHintManager as each popup shows.
        SocialLink(tv.scenesArr[(int)SceneMgr.ReqDialog].btnArr, (int)TVCtrl_UI.BtnDir.Right, null);
    }

    /// <summary>Makes the list hold slot index (empty links before it) and puts the button there, if one is given.</summary>
    static void SocialLink(List<BtnLink> links, int index, tk2dUIItem btn)
    {
        while (links.Count <= index)
        {
            links.Add(new BtnLink());
        }
        if (btn != null)
        {
            links[index].keyBtn = btn;
        }
    }

    // ---- helpers ----

    /// <summary>As RootWithPrefabs (whose prefabs also preset the fields Fill must leave alone, such as parts placed at
    /// their own paths), a child of parent.</summary>
    static T SocialChild<T>(Transform parent, string name, Action<T> preset, Action<T> set = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        T c = go.AddComponent<T>();
        preset(c);
        Fill(c, 2);
        if (set != null)
        {
            set(c);
        }
        return c;
    }
}

