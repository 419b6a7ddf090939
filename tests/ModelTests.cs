using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>The bases the jobs rest on: the racers' state machine and the models' value-update event.</summary>
public class ModelTests : GameTest
{
    /// <summary>A computer racer of a practice race with what Character.Start reaches, started.</summary>
    static Character Racer()
    {
        GlobalData.gameModeType = GameModeType.Practice;
        Scenes.Root<GameManager>("GameManager");
        Scenes.Root<CharacterMessage>("CharacterMessage");
        Scenes.Root<CharacterAttributeOfMainPlayer>("CharacterAttributeOfMainPlayer");
        EngineHost.RegisterPrefab("Ragdoll/Body/Dust", go => go.AddComponent<CharacterRagdoll>());
        EngineHost.RegisterPrefab("Soul", go => go.AddComponent<Reborn>());
        GameObject racer = new GameObject("Racer");
        CharacterAttribute attribute = racer.AddComponent<CharacterAttribute>();
        attribute.roleID = BaseCharacterID.Dust;
        attribute.characterID = 2;
        racer.AddComponent<CharacterController>();
        racer.AddComponent<CharacterAnimation>();
        Scenes.Child<ParticleSystem>(racer.transform, "RunFast");
        Scenes.Child<TextMesh>(Scenes.Path(racer.transform, "People"), "DisplayName");
        Character character = racer.AddComponent<Character>();
        EngineHost.RunFrames(1);
        return character;
    }

    /// <summary>The race switches a racer's machine from state to state, and each switch enters the new state: the start
    /// enters RunState, a hit DeathState (which marks it dead, so a second hit is ignored), and the respawn 1.5 s later
    /// DownState (falling back in).</summary>
    [Fact]
    public void RacerDiesOnceAndFallsBackInAfterTheRespawnTime()
    {
        Character racer = Racer();
        GameManager.intance.OnReadyRun();
        EngineHost.RunSeconds(3.5f);
        Assert.Equal(StateName.RunState, racer.currentState);

        racer.DeathEvent(DeathStyle.Sheel, null, SkillName.Mine);
        Assert.Equal(StateName.DeathState, racer.currentState);
        Assert.False(racer.DeathEvent(DeathStyle.Sheel, null, SkillName.Mine));
        EngineHost.RunSeconds(1.4f);
        Assert.Equal(StateName.DeathState, racer.currentState);

        EngineHost.RunSeconds(0.2f);
        Assert.Equal(StateName.FallState, racer.currentState);
    }

    /// <summary>The lobby's top bar, its fields filled before it wakes.</summary>
    static UpBarManager TopBar()
    {
        GameObject go = new GameObject("UpBar");
        go.SetActive(false);
        UpBarManager bar = go.AddComponent<UpBarManager>();
        Scenes.Fill(bar, 3);
        bar.HeadBtn.gameObject.AddComponent<tk2dSprite>();
        go.SetActive(true);
        return bar;
    }

    /// <summary>A gold change from the server reaches AccountInformation (KBEPlayer.setGold), whose value-update
    /// event makes the top bar count its coin label up to the new value.</summary>
    [Fact]
    public void ServerGoldChangeCountsTheTopBarUpToTheNewValue()
    {
        Application.LoadLevel("LoginScene");
        EngineHost.RunFrames(2);
        KBEngine.Event.fireIn("login", "core_gold", "core_gold", new byte[0]);
        EngineHost.RunFrames(2);
        AccountInformation.Instance.svrCoin = 100;
        UpBarManager bar = TopBar();
        EngineHost.RunFrames(2);
        Assert.Equal("100", bar.CoinValueText.text);

        GameServer.CallClient(Player, "onGold", 300u);
        EngineHost.RunSeconds(1f);

        Assert.Equal(300, AccountInformation.Instance.svrCoin);
        Assert.Equal("300", bar.CoinValueText.text);
    }
}
