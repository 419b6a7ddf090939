// The race scene (GameScene) and the prefabs it loads: the race's managers, the camera, the HUD and the results
// screens, the racer prefab GameEnterInitialize copies four times, and the map chunks, finish line, rag dolls, souls,
// mounts and guide parts the race code takes from Resources. The track is plain: a floor a chunk long with a prop
// box and a few stars on it, the finish line's trigger with the podium jump behind it. Missing art stays blank.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Prefabs the scene's fields point at (assets, not scene objects), under paths of their own.</summary>
    const string ScenePrefabs = "GameScene/Scene/";

    /// <summary>The length of a map chunk's floor: the practice level's 300 over its four chunks.</summary>
    const float ChunkLength = 75f;

    static partial void BuildGameScene()
    {
        RegisterRacePrefabs();

        Root<GameManager>("GameManager");

        // The camera follows the local racer; its trigger box meets the track's camera zones and the finish.
        Root<CameraMove_zh>("Main Camera", c =>
        {
            c.gameObject.tag = "MainCamera";
            c.gameObject.AddComponent<Camera>();
            Trigger(c.gameObject, new Vector3(1, 1, 30), Vector3.zero);
            c.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            c.transform.position = new Vector3(0, 0, -10);
        });
        Root<MinCamera_zh>("MinCamera", m =>
        {
            m.gameObject.AddComponent<Camera>().enabled = false;
            Child<MeshRenderer>(m.transform, "CameraBG");
            Child<MeshRenderer>(m.transform, "CameraFrame");
        });

        // GameEnterInitialize, CharacterMessage and CharacterAttributeOfMainPlayer share one object; the last one
        // places the racers in its Awake, after the other two have set their instances.
        GameObject init = new GameObject("GameEnterInitialize");
        Fill(init.AddComponent<CharacterMessage>(), 1);
        Fill(init.AddComponent<CharacterAttributeOfMainPlayer>(), 1);
        // The skill prefabs, six a role in role order (SkillName), each with its slot's launcher; a skill with no script of
        // its own is a blank prefab. The practice computers, which have no role, carry the first role's six each.
        CharacterMessage message = init.GetComponent<CharacterMessage>();
        Type[] launchers = { typeof(MasterBalls), typeof(Mines), typeof(Skateboard), typeof(Leafattacks), typeof(Kaqiu), null,
            typeof(Shurikens), typeof(Darts), null, typeof(Silentmagic), typeof(Lasers), null,
            null, typeof(Messfileds), null, typeof(Machinehook), null, typeof(Hotfire),
            typeof(BananaPals), typeof(ChiWave), typeof(JindowinXuXu), typeof(ScalingCudgel), typeof(JinZhongZhao), null,
            null, null, null, null, null, null };
        message.skillObj = new GameObject[launchers.Length];
        for (int i = 0; i < launchers.Length; i++)
        {
            message.skillObj[i] = SkillPrefab((SkillName)(i + 1), launchers[i]);
        }
        message.npcSkillObj = new GameObject[3 * 6];
        for (int i = 0; i < message.npcSkillObj.Length; i++)
        {
            message.npcSkillObj[i] = message.skillObj[i % 6];
        }
        GameEnterInitialize enter = init.AddComponent<GameEnterInitialize>();
        Fill(enter, 1);
        enter.gamePlayer = Prefab<CharacterAttribute>("GamePlayer", BuildRacer);
        enter.positionInitial = new Vector3[] { new Vector3(0, 1, 0.3f), new Vector3(0.6f, 1, 0.2f), new Vector3(1.2f, 1, 0.1f), new Vector3(1.8f, 1, 0) };

        // The map: chunks laid a chunk's floor apart.
        Root<CheckPointManager>("CheckPointManager", c => c.gameObject.AddComponent<MapLoader>().chunkLength = ChunkLength);

        // The HUD: the racer's buttons, the tap to start, the place, the pet gauge, the kill feed and the stars. It sits
        // away from the track, as on its own camera; its buttons have the colliders tk2d taps hit.
        Root<CharacterMainPlayrtInputAndOutput>("MainPlayerInput", h =>
        {
            h.transform.position = new Vector3(0, 1000, 0);
            foreach (tk2dUIItem button in new[] { h.jumpBtn, h.skillBtn, h._SkillBtn, h.petBtn })
            {
                button.gameObject.AddComponent<BoxCollider>();
            }
        });
        Root<TaskShowManager>("TaskShowManager", t => t.AnyClickToStart.gameObject.SetActive(false));
        Root<ShowRoleRankInGame>("ShowRoleRankInGame");
        RootWithPrefabs<UIPetEnergyProgress>("UIPetEnergyProgress", u =>
        {
            // The light over the pet button is a sprite; the draining bar sits in its own time bar.
            u.petLightAni = Child<tk2dSpriteAnimator>(u.transform, "petLightAni");
            u.petLightAni.gameObject.AddComponent<tk2dSprite>();
            u.PetStarEnergy_Reduce = Child<SpriteRenderer>(Child<Transform>(u.transform, "TimeBar"), "PetStarEnergy_Reduce");
        });
        RootWithPrefabs<UICameraShowInfo>("UICameraShowInfo", u => u.CharacterKillInfoPre = Prefab<UICharacterKillInfo>("CharacterKillInfo", BuildKillInfo),
            u => Child<Transform>(u.transform, "UI"));
        RootWithPrefabs<UIAddStarEffect>("UIAddStarEffect", u => u.StarPre = Prefab<StarCtrl>("Star", go => go.AddComponent<TrailRenderer>()));

        // The end screens: the countdown, the practice results and the PVP results.
        RootWithPrefabs<StatResultManager>("StatResultManager", s => s.countDownPre = Prefab<CountDownEffect>("CountDown", go =>
        {
            CountDownEffect c = go.GetComponent<CountDownEffect>();
            c.Nums = new tk2dTextMesh[3];
            for (int i = 0; i < c.Nums.Length; i++)
            {
                c.Nums[i] = Child<tk2dTextMesh>(go.transform, "Num_" + i);
            }
        }));
        RootWithPrefabs<LevelEndStat>("LevelEndStat", l => l.starParticlePre = Prefab<ParticleSystem>("StarParticle", go => { }), l =>
        {
            Transform panel = Child<Transform>(l.transform, "Panel");
            Child<tk2dSlicedSprite>(panel, "BG");
            panel.gameObject.SetActive(false);
            l.StarSprite = new tk2dSprite[3];
            l.StarSpriteTrans = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                l.StarSprite[i] = Child<tk2dSprite>(l.starPanel, "Star_" + i);
                l.StarSpriteTrans[i] = Child<Transform>(l.starPanel, "StarPos_" + i);
            }
            l.FailedPanel.SetActive(false);
        });
        // The PVP results: a panel with the rows' list, the title's credit change and the win mark, and the row prefab.
        PVPEndStat end = RootWithPrefabs<PVPEndStat>("PVPEndStat", p =>
        {
            p.pvpPlayerResultBarPre = Prefab<PVPPlayerResultBar>("PVPPlayerResultBar", BuildResultBar);
            p.panel = Child<Transform>(p.transform, "Panel");
            Child<Transform>(p.panel, "MainInfo");
            Child<TextMesh>(Child<Transform>(p.panel, "Title"), "AddGrade");
            Child<Transform>(Child<Transform>(p.panel, "MidInfo"), "Success");
            Child<tk2dSprite>(p.panel, "BG");
            p.panel.gameObject.SetActive(false);
        });
        // The TV remote's cursor and its hint sprite, and the PVP results' links: slot 1 the confirm button, 2 to 9 each
        // row's info and add-friend buttons, 10 to 12 the player card's, 13 add-all.
        Root<TVCtrl_Game>("TVCtrl_Game", t =>
        {
            t.TVCursorTrans.gameObject.AddComponent<MeshRenderer>();
            t.YKQSprite.gameObject.AddComponent<MeshRenderer>();
            t.endBtnLink.btnArr = new System.Collections.Generic.List<BtnLink>();
            for (int i = 0; i < 14; i++)
            {
                t.endBtnLink.btnArr.Add(new BtnLink());
            }
            t.endBtnLink.btnArr[1].keyBtn = end.confirmBtn_s;
            t.endBtnLink.btnArr[13].keyBtn = end.addAllFriend;
        });
    }

    /// <summary>A root object whose prefab fields are set (by prefabs) before the rest are filled, so no stand-in
    /// copy of a prefab lives in the scene.</summary>
    static T RootWithPrefabs<T>(string name, Action<T> prefabs, Action<T> set = null) where T : Component
    {
        T c = new GameObject(name).AddComponent<T>();
        prefabs(c);
        Fill(c, 3);
        if (set != null)
        {
            set(c);
        }
        return c;
    }

    /// <summary>An asset prefab with T on it, built on its first load, that a scene field can point at; what build leaves
    /// empty is filled.</summary>
    static T Prefab<T>(string name, Action<GameObject> build) where T : Component
    {
        EngineHost.RegisterPrefab(ScenePrefabs + name, go =>
        {
            T c = go.AddComponent<T>();
            build(go);
            Fill(c, 1);
        });
        return ((GameObject)Resources.Load(ScenePrefabs + name)).GetComponent<T>();
    }

    /// <summary>A skill's prefab with its launcher and the parts the launcher's code reaches.</summary>
    static GameObject SkillPrefab(SkillName skill, Type launcher)
    {
        EngineHost.RegisterPrefab(ScenePrefabs + "Skill/" + skill, go =>
        {
            if (launcher == null)
            {
                return;
            }
            Component c = go.AddComponent(launcher);
            if (launcher == typeof(Skateboard))
            {
                go.AddComponent<Rigidbody>().useGravity = false;
            }
            else if (launcher == typeof(Leafattacks))
            {
                go.AddComponent<tk2dSpriteAnimator>();
            }
            else if (launcher == typeof(JindowinXuXu))
            {
                // The jetpack's exhaust fades through the particles under its blow.
                go.AddComponent<tk2dSprite>();
                go.AddComponent<Rigidbody>().useGravity = false;
                JindowinXuXu jetpack = (JindowinXuXu)c;
                jetpack.BlowParticle = Child<ParticleSystem>(go.transform, "BlowParticle");
                Child<ParticleSystem>(jetpack.BlowParticle.transform, "Blow_0");
                Child<ParticleSystem>(jetpack.BlowParticle.transform, "Blow_1");
            }
            else if (launcher == typeof(ScalingCudgel))
            {
                go.AddComponent<tk2dSlicedSprite>();
                Child<tk2dSpriteAnimator>(go.transform, "tx");
                go.AddComponent<Rigidbody>().useGravity = false;
                Trigger(go, new Vector3(0.5f, 2, 30), Vector3.zero);
            }
            else if (launcher == typeof(ChiWave))
            {
                go.AddComponent<Rigidbody>().useGravity = false;
                Trigger(go, new Vector3(0.5f, 0.5f, 30), Vector3.zero);
            }
            else if (launcher == typeof(JinZhongZhao))
            {
                // One layer of the bell for each of its shields, three at most.
                JinZhongZhao bell = (JinZhongZhao)c;
                bell.PsNum = new GameObject[3];
                for (int i = 0; i < bell.PsNum.Length; i++)
                {
                    bell.PsNum[i] = Child<Transform>(go.transform, "Ps_" + i).gameObject;
                }
            }
            else if (launcher == typeof(Kaqiu) || launcher == typeof(Silentmagic))
            {
                Trigger(go, new Vector3(0.5f, 0.5f, 30), Vector3.zero);
            }
            Fill(c, 1);
        });
        return (GameObject)Resources.Load(ScenePrefabs + "Skill/" + skill);
    }

    static BoxCollider Trigger(GameObject go, Vector3 size, Vector3 center)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = center;
        return box;
    }

    static GameObject Tagged(Transform parent, string name, string tag, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.tag = tag;
        return go;
    }

    /// <summary>The racer: its controller, animation, attributes and the Character state machine, with the children
    /// the race code looks up (the body "People" with its name label, the smoke and fast-run effects).</summary>
    static void BuildRacer(GameObject go)
    {
        // The prefab's own role and speeds (Dust at level 1): a racer set up after its Start (a PVP joiner, a robot
        // after the first) starts as this, so its Start finds a rag doll and a speed.
        CharacterAttribute attribute = go.GetComponent<CharacterAttribute>();
        attribute.roleID = BaseCharacterID.Dust;
        attribute.velocity = 8f;
        attribute.maxVelocity = 12f;
        // The controller's shape is the one a mount gives back when the ride ends (CarCrol.OnFinish).
        go.tag = "character";
        CharacterController cc = go.AddComponent<CharacterController>();
        cc.radius = 0.28f;
        cc.height = 2.91f;
        cc.center = new Vector3(-0.18f, 0.59f, 0);
        go.AddComponent<CharacterSpriteAnimationHelperLWF>();
        go.AddComponent<CharacterAnimation>();
        go.AddComponent<Character>();
        Transform people = Child<Transform>(go.transform, "People");
        Child<TextMesh>(people, "DisplayName");
        Child<Transform>(people, "Head");
        Child<Transform>(go.transform, "RunSmoke");
        Child<ParticleSystem>(go.transform, "RunFast");
        Child<Transform>(go.transform, "RunningEffect");
    }

    /// <summary>A row of the PVP results: its award icons and numbers, and the credit and cup texts each in its own box.</summary>
    static void BuildResultBar(GameObject go)
    {
        PVPPlayerResultBar bar = go.GetComponent<PVPPlayerResultBar>();
        bar.pvpCreditText = Child<TextMesh>(Child<Transform>(go.transform, "PvpCredit"), "Text");
        bar.cupNumText = Child<TextMesh>(Child<Transform>(go.transform, "Cup"), "Text");
        bar.awardSprite = new tk2dSprite[4];
        bar.awardNumText = new TextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            bar.awardSprite[i] = Child<tk2dSprite>(go.transform, "Award_" + i);
            bar.awardNumText[i] = Child<TextMesh>(bar.awardSprite[i].transform, "Num");
        }
    }

    static void BuildKillInfo(GameObject go)
    {
        Child<tk2dSprite>(Child<tk2dSprite>(go.transform, "KillerSprite").transform, "BG");
        Child<tk2dSprite>(go.transform, "DeatherSprite");
        Child<TextMesh>(go.transform, "KillerNameText");
        Child<TextMesh>(go.transform, "DeatherNameText");
        Child<tk2dSprite>(go.transform, "KillSprite");
        Child<tk2dSprite>(go.transform, "PlayerArrow");
        Child<tk2dClippedSprite>(go.transform, "LightClip_0");
        Child<tk2dClippedSprite>(go.transform, "LightClip_1");
    }

    /// <summary>The prefabs the race loads by path: map chunks and the finish, rag dolls, the soul, mounts and the
    /// guide's trigger.</summary>
    static void RegisterRacePrefabs()
    {
        foreach (MapTheme theme in Enum.GetValues(typeof(MapTheme)))
        {
            for (int id = 1; id <= 8; id++)
            {
                EngineHost.RegisterPrefab("GameMap/" + theme + "/Chunk_" + id, BuildChunk);
            }
        }
        EngineHost.RegisterPrefab("GameMap/Guide/Chunk_1", BuildGuideChunk);
        for (int id = 2; id <= 8; id++)
        {
            EngineHost.RegisterPrefab("GameMap/Guide/Chunk_" + id, BuildChunk);
        }
        EngineHost.RegisterPrefab("GameMap/Finish", go =>
        {
            // The finish line ranks the racers; the podium jump behind it puts the first three on their spots.
            go.tag = "Finish";
            Trigger(go, new Vector3(0.5f, 20, 30), new Vector3(0, 5, 0));
            GameObject jump = Tagged(go.transform, "FinishJump", "FinishJump", new Vector3(6, 0, 0));
            Trigger(jump, new Vector3(0.5f, 20, 30), new Vector3(0, 5, 0));
            for (int place = 1; place <= 3; place++)
            {
                Tagged(jump.transform, place.ToString(), "Untagged", new Vector3(4 + 2 * place, 1, 0));
            }
            Floor(go.transform, 40);
        });

        // Rag dolls by role name, and by number for the practice computers, which have no role; their parts fly apart.
        Action<GameObject> ragdoll = go =>
        {
            go.AddComponent<CharacterRagdoll>();
            foreach (string part in new[] { "Body", "Head", "Face" })
            {
                Child<tk2dSprite>(go.transform, part).gameObject.AddComponent<Rigidbody>();
            }
        };
        foreach (BaseCharacterID role in Enum.GetValues(typeof(BaseCharacterID)))
        {
            EngineHost.RegisterPrefab("Ragdoll/Body/" + role, ragdoll);
        }
        for (int npc = 1; npc <= 9; npc++)
        {
            EngineHost.RegisterPrefab("Ragdoll/Body/" + npc, ragdoll);
        }
        // What the skill launchers spawn from their pools: the bouncing ball, the mine and the leaf.
        EngineHost.RegisterPrefab("Prefab/Dust/MasterBall/MasterBall", go =>
        {
            go.AddComponent<MasterBall>();
            go.AddComponent<Rigidbody>();
            Trigger(go, new Vector3(0.4f, 0.4f, 30), Vector3.zero);
        });
        EngineHost.RegisterPrefab("Prefab/Mine", go =>
        {
            go.AddComponent<tk2dSpriteAnimator>();
            go.AddComponent<Mine>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 30);
            Trigger(Child<Transform>(go.transform, "Collider").gameObject, new Vector3(0.6f, 0.6f, 30), Vector3.zero);
        });
        EngineHost.RegisterPrefab("Prefab/Dust/Leafattack/Leafattack", go =>
        {
            Fill(go.AddComponent<Leafattack>(), 1);
            Trigger(go, new Vector3(0.5f, 0.5f, 30), Vector3.zero);
        });
        EngineHost.RegisterPrefab("Prefab/MonkeyKing/BananaPal/BananaPal", go =>
        {
            Fill(go.AddComponent<BananaPal>(), 1);
            go.AddComponent<Rigidbody>();
            Trigger(go, new Vector3(0.4f, 0.4f, 30), Vector3.zero);
        });
        EngineHost.RegisterPrefab("CarSheel/CarSheel", go => Child<BoxCollider>(go.transform, "Sheel").gameObject.AddComponent<CarSheel>().collider.isTrigger = true);
        EngineHost.RegisterPrefab("Soul", go => go.AddComponent<Reborn>().RebornTime = 2f);

        // Mounts: the ride's controller (a MountBaseBehavior named after the mount), its tools and its animator
        // with the saddle. The dragon of the guide's computers has no controller of its own.
        RegisterMount<AlpacaCrol>(MOUNTID.Alpaca, "AlpacaAnimatedSprite");
        RegisterMount<BearCrol>(MOUNTID.Bear, "BabyLooAnimatedSprite");
        RegisterMount<CaterpillarCrol>(MOUNTID.Caterpillar, "CaterpillarAnimatedSprite");
        RegisterMount<CarCrol>(MOUNTID.Car, "CarAnimatedSprite");
        RegisterMount<MountTools>(MOUNTID.Dragon, "DragonAnimatedSprite");

        // The guide: the trigger box each racer carries and the tutorial's dialog overlay.
        EngineHost.RegisterPrefab("Guide/GuideInGameTrigger", go => go.AddComponent<GuideInGameTrigger>());
        EngineHost.RegisterPrefab("Guide/GuideInGameCtrl", go =>
        {
            go.AddComponent<GuideInGameCtrl>();
            Child<tk2dSprite>(go.transform, "MaskBG");
            Child<tk2dUIItem>(go.transform, "TargetBtn");
            Child<Transform>(go.transform, "TargetBtnMask");
            Child<Transform>(go.transform, "Finger");
            Transform guider = Child<Transform>(go.transform, "guider");
            Child<EasyFontTextMesh>(guider, "wordText");
            Child<tk2dSprite>(guider, "head");
            Child<MeshRenderer>(go.transform, "guiderBG");
            Child<tk2dUIItem>(go.transform, "backBtn").gameObject.SetActive(false);
            Transform tvBtns = Path(go.transform, "Anchor (MiddleLeft)/TVBtnContent");
            for (int i = 0; i < 5; i++)
            {
                Child<tk2dUIItem>(tvBtns, "TVBtn_" + i);
            }
        });
    }

    static void RegisterMount<T>(MOUNTID mount, string animatedSprite) where T : Component
    {
        EngineHost.RegisterPrefab("Mount/" + mount, go =>
        {
            go.AddComponent<T>();
            if (go.GetComponent<MountTools>() == null)
            {
                go.AddComponent<MountTools>();
            }
            Transform sprite = Child<Transform>(go.transform, animatedSprite);
            Child<Transform>(sprite, "SaddlePosition");
            Child<LWFPlayerAnimatedSprite>(sprite, "LWF");
            sprite.gameObject.AddComponent<MountScriptLWF>();
        });
    }

    /// <summary>A chunk: the floor along it (its top at y 0, on the earth layer), a prop box and a row of stars.</summary>
    static void BuildChunk(GameObject go)
    {
        Floor(go.transform, ChunkLength);
        GameObject box = Tagged(go.transform, "PropBox", "propBox", new Vector3(20, 0.5f, 0));
        Trigger(box, new Vector3(1, 1, 30), Vector3.zero);
        box.AddComponent<tk2dSprite>();
        for (int i = 0; i < 5; i++)
        {
            GameObject star = Tagged(go.transform, "Star_" + i, "star", new Vector3(30 + i, 0.5f, 0));
            Trigger(star, new Vector3(0.5f, 0.5f, 30), Vector3.zero);
        }
    }

    /// <summary>The guide's first chunk: the tutorial's markers along it (tag gameGuide, named after the step they
    /// start: Dialog_n), the tutorial's skill box (Prop/Box/Box1) and stars for the pet's gauge.</summary>
    static void BuildGuideChunk(GameObject go)
    {
        Floor(go.transform, ChunkLength);
        foreach (var marker in new[] { ("Dialog_1", 8f), ("Dialog_4", 16f), ("Dialog_5", 24f), ("Dialog_6", 34f), ("Dialog_14", 44f), ("Dialog_16", 60f), ("Dialog_17", 66f) })
        {
            Trigger(Tagged(go.transform, marker.Item1, "gameGuide", new Vector3(marker.Item2, 1, 0)), new Vector3(0.5f, 20, 30), Vector3.zero);
        }
        Transform box = Path(go.transform, "Prop/Box/Box1");
        box.localPosition = new Vector3(30, 0, 0);
        Trigger(Tagged(box, "prop_guide", "propBox", new Vector3(0, 0.5f, 0)), new Vector3(1, 1, 30), Vector3.zero).gameObject.AddComponent<tk2dSprite>();
        for (int i = 0; i < 42; i++)
        {
            Trigger(Tagged(go.transform, "Star_" + i, "star", new Vector3(45 + i * 0.3f, 0.5f, 0)), new Vector3(0.2f, 0.5f, 30), Vector3.zero);
        }
    }

    static void Floor(Transform parent, float length)
    {
        GameObject floor = Tagged(parent, "Earth", "earth", Vector3.zero);
        floor.layer = 9;
        BoxCollider box = floor.AddComponent<BoxCollider>();
        box.size = new Vector3(length, 1, 30);
        box.center = new Vector3(length * 0.5f, -0.5f, 0);
    }
}
