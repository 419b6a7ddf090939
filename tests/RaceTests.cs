using System.Collections.Generic;
using System.Linq;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>The practice race from the main hall, the guide race of a new account, and the race rules they rest on:
/// the racers' rank order, a racer's death and rebirth, and buffs.</summary>
public class RaceTests : GameTest, System.IDisposable
{
    public RaceTests()
    {
        GlobalData.isTVMode = false;
    }

    /// <summary>The TV build is the game's default; the practice tests run as the phone build.</summary>
    public void Dispose()
    {
        GlobalData.isTVMode = true;
        Debug.isDebugBuild = false;
    }

    /// <summary>From the main hall: the level button, the hint's confirm, and the race scene once loaded.</summary>
    static void EnterPractice()
    {
        MainSceneManager.instance.LevelModeBtn.Tap();
        EngineHost.RunFrames(20);
        MainSceneManager.instance.LevelHintConfirmBtn.Tap();
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "GameScene" && CharacterControlOfMianPlayer.instance != null, 600));
        EngineHost.RunFrames(5);
    }

    /// <summary>A practice race under way on the given role: tapped to start and past the countdown. Without computers
    /// they stay off the track, so that nothing but the rule tested reaches the player.</summary>
    static Character StartPracticeRace(int role = 1, bool computers = true)
    {
        // The server's pushes: the role is chosen and no mount (the pet page was never opened).
        EnterHall(() => GameServer.CallClient(Player, "onSelectItem", role, 0));
        GlobalData.PetType = 0;
        EnterPractice();
        foreach (Character computer in Racers.Skip(1))
        {
            computer.gameObject.SetActive(computers);
        }
        TaskShowManager.instance.AnyClickToStart.Tap();
        EngineHost.RunSeconds(4);
        return Main;
    }

    static Character Main
    {
        get { return CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<Character>(); }
    }

    static Character[] Racers
    {
        get { return CharacterMessage.intance.character.Select(t => t.GetComponent<Character>()).ToArray(); }
    }

    [Fact]
    public void AfterALogoutAnAccountWithoutMountsRacesOnNone()
    {
        // The first account rides its bear.
        EnterHall(() => GameServer.CallClient(Player, "onMountList", new Dictionary<string, object> { { "values", new List<object> { "0,1,1,1", "1,2,3,1" } } }));
        MainSceneManager.instance.PetBtn.Tap();
        EngineHost.RunSeconds(0.5f);
        PetManager.instance.GetPetOfIndex(1).btn.Tap();
        EngineHost.RunFrames(2);
        Assert.Equal((int)MOUNTID.Bear, GlobalData.PetType);
        MainSceneManager.instance.SettingBtn.Tap();
        EngineHost.RunFrames(2);
        SettingSceneManager.instance.LogOutBtn.Tap();
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LoginScene", 60));

        // The next owns none: its racer is set up without one.
        EnterHall(button: l => l.btns[2]);
        EnterPractice();
        CharacterAttribute main = CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>();
        Assert.Equal(MOUNTID.None, main.mountID);
        Assert.NotNull(main.skillLevels);
    }

    [Fact]
    public void PracticeRaceFromTheMainHallRunsToTheResultsAndBack()
    {
        // The server's pushes: the first role is chosen and no mount (the pet page was never opened).
        EnterHall(() => GameServer.CallClient(Player, "onSelectItem", 1, 0));
        GlobalData.PetType = 0;
        EnterPractice();
        Assert.Equal(GameModeType.Practice, GlobalData.gameModeType);
        Character[] racers = Racers;
        Assert.Equal(4, racers.Length);
        Assert.NotNull(racers[0].GetComponent<CharacterControlOfMianPlayer>());
        Assert.Equal(new[] { "电脑1", "电脑2", "电脑3" }, racers.Skip(1).Select(r => r.name).OrderBy(n => n).ToArray());
        Assert.All(racers.Skip(1), r => Assert.NotNull(r.GetComponent<NPCControl>()));

        // Nobody moves before the tap and the countdown.
        Assert.True(TaskShowManager.instance.AnyClickToStart.gameObject.activeSelf);
        EngineHost.RunSeconds(2);
        float startX = Main.transform.position.x;
        TaskShowManager.instance.AnyClickToStart.Tap();
        Assert.False(TaskShowManager.instance.AnyClickToStart.gameObject.activeSelf);
        EngineHost.RunSeconds(2.5f);
        Assert.Equal(startX, Main.transform.position.x, 2);
        EngineHost.RunSeconds(2);
        Assert.True(Main.transform.position.x > startX + 3);

        // The race runs to its end; every racer takes a place and the results screen shows the player's.
        GameObject panel = LevelEndStat.instance.transform.FindChild("Panel").gameObject;
        // The computers' skills go off too, so the player may come in last: the failed panel shows then.
        Assert.True(EngineHost.RunUntil(() => Racers.All(r => r.isEndRace) && panel.activeSelf && (LevelEndStat.instance.FailedPanel.activeSelf || LevelEndStat.instance.RankNumSprite.CurrentSprite.name != ""), 60 * 90));
        Assert.Equal(new[] { 1, 2, 3, 4 }, Racers.Select(r => r.rank).OrderBy(r => r).ToArray());
        int rank = CharacterAttributeOfMainPlayer.instance.rank;
        Assert.Equal(Main.rank, rank);
        Assert.Equal(rank < 4 ? "Rank_" + rank : "", LevelEndStat.instance.RankNumSprite.CurrentSprite.name);
        // The daily task records the role raced with (Dust, the role task 0 names) and goes to the server.
        GameServer.Call daily = GameServer.Calls.Last(c => c.Method == "reqUpdateTaskInfo" && (int)c.Args[0] == 0);
        Assert.StartsWith("0:1,", ((string)daily.Args[1]).Split('/')[1]);

        // The result button leaves the race scene and goes back to the lobby.
        EngineHost.RunSeconds(3);
        LevelEndStat.instance.resultBtn.Tap();
        Assert.Equal(1, CallsOf("reqLeaveGameScene"));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene" && MainSceneManager.instance != null, 600));
    }

    [Fact]
    public void NewAccountGoesFromLoginIntoTheGuideRaceAndPlaysItThroughWithTheRemote()
    {
        GlobalData.isTVMode = true;
        LoginWith(l => l.Btn_other);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "GameScene" && CharacterControlOfMianPlayer.instance != null, 600));
        EngineHost.RunFrames(5);
        Assert.Equal(GameModeType.Guide, GlobalData.gameModeType);
        Assert.Equal(MapTheme.Night, GlobalData.mapTheme);
        Character[] racers = Racers;
        Assert.Equal(BaseCharacterID.Dust, racers[0].characterAttribute.roleID);
        Assert.Equal(MOUNTID.Car, racers[0].characterAttribute.mountID);
        Assert.Equal(new[] { "眉清目秀的你", "冠军选手", "火力全开" }, racers.Skip(1).Select(r => r.name).ToArray());
        Assert.All(racers.Skip(1), r => Assert.NotNull(r.GetComponent<GuideAIControl>()));
        EasyFontTextMesh words = GuideInGameCtrl.Instance.transform.FindChild("guider/wordText").GetComponent<EasyFontTextMesh>();
        Assert.Contains("欢迎来到跑酷世界", words.text);

        // The player answers each tutorial step with the remote key it asks for, until the race is over.
        int dialogs = 0;
        string shown = words.text;
        for (int i = 0; i < 120 && !Main.isEndRace; i++)
        {
            GuideInGameCtrl.ActType act = GuideInGameCtrl.Instance.nextAct;
            KeyCode key = act == GuideInGameCtrl.ActType.SkillRelease_1 ? KeyCode.LeftArrow : act == GuideInGameCtrl.ActType.PetRelease ? KeyCode.UpArrow : KeyCode.Return;
            Key(key);
            EngineHost.RunSeconds(0.5f);
            if (words.text != shown)
            {
                dialogs++;
                shown = words.text;
            }
        }
        Assert.True(Main.isEndRace);
        Assert.True(dialogs >= 6);
        Assert.Equal(1, AccountInformation.Instance.guideStep);
        Assert.Equal("1,0,0,0,0", GameServer.Calls.Last(c => c.Method == "reqSpecialData").Args[0]);

        // The back button comes up after the race; a key press then leaves for the lobby.
        EngineHost.RunSeconds(9);
        Assert.True(CameraMove_zh.Instance.backMenuBtn.gameObject.activeSelf);
        EngineHost.PressKey(KeyCode.Return);
        EngineHost.RunFrames(1);
        Assert.Equal(1, CallsOf("reqLeaveGameScene"));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UIScene", 600));

        // In the lobby at step 1 the guide asks for a name: a banned word is refused, a valid name is taken.
        Assert.True(EngineHost.RunUntil(() => GuideInUICtrl.isGuide, 600));
        GetPlayerName naming = GetPlayerName.Instance;
        Assert.NotEqual("", naming.textInput.emptyDisplayLabel.text);
        naming.textInput.Text = "admin";
        naming.ConfirmBtn.Tap();
        EngineHost.RunSeconds(1);
        Assert.Equal("检测到敏感词汇!", UIHintManager.instance.transform.Cast<Transform>().Last().GetComponent<UIHint>().hintStr);
        Assert.Equal(1, AccountInformation.Instance.guideStep);
        naming.textInput.Text = "飞毛腿";
        naming.ConfirmBtn.Tap();
        EngineHost.RunSeconds(1);
        Assert.Equal("飞毛腿", GameServer.Calls.Last(c => c.Method == "reqUpdatePlayerInfo").Args[0]);
        Assert.Equal("飞毛腿", UpBarManager.instance.PlayerNameText.text);
        // The next step points at the friend match.
        Assert.Equal(2, AccountInformation.Instance.guideStep);
        Assert.True(GuideInUICtrl.Instance.GetTargetBtn().gameObject.activeSelf);
    }

    [Fact]
    public void LobbyGuideTakesTheOfferedNameAndLeadsThroughEachUnlockToThePlainLobby()
    {
        // The server's push of the account's progress: the guide race done and the name still to give; the friend
        // matches, wins and arena coins that open mounts, the arena and clothes counted.
        EnterHall(null, "1,3,2,1000,0");
        GetPlayerName naming = GetPlayerName.Instance;
        string offered = naming.textInput.emptyDisplayLabel.text;
        naming.ConfirmBtn.Tap();
        EngineHost.RunSeconds(1);
        Assert.Equal(offered, GameServer.Calls.Last(c => c.Method == "reqUpdatePlayerInfo").Args[0]);

        // The friend match the guide points at opens its room on the server's answer.
        GuideInUICtrl.Instance.GetTargetBtn().Tap();
        AnswerEvent(1);
        EngineHost.RunSeconds(1);
        Assert.Equal(EScene.pvpRoom, UISceneManager.Instance.curScene);

        // Each step points at a lobby button, which its target passes the press on to, or shows a line to close.
        var seen = new System.Collections.Generic.List<string>();
        while (GuideInUICtrl.isGuide && seen.Count < 12)
        {
            tk2dUIItem target = GuideInUICtrl.Instance.GetTargetBtn();
            (target.gameObject.activeSelf ? target : GuideInUICtrl.Instance.GetDialogBtn()).Tap();
            EngineHost.RunSeconds(1);
            seen.Add(AccountInformation.Instance.guideStep + ":" + UISceneManager.Instance.curScene);
        }
        Assert.Equal(new[] { "4:pvpRoom", "16:pvpRoom", "24:character", "25:main", "28:main", "29:character", "43:task", "44:task" }, seen);
        Assert.Equal(1, CallsOf("reqMatch"));
        Assert.Equal("44,3,2,1000,0", GameServer.Calls.Last(c => c.Method == "reqSpecialData").Args[0]);
    }

    /// <summary>A nail trap on the track at x, whose racers come back 2 further on.</summary>
    static GameObject Nail(float x)
    {
        GameObject nail = new GameObject("Nail");
        nail.tag = "nail";
        nail.transform.position = new Vector3(x, 0.5f, 0);
        BoxCollider box = nail.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.3f, 1, 30);
        GameObject revive = new GameObject("RevivePosition");
        revive.transform.position = new Vector3(x + 2, 1.5f, 0);
        nail.AddComponent<GetRevivePosition>().getPosition = revive;
        return nail;
    }

    static void Place(Character racer, float x)
    {
        racer.transform.position = new Vector3(x, racer.transform.position.y, racer.transform.position.z);
    }

    [Fact]
    public void RankOrderPutsArrivalsFirstAndEndsTheRestInTrackOrderAfterTheCountdown()
    {
        Character main = StartPracticeRace();
        Character[] computers = Racers.Skip(1).ToArray();
        float finish = CheckPointManager.intance.mapLength;

        // While running, the racer furthest along the track leads.
        Place(main, 100);
        Place(computers[0], 150);
        Place(computers[1], 60);
        Place(computers[2], finish - 1);
        CharacterMessage ranks = CharacterMessage.intance;
        Assert.Equal(new[] { 3, 2, 4, 1 }, Racers.Select(r => ranks.GetRank(r.transform)).ToArray());
        Assert.Same(computers[2].transform, ranks.GetRankTarget(0));
        Assert.Same(computers[0].transform, ranks.GetBehindTarget(main.transform, 1));
        Assert.Same(computers[1].transform, ranks.GetFrontTarget(main.transform, 1));

        // The one at the finish crosses it and keeps first place from then on, wherever the others run.
        EngineHost.RunSeconds(1);
        Assert.True(computers[2].isEndRace);
        Assert.Equal(1, computers[2].rank);
        Place(computers[0], computers[2].transform.position.x + 20);
        Assert.Equal(1, ranks.GetRank(computers[2].transform));
        Assert.Equal(2, ranks.GetRank(computers[0].transform));
        Place(computers[0], 150);

        // Ten seconds after the first arrival the race ends: the rest take their places in track order.
        EngineHost.RunSeconds(8);
        Assert.False(main.isEndRace);
        EngineHost.RunSeconds(3);
        Assert.Equal(new[] { 3, 2, 4, 1 }, Racers.Select(r => r.rank).ToArray());
        Assert.True(Racers.All(r => r.isEndRace));
        Assert.Equal(3, CharacterAttributeOfMainPlayer.instance.rank);
        Assert.True(EngineHost.RunUntil(() => LevelEndStat.instance.RankNumSprite.CurrentSprite.name == "Rank_3", 60 * 8));
    }

    [Fact]
    public void RacersCrossingTheFinishInTheSameFrameTakeTwoPlaces()
    {
        Character main = StartPracticeRace();
        Character computer = Racers[1];
        float finish = CheckPointManager.intance.mapLength;
        // The computer a hair ahead of the player, both a step before the finish line.
        Place(computer, finish - 0.95f);
        Place(main, finish - 1);
        Assert.True(EngineHost.RunUntil(() => main.isEndRace && computer.isEndRace, 60));
        Assert.Equal(new[] { 2, 1 }, new[] { main.rank, computer.rank });
    }

    [Fact]
    public void TrapKillsTheRacerWhoIsRebornShieldedAtTheTrapsRevivePoint()
    {
        Character main = StartPracticeRace(1, false);
        CharacterMainPlayrtInputAndOutput hud = CharacterMainPlayrtInputAndOutput.instance;
        float x = main.transform.position.x;
        Nail(x + 1.5f);
        Assert.True(EngineHost.RunUntil(() => main.currentState == StateName.DeathState, 60));
        Assert.Equal(1, TaskShowManager.instance.deathNum);
        Assert.False(hud.skillBtn.collider.enabled);
        Assert.False(hud.petBtn.collider.enabled);

        // Reborn after a second and a half, shielded while its body is carried on to the trap's revive point.
        EngineHost.RunSeconds(1.6f);
        Assert.NotEqual(StateName.DeathState, main.currentState);
        Assert.True(hud.skillBtn.collider.enabled);
        Nail(main.transform.position.x);
        EngineHost.RunSeconds(0.3f);
        Assert.NotEqual(StateName.DeathState, main.currentState);

        // At the revive point once its death time is over, running on; a trap now kills again.
        EngineHost.RunSeconds(main.characterAttribute.deathTime + 0.5f - 1.9f);
        Assert.InRange(main.transform.position.x, x + 3, x + 4.5f);
        float back = main.transform.position.x;
        EngineHost.RunSeconds(1);
        Assert.True(main.transform.position.x > back + 4);
        Nail(main.transform.position.x + 1);
        Assert.True(EngineHost.RunUntil(() => main.currentState == StateName.DeathState, 60));
        Assert.Equal(2, TaskShowManager.instance.deathNum);
    }

    [Fact]
    public void BuffsChangeTheRacersSpeedShieldsAndJumpsForTheirTime()
    {
        Character main = StartPracticeRace(1, false);
        EngineHost.RunSeconds(2);
        float speed = main.characterConstantVelocity;
        Assert.InRange(Speed(main), speed - 0.2f, speed + 0.2f);

        // A speed buff of 2 for 5 s.
        Key(KeyCode.Alpha7);
        EngineHost.RunSeconds(1);
        Assert.InRange(Speed(main), speed + 1.8f, speed + 2.2f);
        EngineHost.RunSeconds(7);
        Assert.InRange(Speed(main), speed - 0.2f, speed + 0.2f);

        // Two shields for 5 s: each trap takes one, then the racer is open again.
        Key(KeyCode.Alpha9);
        Assert.Equal(2, main.ShieldNum);
        Nail(main.transform.position.x + 1);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(1, main.ShieldNum);
        Nail(main.transform.position.x + 1);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(0, main.ShieldNum);
        Assert.NotEqual(StateName.DeathState, main.currentState);
        Nail(main.transform.position.x + 1);
        Assert.True(EngineHost.RunUntil(() => main.currentState == StateName.DeathState, 60));
        EngineHost.RunSeconds(main.characterAttribute.deathTime + main.characterAttribute.invincibleTime + 1);

        // Jumps locked for 3 s: the jump button does nothing, then works again.
        Key(KeyCode.Alpha0);
        CharacterMainPlayrtInputAndOutput.instance.jumpBtn.Tap();
        EngineHost.RunFrames(5);
        Assert.True(main.characterController.isGrounded);
        EngineHost.RunSeconds(3.5f);
        CharacterMainPlayrtInputAndOutput.instance.jumpBtn.Tap();
        EngineHost.RunFrames(5);
        Assert.False(main.characterController.isGrounded);
    }

    /// <summary>The monkey king's bell (slot 5; at level 1 one shield for 3 s and a 0.5 reduction) halves the slowdowns
    /// he takes until a trap breaks its shield.</summary>
    [Fact]
    public void TheBellsReductionOfSlowdownsEndsWithItsShield()
    {
        Character main = StartPracticeRace(4, false);
        List<int> levels = new List<int>(main.characterAttribute.skillLevels);
        levels[4] = 1;
        main.characterAttribute.skillLevels = levels;
        CharacterControlOfMianPlayer.instance.SkillChoose(5);
        CharacterMainPlayrtInputAndOutput.instance.skillBtn.Tap();
        EngineHost.RunFrames(5);
        Assert.Equal(1, main.ShieldNum);
        main.mBuffMgr.AddBuff(null, BuffID.SUBSPEED, 10, "0.5");
        Assert.Equal(0.75f, main.SubBuffSpeed);
        Nail(main.transform.position.x + 1);
        EngineHost.RunSeconds(1);
        Assert.Equal(0, main.ShieldNum);
        Assert.Equal(0.5f, main.SubBuffSpeed);
    }

    /// <summary>The racer's speed along the track over the next half second.</summary>
    static float Speed(Character racer)
    {
        float x = racer.transform.position.x;
        EngineHost.RunSeconds(0.5f);
        return (racer.transform.position.x - x) / 0.5f;
    }

    [Fact]
    public void SkillGivenToTheHudGoesOffFromItsButtonAndItsBallStopsTheRacerAhead()
    {
        Character main = StartPracticeRace();
        CharacterMainPlayrtInputAndOutput hud = CharacterMainPlayrtInputAndOutput.instance;
        Assert.False(hud.skillSprite.gameObject.activeSelf);
        hud.skillBtn.Tap();
        Assert.Equal(0, TaskShowManager.instance.skillNum);

        // Slot 1 of Dust, the ball, as a tutorial box gives it: the button shows it and fires it once.
        CharacterControlOfMianPlayer.instance.SkillChoose(1);
        Assert.True(hud.skillSprite.gameObject.activeSelf);
        Assert.Equal("SkillButtonSprite_0_0", hud.skillSprite.CurrentSprite.name);
        Character target = Racers[1];
        Place(target, main.transform.position.x + 1.5f);
        Place(Racers[2], main.transform.position.x - 5);
        Place(Racers[3], main.transform.position.x - 6);
        hud.skillBtn.Tap();
        Assert.False(hud.skillSprite.gameObject.activeSelf);
        Assert.Equal(1, TaskShowManager.instance.skillNum);
        hud.skillBtn.Tap();
        Assert.Equal(1, TaskShowManager.instance.skillNum);

        // The ball catches the racer ahead: it goes down, the kill counts for the player, and it runs again later.
        Assert.True(EngineHost.RunUntil(() => target.currentState == StateName.DeathState, 90));
        Assert.Equal(1, TaskShowManager.instance.killNum);
        Assert.Equal(0, TaskShowManager.instance.deathNum);
        EngineHost.RunSeconds(3);
        Assert.NotEqual(StateName.DeathState, target.currentState);
        float x = target.transform.position.x;
        EngineHost.RunSeconds(1);
        Assert.True(target.transform.position.x > x + 3);
    }

    /// <summary>What the race under way logs while run runs: the game's log and the engine's.</summary>
    static string RaceLog(System.Action<System.IO.StringWriter> run)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Debuger.EnableLog = true;
        try
        {
            run(log);
        }
        finally
        {
            System.Console.SetOut(console);
            Debuger.EnableLog = false;
        }
        return log.ToString();
    }

    [Fact]
    public void OnASecondRoleEachSkillSlotGoesOffFromTheHudAndJindowinSpeedsThePlayer()
    {
        // The fourth role, the monkey king.
        Character main = StartPracticeRace(4, false);
        string log = RaceLog(_ =>
        {
            CharacterMainPlayrtInputAndOutput hud = CharacterMainPlayrtInputAndOutput.instance;
            float speed = main.characterConstantVelocity;
            // Each slot the role has opened goes off from the HUD once the player runs (a prop box's skill it holds
            // fired); slot 3, Jindowin, carries the player faster than its own speed, which it runs at again first.
            for (int slot = 1; slot <= 4; slot++)
            {
                Assert.True(EngineHost.RunUntil(() =>
                {
                    hud.skillBtn.Tap();
                    return !hud.skillSprite.gameObject.activeSelf && main.currentState == StateName.RunState && (slot != 3 || Mathf.Abs(main.characterController.velocity.x - speed) < 0.1f);
                }, 600));
                CharacterControlOfMianPlayer.instance.SkillChoose(slot);
                hud.skillBtn.Tap();
                Assert.False(hud.skillSprite.gameObject.activeSelf);
                if (slot == 3)
                {
                    EngineHost.RunSeconds(0.5f);
                    Assert.True(Speed(main) > speed + 2);
                }
                EngineHost.RunSeconds(3);
            }
        });
        for (int slot = 1; slot <= 4; slot++)
        {
            Assert.Contains("SkillManager " + main.name + " skill " + slot + " : " + (SkillName)(18 + slot), log);
        }
        Assert.DoesNotContain("no skill prefab", log);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void PracticeComputersFireTheSkillsOfThePropBoxesTheyRunThrough()
    {
        StartPracticeRace();
        string log = RaceLog(raceLog =>
        {
            Assert.True(EngineHost.RunUntil(() => new[] { "电脑1", "电脑2", "电脑3" }.All(n => raceLog.ToString().Contains("SkillManager " + n + " skill")), 60 * 60));
        });
        Assert.DoesNotContain("no skill prefab", log);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void StarsFillThePetGaugeAndThePetButtonRidesTheMountThenFiresItsAttack()
    {
        // The server's pushes: the first role is chosen and no mount (the pet page was never opened).
        EnterHall(() => GameServer.CallClient(Player, "onSelectItem", 1, 0));
        GlobalData.PetType = 0;
        // The server's mount list holds a car, and the pet page has chosen it.
        var mounts = new System.Collections.Generic.Dictionary<string, object> { { "values", new System.Collections.Generic.List<object> { "0,8,1" } } };
        GameServer.CallClient(Player, "onMountList", mounts);
        EngineHost.RunFrames(2);
        GlobalData.PetType = (int)MOUNTID.Car;
        EnterPractice();
        TaskShowManager.instance.AnyClickToStart.Tap();
        EngineHost.RunSeconds(4);
        Character main = Main;
        CharacterMainPlayrtInputAndOutput hud = CharacterMainPlayrtInputAndOutput.instance;
        Assert.NotNull(main.characterAttribute.mountBean);

        // An empty gauge calls nothing.
        hud.petBtn.Tap();
        Assert.False(main.isMount);

        // The star key (A, also the remote's left) adds nothing in a release build.
        EngineHost.PressKey(KeyCode.A);
        EngineHost.RunFrames(5);
        EngineHost.ReleaseKey(KeyCode.A);
        Assert.Equal(0, UIPetEnergyProgress.instance.ProgressNum);

        // In a development build, stars (the star key) fill the gauge; the pet button then calls the car, which empties it.
        Debug.isDebugBuild = true;
        EngineHost.PressKey(KeyCode.A);
        EngineHost.RunFrames(CharacterAttributeOfMainPlayer.instance.starMountNeed + 5);
        EngineHost.ReleaseKey(KeyCode.A);
        Assert.Equal(CharacterAttributeOfMainPlayer.instance.starMountNeed, UIPetEnergyProgress.instance.ProgressNum);
        hud.petBtn.Tap();
        Assert.True(main.isMount);
        Assert.Equal(0, UIPetEnergyProgress.instance.ProgressNum);
        Assert.Equal(1, TaskShowManager.instance.mountNum);
        float speed = main.characterConstantVelocity;
        Assert.True(Speed(main) > speed + 1);

        // The second press fires the car's attack once; the ride ends after the mount's time.
        hud.petBtn.Tap();
        Assert.True(main.isMountAttack);
        EngineHost.RunSeconds(main.characterAttribute.mountBean.lastTime);
        Assert.False(main.isMount);
    }
}
