// The start: does Unity's part for this game. It registers the scenes, loads LoginScene, runs the frame loop,
// taps the guest login button as the player does, and ends once the main hall (UIScene) has started.
// The game's log goes to the console through the engine stand-in's Debug.
using UnityEngine;

public static class Program
{
    const int MaxFrames = 60 * 60;

    public static int Main(string[] args)
    {
        Scenes.Register();
        // The announcement and analytics servers are this machine's, at the ports and paths the game names
        // (NoticeManager, TJAnalytics).
        PlayerPrefs.SetString("NoticeURL", "http://127.0.0.1:8000/Announcements/");
        PlayerPrefs.SetString("TJLogUrl", "http://127.0.0.1:8010/log/index?");
        Application.LoadLevel("LoginScene");
        Debuger.EnableLog = true;

        // The player waits for the login screen to come up, then taps the guest button.
        EngineHost.RunFrames(10);
        UILogin.instance.Btn_other.Tap();

        // The server stand-in keeps no progress, so a new account would be sent to the guide race, a scene the
        // start does not build: once logged in, the server's push of the account's progress says the guide is done,
        // as for the auto-test account (KBEMgr.OnLoadingNextSence).
        if (EngineHost.RunUntil(() => KBEngine.KBEngineApp.app != null && KBEngine.KBEngineApp.app.player() != null, 600))
        {
            EngineHost.RunFrames(2);
            KBEngine.GameServer.CallClient(KBEngine.KBEngineApp.app.player(), "onSpecialData", "44,3,3,0,0");
        }

        bool inHall = EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene" && MainSceneManager.instance != null, MaxFrames);
        EngineHost.RunFrames(10);
        inHall = inHall && UISceneManager.Instance != null && MainSceneManager.instance != null;
        Debug.Log(inHall ? "start: the main hall has started" : "start: the main hall was not reached");
        return inHall ? 0 : 1;
    }
}
