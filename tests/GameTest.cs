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

    protected static int CallsOf(string method)
    {
        return GameServer.Calls.FindAll(c => c.Method == method).Count;
    }
}
