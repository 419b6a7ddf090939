using KBEngine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and server, with the start's scenes registered.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        KBEngine.Event.clear();
        GameServer.Reset();
        Scenes.Register();
        // A fresh game holds no account's data: what an earlier test's lobby left in the game's statics (its
        // promotions, its mount) is cleared as a logout clears it.
        GlobalData.UIDataInit();
        // The announcement and analytics servers are this machine's, at the ports and paths the game names.
        PlayerPrefs.SetString("NoticeURL", "http://127.0.0.1:8000/Announcements/");
        PlayerPrefs.SetString("TJLogUrl", "http://127.0.0.1:8010/log/index?");
    }

    protected static Account Player
    {
        get { return KBEngineApp.app == null ? null : KBEngineApp.app.player() as Account; }
    }

    /// <summary>Loads the login screen, taps a button on it and runs until the server has the player.</summary>
    protected static void LoginWith(System.Func<UILogin, tk2dUIItem> button)
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(5);
        button(UILogin.instance).Tap();
        Assert.True(EngineHost.RunUntil(() => Player != null, 60));
        EngineHost.RunFrames(2);
    }

    /// <summary>A guest (or the account of button) logs in; the server pushes what it sends at login (pushes), then the
    /// progress that sends the player to the main hall (the guide done by default). The player waits there until the hall is idle.</summary>
    protected static void EnterHall(System.Action pushes = null, string progress = "44,3,3,0,0", System.Func<UILogin, tk2dUIItem> button = null)
    {
        LoginWith(button ?? (l => l.Btn_other));
        if (pushes != null)
        {
            pushes();
        }
        GameServer.CallClient(Player, "onSpecialData", progress);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene" && MainSceneManager.instance != null, 600));
        EngineHost.RunSeconds(1);
        // A server event an earlier session left unanswered times out before the player starts.
        Assert.True(EngineHost.RunUntil(() => !SvrEventReceiver.IsConnetSvr, 300));
        if (PromotionManager.instance != null && PromotionManager.instance.isOpen)
        {
            PromotionManager.instance.closeBtn.Tap();
            EngineHost.RunSeconds(0.5f);
        }
    }

    /// <summary>The server's answer to the last server-event request (reqUseEvent, SvrEventReceiver.ReqEvent).</summary>
    protected static void AnswerEvent(int flag)
    {
        GameServer.Call call = GameServer.Calls.FindLast(c => c.Method == "reqUseEvent");
        GameServer.CallClient(Player, "onUseEvent", call.Args[0], flag, call.Args[1], call.Args[2]);
        EngineHost.RunFrames(3);
    }

    /// <summary>Presses a key (of the keyboard or the TV remote) for one frame.</summary>
    protected static void Key(KeyCode key)
    {
        EngineHost.PressKey(key);
        EngineHost.RunFrames(1);
        EngineHost.ReleaseKey(key);
    }

    protected static int CallsOf(string method)
    {
        return GameServer.Calls.FindAll(c => c.Method == method).Count;
    }
}
