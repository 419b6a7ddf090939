using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>The player's save as a new account makes it and the server hands it back.</summary>
public class DataTests : GameTest
{
    /// <summary>A new account's defaults go to the server; played back as the server's save (onCharacterList,
    /// onTaskInfo), they give the same save, which is sent on unchanged.</summary>
    [Fact]
    public void NewAccountDefaultsComeBackFromTheServerUnchanged()
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(2);
        KBEngine.Event.fireIn("login", "core_save", "core_save", new byte[0]);
        EngineHost.RunFrames(2);
        List<object> roles = GameServer.Calls.FindAll(c => c.Method == "reqUpdateCharacterInfo").ConvertAll(c => c.Args[1]);
        string daily = (string)GameServer.Calls.Find(c => c.Method == "reqUpdateTaskInfo" && (int)c.Args[0] == 0).Args[1];
        string growth = (string)GameServer.Calls.Find(c => c.Method == "reqUpdateTaskInfo" && (int)c.Args[0] == 1).Args[1];
        LoadingSaveData.GetInstance().ClearData();
        GameServer.Calls.Clear();

        GameServer.CallClient(Player, "onCharacterList", new Dictionary<string, object> { { "values", roles } });
        GameServer.CallClient(Player, "onTaskInfo", daily, growth);
        EngineHost.RunFrames(1);

        LoadingSaveData save = LoadingSaveData.GetInstance();
        Assert.Equal(ConstItem.CharacterNum, save.roleDynamicData.Count);
        RoleAttribute dust = save.roleDynamicData[BaseCharacterID.Dust];
        Assert.True(dust.isUnlock && dust.isBattle);
        Assert.Equal(ClothID.DustBase, dust.currentCloth);
        Assert.False(save.roleDynamicData[BaseCharacterID.Ninja].isUnlock);
        Assert.Equal(roles, new List<RoleAttribute>(save.roleDynamicData.Values).ConvertAll(r => (object)r.ConvertToSavedDictionary()));
        Assert.Equal(daily, save.dailyTaskSaveData.ConvertToSavedDictionary());
        Assert.Equal(growth, (string)GameServer.Calls.Find(c => c.Method == "reqUpdateTaskInfo").Args[1]);
    }
}
