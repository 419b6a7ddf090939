using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>The server routers as the login scene joins them (ClientMain.Start: KBEMgr.Setup, then the plug-in).</summary>
public class ServerTests : GameTest
{
    static void OpenLoginScene()
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(2);
    }

    static void Login(string name)
    {
        OpenLoginScene();
        KBEngine.Event.fireIn("login", name, name, new byte[0]);
        EngineHost.RunFrames(2);
    }

    [Fact]
    public void NewAccountLoginBecomesThePlayerAndStartsFromTheDefaults()
    {
        Login("core_new");

        Assert.IsType<Account>(KBEMgr.Instance.Player);
        Assert.Equal("core_new", KBEMgr.Instance.GetName());
        // KBEPlayer.onFirstLogin(0): the login screen shows success, a new account's characters and tasks go to the server.
        Assert.Equal(UILogin.UILoginState.LoginSuccess, UILogin.instance.loginState);
        Assert.Equal(ConstItem.CharacterNum, CallsOf("reqUpdateCharacterInfo"));
        Assert.Equal(1, CallsOf("onStart"));
    }

    [Fact]
    public void FriendListReplyReachesFriendSystem()
    {
        Login("core_friends");
        FriendSystem.Init();
        Dictionary<string, object> friend = new Dictionary<string, object>
        {
            { "name", "Mia" }, { "dbid", (long)77 }, { "level", 4 }, { "state", 0 }, { "giftTime", 0 },
        };

        GameServer.CallClient(Player, "onFriendListResp", new Dictionary<string, object> { { "values", new List<object> { friend } } }, 0);
        EngineHost.RunFrames(1);

        Assert.Equal(new List<long> { 77 }, FriendSystem.friendDBIDList);
        Assert.Equal("Mia", FriendSystem.friendInfoList[0].name);
        Assert.Equal(4, FriendSystem.friendInfoList[0].level);
    }

    [Fact]
    public void FriendSearchRequestGoesToTheServerWithTheIdBeforeTheName()
    {
        Login("core_search");

        KBEMgr.Instance.reqFriendResearch("Mia", 77);

        GameServer.Call call = GameServer.Calls.Find(c => c.Method == "reqFriendResearch");
        Assert.NotNull(call);
        Assert.Equal(Player.id, call.EntityId);
        Assert.Equal(new object[] { 77L, "Mia" }, call.Args);
    }

    /// <summary>The shop tables come as MiniJSON objects ("index": "amount:price"); a diamond offer never charged is a first purchase.</summary>
    [Fact]
    public void ShopTablesFromTheServerFillTheShop()
    {
        Login("core_shop");
        GameServer.CallClient(Player, "onChargeItem", "0,2");

        GameServer.CallClient(Player, "onShoppingInfo", "{\"0\":\"60:6\",\"1\":\"300:30\"}", "{\"0\":\"1000:10\"}", "{\"0\":\"50:5\"}", "{\"2\":\"0.8\"}");
        EngineHost.RunFrames(1);

        List<ShopData>[] shop = ShopDataSystem.GetShopDatas();
        Assert.Equal(new[] { 2, 1, 1 }, new[] { shop[0].Count, shop[1].Count, shop[2].Count });
        Assert.Equal(new object[] { 300, 30, false }, new object[] { shop[0][1].LeftNum, shop[0][1].RightNum, shop[0][1].IsFirst });
        Assert.True(shop[0][0].IsFirst);
        Assert.Equal(1000, shop[1][0].LeftNum);
        Assert.Equal(2, ShopDataSystem.GetShopDiscount().DiscountType);
        Assert.Equal("0.8", ShopDataSystem.GetShopDiscount().DiscountValue);
    }
}
