/*
 * Drives the login scene and the session around it as a player would: guest, named-account,
 * refused and channel logins, the remote's Enter key, the announcement fetch, logging out, being
 * kicked, dropped connections and the back key. Each test starts from the reset engine and server
 * that GameTest's constructor sets up. Tests reach the hall through LoginWith or EnterHall, and
 * then check the recorded GameServer.Calls, the scene's UI fields and KBEMgr's player.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using KBEngine;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void GuestLoginReachesTheMainHallWithThePlayersAccount()
    {
        LoginWith(l => l.Btn_other);
        Assert.Same(Player, KBEMgr.Instance.Player);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Player.getDefinedProperty("name"));
        Assert.Equal(UILogin.UILoginState.LoginSuccess, UILogin.instance.loginState);
        // The counts run from the reset in GameTest's constructor, so a second start or time
        // request during login makes either count 2 and fails the test.
        Assert.Equal(1, CallsOf("onStart"));
        Assert.Equal(1, CallsOf("reqCurrentTime"));

        // The server's push says the guide is done, so the lobby loads instead of the guide race.
        GameServer.CallClient(Player, "onSpecialData", "44,3,3,0,0");
        // 600 is the frame limit for RunUntil; if the lobby is not up by then, RunUntil returns
        // false and Assert.True fails.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene" && MainSceneManager.instance != null, 600));
        EngineHost.RunFrames(5);
        Assert.Equal(1, CallsOf("reqEnterScene"));
    }

    [Fact]
    public void TestAccountButtonLogsInWithItsOwnName()
    {
        LoginWith(l => l.btns[2]);
        Assert.Equal("March", Player.getDefinedProperty("name"));
        Assert.Equal("March", UILogin.instance.btns[2].transform.FindChild("Text").GetComponent<TextMesh>().text);
        Assert.Equal(UILogin.UILoginState.LoginSuccess, UILogin.instance.loginState);
    }

    [Fact]
    public void RefusedLoginShowsTheServersErrorText()
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(5);
        // An empty name and password are refused, and the text checked below is the server's own
        // error text shown on the login screen.
        UILogin.instance.LoginGame("", "");
        EngineHost.RunFrames(3);
        Assert.Null(Player);
        Assert.Equal(UILogin.UILoginState.LoginFailure, UILogin.instance.loginState);
        Assert.Equal("用户名不正确。", UILogin.instance.stateText.text);
        Assert.True(UILogin.instance.btnContent.activeSelf);
    }

    [Fact]
    public void ChannelLoginTimesOutWhenTheSdkNeverAnswers()
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(5);
        UILogin.instance.Btn_qudao.Tap();
        // At 19 seconds the state is still IsLoggedIn and at 21 it is LoginOverTime, so the
        // timeout must fall between those two points after the tap.
        EngineHost.RunSeconds(19);
        Assert.Equal(UILogin.UILoginState.IsLoggedIn, UILogin.instance.loginState);
        EngineHost.RunSeconds(2);
        Assert.Equal(UILogin.UILoginState.LoginOverTime, UILogin.instance.loginState);
        Assert.Equal("登录超时，请重新登录...", UILogin.instance.stateText.text);
    }

    [Fact]
    public void RemoteEnterKeyPressesTheFocusedLoginButton()
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(5);
        // The guest button holds the remote's focus when the scene loads, so Return acts as a tap
        // on it. The key is pressed but never released in this test.
        Assert.Same(UILogin.instance.Btn_other, TVCtrl_Login.instance.curBtn);
        EngineHost.PressKey(KeyCode.Return);
        Assert.True(EngineHost.RunUntil(() => Player != null, 60));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Player.getDefinedProperty("name"));
    }

    [Fact]
    public void AnnouncementComesFromTheConfiguredServer()
    {
        using (HttpListener server = new HttpListener())
        {
            // The port is kept between 18000 and 18999 by the process id, for example id 4321
            // gives 4321 % 1000 = 321 and port 18321.
            int port = 18000 + (System.Environment.ProcessId % 1000);
            server.Prefixes.Add("http://127.0.0.1:" + port + "/Announcements/");
            server.Start();
            // Only one request is answered. If the listener is disposed before a request comes,
            // the task faults and the handler returns without writing.
            server.GetContextAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    return;
                }
                HttpListenerContext ctx = t.Result;
                byte[] body = Encoding.UTF8.GetBytes("{\"Announcements\":{\"BundleVersion\":{\"0\":\"99.0.0\"},\"serverState\":0,\"noticeState\":1,\"noticeTitle\":\"公告\",\"noticeContent\":\"欢迎\"}}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            // This overrides the NoticeURL set by GameTest and must be set before the scene loads,
            // so the scene asks this listener.
            PlayerPrefs.SetString("NoticeURL", "http://127.0.0.1:" + port + "/Announcements/");
            Application.LoadLevel("LoginScene");
            EngineHost.RunFrames(10);
            Assert.True(NoticeManager.instance.isNoticeOpen);
            Assert.Equal("公告", NoticeManager.instance.noticeTitleText.text);
        }
    }

    [Fact]
    public void LoggingOutAndInAsOtherAccountsUsesEachAccountsOwnEntity()
    {
        EnterHall();
        foreach (int i in new[] { 2, 3 })
        {
            MainSceneManager.instance.SettingBtn.Tap();
            EngineHost.RunFrames(2);
            SettingSceneManager.instance.LogOutBtn.Tap();
            Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LoginScene", 60));
            // Only calls made after this point, that is by the new login, are checked, and each of
            // them must carry the new player's entity id.
            int from = GameServer.Calls.Count;
            EnterHall(button: l => l.btns[i]);
            List<GameServer.Call> calls = GameServer.Calls.GetRange(from, GameServer.Calls.Count - from);
            Assert.Contains(calls, c => c.Method == "reqUpdateCharacterInfo");
            Assert.All(calls, c => Assert.Equal(Player.id, c.EntityId));
            Assert.Same(Player, KBEMgr.Instance.Player);
            // btns[2] logs in as March and btns[3] as April, and the hall's top bar shows that
            // name.
            Assert.Equal(i == 2 ? "March" : "April", UpBarManager.instance.PlayerNameText.text);
        }
    }

    [Fact]
    public void KickedPlayerIsBackAtTheLoginSceneAndLogsInAgain()
    {
        EnterHall();
        // The server's code: the account has logged in elsewhere.
        KBEngine.Event.fireOut("onKicked", (ushort)9);
        // After a kick the client must go back to the login scene on its own, within 60 frames.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LoginScene", 60));
        EnterHall();
        Assert.Same(Player, KBEMgr.Instance.Player);
    }

    [Fact]
    public void DroppedConnectionShowsTheBannerThenRelogsInTheSameAccount()
    {
        EnterHall();
        Account account = Player;
        KBEngine.Event.fireOut("onDisableConnect");
        EngineHost.RunFrames(2);
        GameObject banner = GameObject.Find("Offline(Clone)");
        Assert.True(banner.GetComponent<Animation>().isPlaying);
        // At 29 seconds the hall is still loaded; the return to login comes after that, within 180
        // frames.
        EngineHost.RunSeconds(29);
        Assert.Equal("UIScene", Application.loadedLevelName);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LoginScene", 180));
        EngineHost.RunFrames(5);
        // The flag is set when the drop brings the client back to login, and it is cleared once
        // the relogin reaches the hall. Assert.Same checks that the same Account object is reused.
        Assert.True(KBEMgr.Instance.SecondLoginFlag);
        UILogin.instance.Btn_other.Tap();
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene" && MainSceneManager.instance != null, 600));
        Assert.False(KBEMgr.Instance.SecondLoginFlag);
        Assert.Same(account, KBEMgr.Instance.Player);
        Assert.Null(GameObject.Find("Offline(Clone)"));

        // A second drop shows the banner for its own 30 seconds again.
        KBEngine.Event.fireOut("onDisableConnect");
        EngineHost.RunSeconds(5);
        Assert.Equal("UIScene", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Offline(Clone)"));
    }

    [Fact]
    public void BackKeyInTheHallShowsTheExitHintThenQuits()
    {
        EnterHall();
        Key(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.NotNull(GameObject.Find("ExitHint(Clone)"));
        // The first Escape only shows the hint; the second press, held and not released, is what
        // requests the quit.
        Assert.False(EngineHost.QuitRequested);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(1);
        Assert.True(EngineHost.QuitRequested);
    }
}
