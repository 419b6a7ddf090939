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
        Assert.Equal(1, CallsOf("onStart"));
        Assert.Equal(1, CallsOf("reqCurrentTime"));

        // The server's push says the guide is done, so the lobby loads instead of the guide race.
        GameServer.CallClient(Player, "onSpecialData", "44,3,3,0,0");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene" && MainSceneManager.instance != null, 600));
        EngineHost.RunFrames(5);
        Assert.Equal(1, CallsOf("reqEnterScene"));
    }
}
