// The character screen of the lobby (ui.Scenes[1], CharacterSceneManager) with its four pages: 1 the characters
// (CharacterShow, CharacterScroll, CharacterAttribute_UI), 2 the dressing room (DressSceneManager and its four
// DressMgrBase panels), 3 the mounts (PetManager, PetAttribute, PetAnimationControl) and 4 the eggs (EggManager,
// EggInfoManager); and the lobby overlays that every switch of sub-screen reaches (UISceneManager.SwitchScene and
// CheckPanelClose) and that these pages' purchases use: the top bar, the pay and hint popups, the TV remote and its
// button links, the own-profile panel and another player's card (the later parts of the lobby add to these). The
// prefabs the screens spawn are assets (EngineHost.RegisterPrefab), so they never wake.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildCharacterParts(UISceneManager ui)
    {
        MainSceneManager main = (MainSceneManager)ui.Scenes[0];
        CharacterSceneManager scene = (CharacterSceneManager)ui.Scenes[1];
        scene.HasBackButton = true;

        // The main hall shows the character in use and the mount in use: its character is a full model, and the
        // mount's level label sits in the mount's info box (hiding the label's parent must not hide the hall).
        DressModel(main.CharacterPre);
        main.PetLevelText.transform.parent = main.transform.FindChild("Anchor (MiddleCenter)/MidInfo/PetInfo");

        scene.CharacterPanels = new Transform[]
        {
            BuildCharacterShow(scene.transform),
            BuildCharacterAttribute(scene.transform),
            BuildDressRoom(scene.transform),
            BuildMounts(scene.transform),
            BuildEggs(scene.transform),
        };

        BuildLobbyOverlays(scene);
    }

    #region 页面 1: 角色
    /// <summary>Panel 0 (pages 1 and 2): the row of characters with the portrait buttons under it.</summary>
    static Transform BuildCharacterShow(Transform parent)
    {
        GameObject panel = PanelObject(parent, "CharacterShow");
        CharacterScroll scroll = panel.AddComponent<CharacterScroll>();
        scroll.HeadBtnPre = Asset<tk2dUIItem>("HeadBtn", b =>
        {
            b.gameObject.AddComponent<tk2dSprite>();
            Child<MeshRenderer>(b.transform, "Lock");
        });
        Fill(scroll, 2);
        scroll.ClickArea.gameObject.AddComponent<MeshRenderer>();
        scroll.ClickArea.gameObject.AddComponent<BoxCollider>().enabled = false;
        scroll.hasPitchOnTrans.gameObject.AddComponent<MeshRenderer>();
        scroll.clickPitchOnTrans.gameObject.AddComponent<MeshRenderer>();

        CharacterShow show = panel.AddComponent<CharacterShow>();
        // The characters stand in the row that the portraits scroll (CharacterScroll finds them there by name).
        show.CharacterTrans = scroll.Content;
        show.CharacterPrefab = Asset<CharacterAnimationControl>("Character", DressModel);
        show.CharacterGradeUpPre = AssetObject("CharacterGradeUp");
        Fill(show, 2);
        Path(show.transform, "InfoBar");
        Path(show.UnlockPanel, "Panel/HeadSprite").gameObject.AddComponent<tk2dSprite>();
        Path(show.UnlockPanel, "Mask");
        return panel.transform;
    }

    /// <summary>Panel 1 (page 1): the shown character's stats, its six skills and the buy/upgrade buttons.</summary>
    static Transform BuildCharacterAttribute(Transform parent)
    {
        GameObject panel = PanelObject(parent, "CharacterAttribute");
        CharacterAttribute_UI attribute = panel.AddComponent<CharacterAttribute_UI>();
        attribute.attributeBar = AssetObject("AttributeBar", bar =>
        {
            foreach (string name in new[] { "NumText", "NextNumText", "AttributeName" })
            {
                Child<EasyFontTextMesh>(bar.transform, name);
            }
            Child<tk2dSprite>(bar.transform, "Arrow");
        });
        attribute.skillBar = AssetObject("SkillBar", bar =>
        {
            bar.AddComponent<tk2dUIItem>();
            Child<tk2dSprite>(bar.transform, "SkillSprite");
            Child<EasyFontTextMesh>(bar.transform, "SkillName");
            Child<EasyFontTextMesh>(bar.transform, "Introduce");
            Child<tk2dSprite>(bar.transform, "LockSprite");
            Child<MeshRenderer>(bar.transform, "SkillMaxSprite");
            tk2dUIItem upgrade = Child<tk2dUIItem>(bar.transform, "UpgradeBtn");
            Child<EasyFontTextMesh>(Child<tk2dSprite>(upgrade.transform, "PriceUnit").transform, "Num");
            Child<tk2dSprite>(upgrade.transform, "BtnSprite");
        });
        attribute.SkillGradeUpPre = Asset<ParticleSystem>("SkillGradeUp");
        attribute.SkillScrollArrows = new Transform[] { Child<MeshRenderer>(panel.transform, "LeftArrow").transform, Child<MeshRenderer>(panel.transform, "RightArrow").transform };
        Fill(attribute, 2);

        Path(panel.transform, "Attribute/Bars");
        Path(panel.transform, "SixSkills/Scroll").gameObject.AddComponent<UIScrollableArea_zh>();
        Child<TextMesh>(Path(panel.transform, "SixSkills/Scroll/Content/SkillInfo"), "Info");

        Child<tk2dSprite>(attribute.UpgradeBtn.transform, "BtnSprite");
        Child<tk2dSprite>(attribute.UpgradeBtn.transform, "PriceUnit");
        Child<EasyFontTextMesh>(attribute.UpgradeBtn.transform, "Num");
        Child<MeshRenderer>(attribute.UpgradeBtn.transform, "xiaohao");

        // The one-key skill upgrade shows its price (coin, diamond or both) beside it.
        Transform allSkill = Path(panel.transform, "SixSkills/AllSkillUpgrade");
        attribute.AllSkillUpgradeBtn.transform.parent = allSkill;
        Child<EasyFontTextMesh>(Child<tk2dSprite>(allSkill, "PriceUnit_1").transform, "Num");
        Child<EasyFontTextMesh>(Child<tk2dSprite>(allSkill, "PriceUnit_2").transform, "Num");

        foreach (Transform hint in new[] { attribute.MaxSkillLevelHintPanel, attribute.MaxRoleLevelHintPanel })
        {
            Path(hint, "Panel");
            Path(hint, "MaskBG");
        }
        return panel.transform;
    }

    /// <summary>A character model as the lobby shows it: the animator, its LWF body and head, shadow and exhaust.</summary>
    static void DressModel(CharacterAnimationControl character)
    {
        character.gameObject.AddComponent<CharacterAnimation>();
        Fill(character.gameObject.AddComponent<CharacterSpriteAnimationHelperLWF>(), 1);
        Fill(character, 1);
        if (character.transform.FindChild("Shadow") == null)
        {
            Child<MeshRenderer>(character.transform, "Shadow");
        }
        Path(character.transform, "RunningEffect");
    }
    #endregion

    #region 页面 2: 服装
    /// <summary>Panel 2 (page 2): the dressing room, a tab and a grid of items for each DressType.</summary>
    static Transform BuildDressRoom(Transform parent)
    {
        GameObject panel = PanelObject(parent, "DressRoom");
        DressSceneManager dress = panel.AddComponent<DressSceneManager>();
        dress.itemPrefab = Asset<DressItemBase>("DressItem", DressItem);
        dress.unlockParticlePre = Asset<ParticleSystem>("UnlockParticle");
        int count = Enum.GetValues(typeof(DressType)).Length;
        dress.SwitchBtns = new tk2dUIItem[count];
        dress.btnBG = new tk2dSprite[count];
        for (int i = 0; i < count; i++)
        {
            dress.SwitchBtns[i] = Child<tk2dUIItem>(panel.transform, (DressType)i + "Btn");
            dress.SwitchBtns[i].gameObject.AddComponent<tk2dSprite>();
            dress.btnBG[i] = Child<tk2dSprite>(dress.SwitchBtns[i].transform, "BtnBG");
        }
        Fill(dress, 2);

        // One panel each, in DressType order; each finds its grid at Content/<type>/Content, with item 0 (the
        // character's own costume) and the two cursors already there.
        dress.DressMgrBaseArr = new DressMgrBase[]
        {
            DressPanel<ClothesManager>(panel.transform, DressType.Clothes),
            DressPanel<HatsManager>(panel.transform, DressType.Hat),
            DressPanel<FacesManager>(panel.transform, DressType.Face),
            DressPanel<EffectsManager>(panel.transform, DressType.Effect),
        };
        dress.ClothesPanels = Array.ConvertAll(dress.DressMgrBaseArr, m => m.transform);
        return panel.transform;
    }

    static DressMgrBase DressPanel<T>(Transform parent, DressType type) where T : DressMgrBase
    {
        T manager = Child<T>(parent, type + "Panel");
        manager.dressType = type;
        Transform content = Path(manager.transform, "Content/" + type + "/Content");
        Path(content, "Cursor");
        Path(content, "BGCursor");
        GameObject first = new GameObject(type + "_0");
        first.transform.parent = content;
        DressItemBase item = first.AddComponent<DressItemBase>();
        DressItem(item);
        item.dressType = type;
        item.img.SetSprite(type + "_0");
        return manager;
    }

    /// <summary>A dress item: the button, the picture ("Img", read back for the big preview), name and lock.</summary>
    static void DressItem(DressItemBase item)
    {
        item.itemBtn = item.gameObject.AddComponent<tk2dUIItem>();
        item.img = Child<tk2dSprite>(item.transform, "Img");
        item.nameText = Child<TextMesh>(item.transform, "NameText");
        item.lockSprite = Child<tk2dSprite>(item.transform, "LockSprite");
    }
    #endregion

    #region 页面 3: 坐骑
    /// <summary>Panel 3 (page 3): the row of mounts, the shown mount's animation and its stats.</summary>
    static Transform BuildMounts(Transform parent)
    {
        GameObject panel = PanelObject(parent, "Mounts");
        // The mounts' animations, by PetType (the mount id 1 to 8, minus one), with their skills' burst and flame.
        PetAnimationControl petShow = Make<PetAnimationControl>(panel.transform, "PetShow", show =>
        {
            show.petAniPres = new MountScriptLWF[8];
            for (int i = 0; i < show.petAniPres.Length; i++)
            {
                show.petAniPres[i] = Asset<MountScriptLWF>("Mount_" + (i + 1), m =>
                {
                    m.lwfSprite = m.gameObject.AddComponent<LWFPlayerAnimatedSprite>();
                    Path(m.transform, "Shadow");
                    Child<ParticleSystem>(m.transform, "Boom");
                    Child<ParticleSystem>(m.transform, "Fire");
                });
            }
            show.carSheelPre = Asset<CarEffect>("CarSheel");
            show.tankShellEffectPre = Asset<TankShellEffect>("TankShell");
            show.PetGradeUpPre = AssetObject("PetGradeUp");
        });
        PetManager pets = panel.AddComponent<PetManager>();
        pets.petItemPre = Asset<PetItem>("PetItem");
        pets.petAni = petShow;
        Fill(pets, 2);
        foreach (Transform frame in new[] { pets.selectPetFrame, pets.pitchOnPetFrame, pets.pitchOnTextSprite, pets.clickPitchOnTrans })
        {
            frame.gameObject.AddComponent<MeshRenderer>();
        }
        PetScrollView slide = panel.AddComponent<PetScrollView>();
        Fill(slide, 1);
        slide.ClickArea.gameObject.AddComponent<MeshRenderer>();
        slide.ClickArea.gameObject.AddComponent<BoxCollider>().enabled = false;

        PetAttribute attribute = Child<PetAttribute>(panel.transform, "Attribute(Right)");
        for (int i = 0; i < 4; i++)
        {
            Transform row = Path(attribute.transform, "Attribute/Attribute_" + i);
            foreach (string name in new[] { "AttributeName", "NumText", "NextNumText" })
            {
                Child<EasyFontTextMesh>(row, name);
            }
            Child<tk2dSprite>(row, "Arrow");
            Child<tk2dSprite>(row, "MaxSprite");
        }
        Child<EasyFontTextMesh>(Path(attribute.transform, "Skill/SkillInfo"), "SkillName");
        Child<EasyFontTextMesh>(Path(attribute.transform, "Skill/SkillInfo"), "Introduce");
        foreach (tk2dUIItem button in new[] { attribute.AttriUpGradeBtn, attribute.SkillUpGradeBtn })
        {
            Child<EasyFontTextMesh>(Child<tk2dSprite>(button.transform, "PriceUnit").transform, "Num");
        }
        attribute.SkillMaxSprites = new tk2dSprite[] { Child<tk2dSprite>(attribute.transform, "SkillMaxSprite") };
        return panel.transform;
    }
    #endregion

    #region 页面 4: 孵化
    /// <summary>Panel 4 (page 4): the nest of eggs and the buy, hatch and open buttons.</summary>
    static Transform BuildEggs(Transform parent)
    {
        GameObject panel = PanelObject(parent, "Eggs");
        EggManager eggs = panel.AddComponent<EggManager>();
        eggs.eggItemPre = Asset<EggItem>("EggItem", e =>
        {
            e.infoText = Child<TextMesh>(e.transform, "InfoText");
            Fill(e.gameObject.AddComponent<EggHatchTimer>(), 1);
        });
        eggs.eggInfoTexts = new TextMesh[3];
        for (int i = 0; i < eggs.eggInfoTexts.Length; i++)
        {
            eggs.eggInfoTexts[i] = Child<TextMesh>(panel.transform, "EggInfo_" + i);
        }
        Fill(eggs, 2);

        EggInfoManager info = panel.AddComponent<EggInfoManager>();
        int kinds = Enum.GetValues(typeof(EggQuality)).Length;
        info.BuyEggBtns = new tk2dUIItem[kinds];
        info.eggPriceSprites = new tk2dSprite[kinds];
        info.eggPriceTexts = new EasyFontTextMesh[kinds];
        for (int i = 0; i < kinds; i++)
        {
            Transform shelf = Path(panel.transform, "BuyEgg/Egg_" + i);
            info.BuyEggBtns[i] = Child<tk2dUIItem>(shelf, "BuyBtn");
            info.eggPriceSprites[i] = Child<tk2dSprite>(shelf, "PriceUnit");
            info.eggPriceTexts[i] = Child<EasyFontTextMesh>(shelf, "Price");
        }
        info.buyEggParticlePre = Asset<ParticleSystem>("BuyEggParticle");
        info.eggHitParticlePre = Asset<ParticleSystem>("EggHitParticle", p => Child<ParticleSystem>(p.transform, "EggEquip"));
        info.eggBreakAniPre = Asset<EggBreakAni>("EggBreak", e =>
        {
            e.lights = new GameObject[5];
            for (int i = 0; i < e.lights.Length; i++)
            {
                e.lights[i] = new GameObject("Light_" + i);
                e.lights[i].transform.parent = e.transform;
                e.lights[i].SetActive(false);
            }
        });
        Fill(info, 2);
        return panel.transform;
    }
    #endregion

    #region 大厅浮层
    /// <summary>
    /// The lobby's overlays that a switch of sub-screen reaches (UISceneManager.SwitchScene, CheckPanelClose,
    /// EscapeBtnDown) and that the pay requests of these pages use.
    /// </summary>
    static void BuildLobbyOverlays(CharacterSceneManager scene)
    {
        UpBarManager upBar = Root<UpBarManager>("UpBar", bar =>
        {
            // The head button and the back button take turns; the head's group is hidden, not the bar.
            bar.HeadBtn.transform.parent = Path(bar.transform, "HeadMenu");
            bar.HeadBtn.gameObject.AddComponent<tk2dSprite>();
            // The shop tabs: 0 diamonds, 1 coins, 2 stamina (BuyHint opens the tab of the missing currency).
            bar.ShopBtns = new tk2dUIItem[3];
            for (int i = 0; i < bar.ShopBtns.Length; i++)
            {
                bar.ShopBtns[i] = Child<tk2dUIItem>(bar.currencyBar, "ShopBtn_" + i);
            }
        });
        Root<BuyHint>("BuyHint", hint =>
        {
            Child<EasyFontTextMesh>(hint.windows_fail.transform, "InfoText");
            Child<EasyFontTextMesh>(hint.windows_success.transform, "InfoText");
        });
        Make<UIHintManager>(null, "UIHintManager", hints => hints.hintPrefab = Asset<UIHint>("UIScene/UIHint", h => h.gameObject.AddComponent<EasyFontTextMesh>()));
        Root<SvrEventReceiver>("SvrEventReceiver", s => s.ConnetSvrHint.SetActive(false));
        Root<PanelMoveCtrl>("PanelMoveCtrl");
        Root<UISoundMgr>("UISoundMgr");
        Root<GetAwardManager>("GetAwardManager");
        Root<TaskHintInMain>("TaskHintInMain");
        UserInfoManager user = Make<UserInfoManager>(null, "UserInfoPanel", u => u.playerHeadPre = Asset<tk2dUIItem>("UIScene/PlayerHead", h => h.gameObject.AddComponent<tk2dSprite>()));
        foreach (string name in new[] { "PlayerID", "PlayerName", "PlayerLevelValue" })
        {
            Child<EasyFontTextMesh>(Path(user.transform, "Panel/TextInfo"), name);
        }
        Path(user.playerHeadContent, "SelectSprite");
        user.PlayerHeadBtn.gameObject.AddComponent<tk2dSprite>();
        // The signature shown, and saved as the panel closes, is the text of the signature's input.
        UnityEngine.Object.DestroyImmediate(user.PersonalSignatureText.gameObject);
        user.PersonalSignatureText = user.textInput.inputLabel;
        // Another player's card is loaded from Resources on first use (ShowPlayerInfoMgr.Instance).
        EngineHost.RegisterPrefab("CharacterInfo/CharacterInfo", go =>
        {
            ShowPlayerInfoMgr info = go.AddComponent<ShowPlayerInfoMgr>();
            info.characterPre = Asset<CharacterAnimationControl>("Character", DressModel);
            Fill(info, 2);
            Child<EasyFontTextMesh>(Path(go.transform, "Panel"), "LevelText");
        });
        TVCtrl_UI tvCtrl = Root<TVCtrl_UI>("TVCtrl_UI", tv => tv.TVCursorTrans.gameObject.AddComponent<MeshRenderer>());
        // Nothing has the remote's focus before the lobby starts.
        UnityEngine.Object.DestroyImmediate(tvCtrl._curBtn.gameObject);
        tvCtrl._curBtn = null;
        BuildTVLinks(tvCtrl, upBar, scene);
    }

    /// <summary>
    /// The TV remote's button links (TVCtrl_UI.scenesArr, by TV scene: 1 characters, 8 dress, 9 mounts, 10 eggs;
    /// the top bar's in upBarBtnArr): the buttons the scene holds before the screens add their own rows.
    /// </summary>
    static void BuildTVLinks(TVCtrl_UI tv, UpBarManager bar, CharacterSceneManager scene)
    {
        CharacterAttribute_UI attribute = scene.CharacterPanels[1].GetComponent<CharacterAttribute_UI>();
        DressSceneManager dress = scene.CharacterPanels[2].GetComponent<DressSceneManager>();
        PetAttribute petAttribute = scene.CharacterPanels[3].GetComponentInChildren<PetAttribute>();
        EggInfoManager eggInfo = scene.CharacterPanels[4].GetComponent<EggInfoManager>();

        tv.upBarBtnArr = Links(bar.ShopBtns[0], bar.ShopBtns[1], bar.ShopBtns[2], bar.BackBtn, bar.HeadBtn);
        tv.scenesArr = new List<SceneBtnArr>();
        for (int i = 0; i < 20; i++)
        {
            tv.scenesArr.Add(Links());
        }
        // 1: the role upgrade and one-key skill buttons, then six slots the skill upgrade buttons take
        // (CharacterAttribute_UI), then the portraits (CharacterScroll).
        tv.scenesArr[1] = Links(attribute.UpgradeBtn, attribute.AllSkillUpgradeBtn, null, null, null, null, null, null);
        // 8: the four dress tabs and the buy button, then the portraits and the items (DressSceneManager).
        List<tk2dUIItem> dressKeys = new List<tk2dUIItem>(dress.SwitchBtns);
        dressKeys.Add(dress.ClothesBuyBtn);
        tv.scenesArr[8] = Links(dressKeys.ToArray());
        // 9: the level and skill upgrade buttons and the eggs' tab above the row, then the mounts (PetManager).
        tv.scenesArr[9] = Links(petAttribute.AttriUpGradeBtn, petAttribute.SkillUpGradeBtn, scene.EggPanelBtn);
        // 10: the three buy buttons, the mounts' tab and the hatch/speed-up/open buttons, then the eggs (EggManager).
        tv.scenesArr[10] = Links(eggInfo.BuyEggBtns[0], eggInfo.BuyEggBtns[1], eggInfo.BuyEggBtns[2], scene.PetPanelBtn,
            eggInfo.StartHatchEggBtn, eggInfo.FinishHatchEggBtn, eggInfo.OpenEggBtn);
        // 18: another player's card: add friend, chat, close (ShowPlayerInfoMgr).
        tv.scenesArr[18] = Links(null, null, null);
        // 19: the naming panel of the lobby guide: the input, the random name and confirm buttons (GetPlayerName).
        tv.scenesArr[19] = Links(null, null, null);
        // The dress tabs in a row under the top bar; the mounts' upgrade buttons one above the other beside the eggs'
        // tab; the egg shop's three buy buttons beside the mounts' tab, with the hatch buttons under them.
        ShopScreenGrid(tv.scenesArr[8].btnArr, bar, dress.SwitchBtns);
        ShopScreenGrid(tv.scenesArr[9].btnArr, bar, new[] { scene.EggPanelBtn, petAttribute.AttriUpGradeBtn }, new[] { petAttribute.SkillUpGradeBtn });
        tv.scenesArr[9].btnArr[1].upBtn = petAttribute.AttriUpGradeBtn;
        // With no mount to upgrade, the skill button is reached from the tab and back.
        tv.scenesArr[9].btnArr[1].leftBtn = scene.EggPanelBtn;
        tv.scenesArr[9].btnArr[2].rightBtn2 = petAttribute.SkillUpGradeBtn;
        ShopScreenGrid(tv.scenesArr[10].btnArr, bar, new[] { scene.PetPanelBtn, eggInfo.BuyEggBtns[0], eggInfo.BuyEggBtns[1], eggInfo.BuyEggBtns[2] },
            new[] { eggInfo.StartHatchEggBtn, eggInfo.FinishHatchEggBtn, eggInfo.OpenEggBtn });
        // The top bar leads down to the upgrade button (1), the eggs' tab (9), the first dress tab (8) or buy button
        // (10), and the back button to the first portrait on the character and dress pages; the dress tabs and the egg
        // shop take the cursor, the others place it themselves (TVCtrl_UI.WaitSwitch).
        tv.CheckSwitchBtnList = new List<TVCtrl_UI.checkSwitchBtn>();
        TVSwitch(tv, 1, 0, 0, 0, 8);
        TVSwitch(tv, 8, 0, 0, 0, 5, 0);
        TVSwitch(tv, 9, 2, 2, 2, 2);
        TVSwitch(tv, 10, 0, 0, 0, 0, 0);
    }

    static SceneBtnArr Links(params tk2dUIItem[] keys)
    {
        SceneBtnArr links = new SceneBtnArr();
        links.btnArr = new List<BtnLink>();
        foreach (tk2dUIItem key in keys)
        {
            BtnLink link = new BtnLink();
            link.keyBtn = key;
            links.btnArr.Add(link);
        }
        return links;
    }
    #endregion

    #region 组件
    /// <summary>A page's panel: CharacterSceneManager moves it in and out (SceneModuleMove).</summary>
    static GameObject PanelObject(Transform parent, string name)
    {
        GameObject panel = new GameObject(name);
        panel.transform.parent = parent;
        Fill(panel.AddComponent<SceneModuleMove>(), 0);
        return panel;
    }

    /// <summary>An object holding T under parent (a root when null), its fields filled after set (which sets the
    /// prefabs it spawns, so that no copy of them is made in the scene).</summary>
    static T Make<T>(Transform parent, string name, Action<T> set) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        T c = go.AddComponent<T>();
        set(c);
        Fill(c, parent == null ? 3 : 2);
        return c;
    }

    /// <summary>A prefab (an asset, out of the scene) holding T, its fields filled after set.</summary>
    static T Asset<T>(string name, Action<T> set = null) where T : Component
    {
        // The character screen's own prefabs are kept apart from the other screens' (the hint is shared).
        string path = name.Contains("/") ? name : "UIScene/CharacterScreen/" + name;
        EngineHost.RegisterPrefab(path, go =>
        {
            T c = go.GetComponent<T>() ?? go.AddComponent<T>();
            if (set != null)
            {
                set(c);
            }
            Fill(c, 2);
        });
        return ((GameObject)Resources.Load(path)).GetComponent<T>();
    }

    static GameObject AssetObject(string name, Action<GameObject> set = null)
    {
        return Asset<Transform>(name, t =>
        {
            if (set != null)
            {
                set(t.gameObject);
            }
        }).gameObject;
    }
    #endregion
}
