// The lobby's main hall, shop, lucky draw, promotions, tasks and settings, and the shared overlays the lobby's
// screens use (top bar, promotion panel, award panel, hints, purchase popup, TV remote cursor): the children the
// code finds by path, the arrays it indexes and the prefabs it spawns, as the UIScene file would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildShopParts(UISceneManager ui)
    {
        MainSceneManager main = (MainSceneManager)ui.Scenes[(int)EScene.main];
        // The background music plays on the lobby's root, where the settings screen finds it.
        ui.audioSource = ui.gameObject.AddComponent<AudioSource>();
        ShopSprite(main.LadderModeBtn);
        foreach (EScene screen in new[] { EScene.task, EScene.setting, EScene.shop, EScene.luckyDraw })
        {
            ui.Scenes[(int)screen].HasBackButton = true;
            // A screen waits off the camera until SwitchScene brings it to the origin.
            ui.Scenes[(int)screen].transform.localPosition = Vector3.right * 20 * (int)screen;
        }
        ui.Scenes[(int)EScene.rank].HasBackButton = true;
        ui.Scenes[(int)EScene.mail].HasBackButton = true;

        UpBarManager upBar = BuildUpBar();
        BuildShopScreen((ShopSceneManager)ui.Scenes[(int)EScene.shop]);
        BuildLuckyDrawScreen((LuckyDrawManager)ui.Scenes[(int)EScene.luckyDraw]);
        BuildTaskScreen((TaskSceneManager)ui.Scenes[(int)EScene.task], main);
        BuildSettingScreen((SettingSceneManager)ui.Scenes[(int)EScene.setting]);
        PromotionManager promotion = BuildPromotionPanel(main);

        ShopOverlay<GetAwardManager>("GetAwardManager", g =>
        {
            for (int i = 0; i < 6; i++)
            {
                tk2dSprite award = At<tk2dSprite>(g.Panel, "AwardPanel/Award_" + i);
                At<EasyFontTextMesh>(award.transform, "ValueText");
                At<EasyFontTextMesh>(award.transform, "NameText");
            }
            g.transform.localPosition = Vector3.right * 20;
        });
        ShopOverlay<UIHintManager>("UIHintManager", h =>
        {
            h.hintPrefab = ShopSwap(h, h.hintPrefab, () => LoadedPrefab<UIHint>("UIScene/UIHint", p => p.gameObject.AddComponent<EasyFontTextMesh>()));
            // The hints are spawned from the prefab; none waits in the scene.
            foreach (Transform child in h.transform)
            {
                if (child.GetComponent<UIHint>() != null)
                {
                    UnityEngine.Object.DestroyImmediate(child.gameObject);
                }
            }
        });
        ShopOverlay<MsgHintManager>("MsgHintManager", m => m.msgPre = ShopSwap(m, m.msgPre, () => LoadedPrefab<MsgHint>("UIScene/MsgHint", p =>
        {
            At<tk2dSprite>(p.transform, "BG");
            At<TextMesh>(p.transform, "MsgText");
        })));
        ShopOverlay<BuyHint>("BuyHint", b =>
        {
            At<EasyFontTextMesh>(b.windows_fail.transform, "InfoText");
            At<EasyFontTextMesh>(b.windows_success.transform, "InfoText");
            b.btn_fail.transform.parent = b.windows_fail.transform;
            b.btn_success.transform.parent = b.windows_success.transform;
            b.windows_fail.SetActive(false);
            b.windows_success.SetActive(false);
            b.MaskBG.gameObject.SetActive(false);
        });
        ShopOverlay<TaskHintInMain>("TaskHintInMain", null);
        ShopOverlay<SvrEventReceiver>("SvrEventReceiver", s => s.ConnetSvrHint.SetActive(false));
        ShopOverlay<PanelMoveCtrl>("PanelMoveCtrl", null);
        ShopOverlay<UISoundMgr>("UISoundMgr", null);
        // The broadcast marquee: a bar prefab for each of its two lines, the contents they scroll in, and their
        // backgrounds, hidden until a bar shows.
        ShopOverlay<RollingMgr>("RollingMgr", r =>
        {
            r.rollingBarPre = ShopSwap(r, r.rollingBarPre, () => LoadedPrefab<RollingBar>("UIScene/RollingBar", b => Fill(b, 0)));
            r.rollingBar2Pre = ShopSwap(r, r.rollingBar2Pre, () => LoadedPrefab<RollingBar2>("UIScene/RollingBar2", b => Fill(b, 0)));
            r.barBg.gameObject.SetActive(false);
            r.bar2Bg.gameObject.SetActive(false);
        });
        // The hint the back key shows in the main hall.
        ui.exitHintPre = ShopSwap(ui, ui.exitHintPre, () => LoadedPrefab<ExitHint>("UIScene/ExitHint", h => Fill(h, 0)));
        BuildTVCursor(ui, upBar, promotion);
    }

    /// <summary>The lobby's overlay T: the one an earlier part of the lobby made, else a new one; build adds what the
    /// screens of this part find in it.</summary>
    static T ShopOverlay<T>(string name, Action<T> build) where T : Component
    {
        T overlay = UnityEngine.Object.FindObjectOfType<T>() ?? Root<T>(name);
        if (build != null)
        {
            build(overlay);
        }
        return overlay;
    }

    static UpBarManager BuildUpBar()
    {
        return ShopOverlay<UpBarManager>("UpBarManager", u =>
        {
            // The head button sits in its own group, which the back button replaces.
            if (u.HeadBtn.transform.parent == u.transform)
            {
                u.HeadBtn.transform.parent = Path(u.transform, "Head");
                ShopSprite(u.HeadBtn);
            }
            u.BackBtn.gameObject.SetActive(false);
            // The "+" beside diamonds, coins and stamina open those shop pages.
            if (u.ShopBtns.Length == 0)
            {
                string[] names = { "DiamondBtn", "CoinBtn", "ManualBtn" };
                u.ShopBtns = new tk2dUIItem[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    u.ShopBtns[i] = SpriteButton(u.currencyBar, names[i]);
                }
            }
            u.CoinValueText.transform.parent = u.currencyBar;
            u.DiamondValueText.transform.parent = u.currencyBar;
            At<ManualManager>(u.currencyBar, "Manual");
        });
    }

    static void BuildShopScreen(ShopSceneManager shop)
    {
        string[] pages = { "Diamond", "Coin", "Manual" };
        shop.ShopPages = new GameObject[pages.Length];
        shop.ShopContents = new Transform[pages.Length];
        shop.ShopMenuBtns = new tk2dUIItem[pages.Length];
        shop.scrolls = new UIScrollableArea_zh[pages.Length];
        for (int i = 0; i < pages.Length; i++)
        {
            shop.ShopPages[i] = Path(shop.transform, "Scene/Pages/" + pages[i]).gameObject;
            shop.scrolls[i] = At<UIScrollableArea_zh>(shop.ShopPages[i].transform, "Scroll");
            shop.ShopContents[i] = shop.scrolls[i].contentContainer.transform;
            shop.ShopMenuBtns[i] = SpriteButton(shop.transform, "Scene/Menu/" + pages[i] + "Btn");
            At<tk2dSprite>(shop.ShopMenuBtns[i].transform, "TextSprite");
            shop.ShopPages[i].SetActive(i == 0);
        }
        shop.shopItemPre = ShopSwap(shop, shop.shopItemPre, () => LoadedPrefab<ShopItem>("UIScene/ShopItem", s =>
        {
            s.priceText = At<EasyFontTextMesh>(s.transform, "Price/PriceText");
            At<tk2dSprite>(s.transform, "Price/Sprite");
            Fill(s, 1);
            // The first-charge tag shows only on an item not yet charged (ShopItem.InitItem).
            s.DiscountTrans.gameObject.SetActive(false);
        }));
    }

    static void BuildLuckyDrawScreen(LuckyDrawManager lucky)
    {
        lucky.itemPre = ShopSwap(lucky, lucky.itemPre, () => LoadedPrefab<LuckyDrawAwardItem>("UIScene/LuckyDrawAwardItem", a =>
        {
            At<tk2dSprite>(a.transform, "Sprite");
            At<EasyFontTextMesh>(a.transform, "Value");
            At<TextMesh>(a.transform, "Name");
        }));
        At<EasyFontTextMesh>(lucky.transform, "Panel/NormalPanel/Text");
        At<EasyFontTextMesh>(lucky.transform, "Panel/HigherPanel/Text");
        // The prize list: a page for each chest, paged by the two arrows.
        lucky.awardPanel = Path(lucky.transform, "Panel/AwardPanel");
        Path(lucky.awardPanel, "NormalAwardPanel");
        Path(lucky.awardPanel, "HigherAwardPanel");
        lucky.arrowBtns = new tk2dUIItem[] { SpriteButton(lucky.awardPanel, "LeftArrow"), SpriteButton(lucky.awardPanel, "RightArrow") };
        lucky.AwardListCloseBtn.transform.parent = lucky.awardPanel;
        lucky.awardPanel.gameObject.SetActive(false);
        // Normal chest, premium chest, and two chests not yet open.
        lucky.LuckyDrawBtns = new tk2dUIItem[4];
        for (int i = 0; i < lucky.LuckyDrawBtns.Length; i++)
        {
            lucky.LuckyDrawBtns[i] = SpriteButton(lucky.transform, "Panel/Btns/LuckyDrawBtn_" + i);
            At<EasyFontTextMesh>(lucky.LuckyDrawBtns[i].transform, "PriceSprite/Value");
            At<tk2dSprite>(lucky.LuckyDrawBtns[i].transform, "PriceSprite");
            At<EasyFontTextMesh>(lucky.LuckyDrawBtns[i].transform, "Text");
        }
        // The prize shown as a chest opens: its sprite in a frame.
        lucky.awardSprite = At<tk2dSprite>(lucky.transform, "Panel/Award/AwardSprite");
        At<tk2dSprite>(lucky.transform, "Panel/Award/Frame");
        lucky.MaskBG.gameObject.SetActive(false);
        lucky.closeEffectBtn.gameObject.SetActive(false);
        lucky.effectBox_tong.SetActive(false);
        lucky.effectBox_jin.SetActive(false);
    }

    static TaskSceneManager BuildTaskScreen(TaskSceneManager task, MainSceneManager main)
    {
        TaskDailyMgr daily = Child<TaskDailyMgr>(task.transform, "TaskDaily");
        daily.taskType = TaskType.Daily;
        daily.taskPre = ShopSwap(daily, daily.taskPre, () => ShopTaskBar<TaskDailyBar>("UIScene/TaskDailyBar"));
        // The gift box stays shut until the day's five tasks are done.
        ShopSprite(daily.giftBoxBtn).enabled = false;
        TaskGrowthMgr growth = Child<TaskGrowthMgr>(task.transform, "TaskGrowth");
        growth.taskType = TaskType.Growth;
        growth.taskPre = ShopSwap(growth, growth.taskPre, () => ShopTaskBar<TaskGrowthBar>("UIScene/TaskGrowthBar"));
        growth.transform.localPosition = Vector3.forward;
        task.TaskObjs = new TaskManagerBase[] { daily, growth };
        task.TaskHeadBtns = new tk2dUIItem[2];
        for (int i = 0; i < task.TaskHeadBtns.Length; i++)
        {
            task.TaskHeadBtns[i] = SpriteButton(task.transform, "HeadBtns/TaskHeadBtn_" + i);
            At<tk2dSprite>(task.TaskHeadBtns[i].transform, "Sprite");
        }
        // New-task dots on the daily and growth tabs, and their total on the main hall's task button.
        task.newHints = new NewMsgHintDot[] { At<NewMsgHintDot>(task.TaskHeadBtns[0].transform, "NewHint"),
            At<NewMsgHintDot>(task.TaskHeadBtns[1].transform, "NewHint"), At<NewMsgHintDot>(main.TaskBtn.transform, "NewHint") };
        return task;
    }

    static TaskBar ShopTaskBar<T>(string path) where T : TaskBar
    {
        return LoadedPrefab<T>(path, b =>
        {
            At<EasyFontTextMesh>(b.transform, "TaskNameText");
            At<tk2dSprite>(b.transform, "TaskSprite");
            At<EasyFontTextMesh>(b.transform, "Progress/ProgressText");
            At<tk2dClippedSprite>(b.transform, "Progress/ProgressClip");
            SpriteButton(b.transform, "State/GoFinishBtn");
            At<tk2dSprite>(b.transform, "State/FinishedSprite");
            At<tk2dSprite>(b.transform, "State/completeMask");
            for (int i = 0; i < 3; i++)
            {
                At<TextMesh>(At<tk2dSprite>(b.transform, "AwardPanel/Award_" + i).transform, "NumText");
            }
        });
    }

    static void BuildSettingScreen(SettingSceneManager setting)
    {
        foreach (tk2dUIScrollbar slider in new[] { setting.MusicSlider, setting.SoundSlider })
        {
            slider.barUIItem = At<tk2dUIItem>(slider.transform, "Bar");
            slider.thumbBtn = At<tk2dUIItem>(slider.transform, "Thumb");
        }
        At<MeshRenderer>(setting.MusicCheckBtn.transform, "Check");
        At<MeshRenderer>(setting.SoundCheckBtn.transform, "Check");
        At<tk2dSprite>(setting.QualityLeftBtn.transform, "Arrow");
        At<tk2dSprite>(setting.QualityRightBtn.transform, "Arrow");
        ShopSprite(setting.PushMsgBtn);
        At<tk2dSprite>(setting.PushMsgBtn.transform, "DotSprite");
        At<tk2dSprite>(setting.PushMsgBtn.transform, "Text");
        setting.AboutUsPanelBtn.transform.parent = setting.AboutUsPanel.transform;
        setting.AboutUsPanel.SetActive(false);
    }

    static PromotionManager BuildPromotionPanel(MainSceneManager main)
    {
        return ShopOverlay<PromotionManager>("PromotionManager", p =>
        {
            // One page prefab for each promotion type, in the type order of prmNameArr; AddGroup and Question have none.
            p.prmPres = new Promotion[]
            {
                ShopPrmPage<PrmSignIn>("PrmSignIn", s => s.signInBtnPre = LoadedPrefab<PrmSignInBtn>("UIScene/Promotion/PrmSignInBtn", b => Fill(b, 1))),
                ShopPrmPage<PrmFreshmanLogin>("PrmFreshmanLogin", s => s.loginBarPre = ShopPrmBar<PrmFreshmanLoginTaskBar>("PrmFreshmanLoginTaskBar")),
                ShopPrmPage<PrmBuyDiamond>("PrmBuyDiamond", s => s.buyDiamondBarPre = ShopPrmBar<PrmBuyDiamondTaskBar>("PrmBuyDiamondTaskBar")),
                ShopPrmPage<PrmGiveGiftToFrd>("PrmGiveGiftToFrd", s => s.giveGiftBarPre = ShopPrmBar<PrmGiveGiftToFrdTaskBar>("PrmGiveGiftToFrdTaskBar")),
                ShopPrmPage<PrmPayDiamond>("PrmPayDiamond", s => s.payDiamondBarPre = ShopPrmBar<PrmPayDiamondTaskBar>("PrmPayDiamondTaskBar")),
                ShopPrmPage<PrmFirstInPVP>("PrmFirstInPVP", s => s.getFirstBarPre = ShopPrmBar<PrmFirstInPVPTaskBar>("PrmFirstInPVPTaskBar")),
                null,
                null,
                ShopPrmPage<PrmFirstCharge>("PrmFirstCharge", s => s.PrmBtn = SpriteButton(s.transform, "PrmBtn")),
                ShopPrmPage<PrmOnePay>("PrmOnePay"),
                ShopPrmPage<PrmMonthCard>("PrmMonthCard", s =>
                {
                    s.MonthCardContent = new Transform[] { Path(s.transform, "NoPurchase"), Path(s.transform, "Purchased") };
                    s.TimeOutTexts = new TextMesh[] { At<TextMesh>(s.transform, "Purchased/Year"), At<TextMesh>(s.transform, "Purchased/Month"), At<TextMesh>(s.transform, "Purchased/Day") };
                    s.GetBtn = SpriteButton(s.MonthCardContent[1], "GetBtn");
                }),
            };
            p.prmBtnPre = ShopSwap(p, p.prmBtnPre, () => LoadedPrefab<tk2dUIItem>("UIScene/Promotion/PrmBtn", b =>
            {
                ShopSprite(b);
                At<tk2dSprite>(b.transform, "Name");
                At<tk2dSprite>(b.transform, "NewHint");
            }));
            p.getAwardEffectPre = ShopSwap(p, p.getAwardEffectPre, () => LoadedPrefab<GetAwardEffect>("UIScene/Promotion/GetAwardEffect", e => { }));
            p.BtnContent.parent = p.panel.transform;
            p.panelContent.parent = p.panel.transform;
            p.closeBtn.transform.parent = p.panel.transform;
            Path(p.panelContent, "NoPrmHintText").gameObject.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                At<TextMesh>(At<tk2dSprite>(p.giftBoxInfoPanel, "AwardPanel/Award_" + i).transform, "Num");
            }
            p.giftBoxInfoPanel.gameObject.SetActive(false);
            // The dot on the main hall's promotion button counts the rewards ready to claim.
            p.newCompleteHint = At<NewMsgHintDot>(main.PromotionBtn.transform, "NewHint").transform;
            p.transform.localPosition = new Vector3(12, 0, 1);
        });
    }

    static Promotion ShopPrmPage<T>(string name, Action<T> build = null) where T : Promotion
    {
        return LoadedPrefab<T>("UIScene/Promotion/" + name, page =>
        {
            if (build != null)
            {
                build(page);
            }
            Fill(page, 1);
        });
    }

    static T ShopPrmBar<T>(string name) where T : PrmTaskBarMod
    {
        return LoadedPrefab<T>("UIScene/Promotion/" + name, bar =>
        {
            bar.getAwardBtn = SpriteButton(bar.transform, "GetAwardBtn");
            bar.awardSprites = new tk2dSprite[3];
            bar.awardNumTexts = new TextMesh[3];
            for (int i = 0; i < 3; i++)
            {
                bar.awardSprites[i] = At<tk2dSprite>(bar.transform, "Awards/Award_" + i);
                bar.awardNumTexts[i] = At<TextMesh>(bar.awardSprites[i].transform, "Num");
            }
            Fill(bar, 1);
        });
    }

    /// <summary>The TV remote's cursor and its button links: the top bar's and each screen's buttons, in the slots the
    /// screens' code reads (screens that list their own buttons add them to their scene's links as they start), and the
    /// entries that point the top bar down into each screen and give the screen the cursor (CheckSwitchBtnList).</summary>
    static void BuildTVCursor(UISceneManager ui, UpBarManager upBar, PromotionManager promotion)
    {
        MainSceneManager main = (MainSceneManager)ui.Scenes[(int)EScene.main];
        TaskSceneManager task = (TaskSceneManager)ui.Scenes[(int)EScene.task];
        SettingSceneManager setting = (SettingSceneManager)ui.Scenes[(int)EScene.setting];
        ShopSceneManager shop = (ShopSceneManager)ui.Scenes[(int)EScene.shop];
        LuckyDrawManager lucky = (LuckyDrawManager)ui.Scenes[(int)EScene.luckyDraw];
        ShopOverlay<TVCtrl_UI>("TVCtrl_UI", t =>
        {
            if (t.TVCursorTrans.GetComponent<MeshRenderer>() == null)
            {
                t.TVCursorTrans.gameObject.AddComponent<MeshRenderer>();
            }
            // Nothing has the remote's focus before the lobby starts.
            if (t._curBtn != null && t._curBtn.transform.parent == t.transform)
            {
                UnityEngine.Object.DestroyImmediate(t._curBtn.gameObject);
                t._curBtn = null;
            }
            if (t.upBarBtnArr.btnArr == null)
            {
                t.upBarBtnArr.btnArr = ShopLinks(upBar.ShopBtns[0], upBar.ShopBtns[1], upBar.ShopBtns[2], upBar.BackBtn, upBar.HeadBtn);
            }
            while (t.scenesArr.Count < 20)
            {
                t.scenesArr.Add(new SceneBtnArr { btnArr = new List<BtnLink>() });
            }
            t.scenesArr[(int)EScene.main].btnArr = ShopLinks(main.LevelModeBtn, main.NormalModeBtn, main.LadderModeBtn, main.ChallengeModeBtn, main.CharacterBtn,
                main.PetBtn, main.ClothesBtn, main.TaskBtn, main.RankBtn, main.FriendBtn, main.PromotionBtn, main.ShopBtn, main.LuckyDrawBtn, main.CreditBtn,
                main.MailBtn, main.SettingBtn);
            // The remote moves through the main hall as its buttons stand: the top bar (the back button in the
            // head's place), the screens' row under it, the character's row, and the game modes at the bottom.
            ShopGrid(new List<BtnLink>[] { t.upBarBtnArr.btnArr, t.scenesArr[(int)EScene.main].btnArr },
                new[] { upBar.HeadBtn, upBar.ShopBtns[0], upBar.ShopBtns[1], upBar.ShopBtns[2] },
                new[] { main.PromotionBtn, main.TaskBtn, main.RankBtn, main.FriendBtn, main.ShopBtn, main.LuckyDrawBtn, main.MailBtn, main.SettingBtn },
                new[] { main.CharacterBtn, main.ClothesBtn, main.PetBtn, main.CreditBtn },
                new[] { main.LevelModeBtn, main.NormalModeBtn, main.LadderModeBtn, main.ChallengeModeBtn });
            t.upBarBtnArr.btnArr.Find(l => l.keyBtn == upBar.BackBtn).rightBtn = upBar.ShopBtns[0];
            // Back in the hall, the top bar's shop buttons lead down into it again (other screens relink them), and
            // the cursor starts on the friend match as the lobby does.
            List<BtnLink> hall = t.scenesArr[(int)EScene.main].btnArr;
            List<int> hallKeys = t.upBarBtnArr.btnArr.GetRange(0, 3).ConvertAll(up => hall.FindIndex(l => l.keyBtn == up.downBtn));
            hallKeys.AddRange(new[] { -1, hall.FindIndex(l => l.keyBtn == main.NormalModeBtn) });
            TVSwitch(t, (int)EScene.main, hallKeys.ToArray());

            TaskDailyMgr daily = (TaskDailyMgr)task.TaskObjs[0];
            t.scenesArr[(int)EScene.task].btnArr = ShopLinks(task.TaskHeadBtns[0], task.TaskHeadBtns[1], daily.giftBoxBtn);
            ShopScreenGrid(t.scenesArr[(int)EScene.task].btnArr, upBar, task.TaskHeadBtns);
            TVSwitch(t, (int)EScene.task, 0, 0, 0, 0);

            // Settings: the switches and the quality arrows; the remote's build hides the pages of text.
            t.scenesArr[(int)EScene.setting].btnArr = ShopLinks(setting.MusicCheckBtn, setting.SoundCheckBtn, setting.QualityLeftBtn, setting.QualityRightBtn,
                setting.PushMsgBtn, setting.LogOutBtn, setting.DeleteDataBtn);
            ShopScreenGrid(t.scenesArr[(int)EScene.setting].btnArr, upBar, new[] { setting.MusicCheckBtn }, new[] { setting.SoundCheckBtn },
                new[] { setting.QualityLeftBtn, setting.QualityRightBtn }, new[] { setting.PushMsgBtn }, new[] { setting.LogOutBtn, setting.DeleteDataBtn });
            TVSwitch(t, (int)EScene.setting, 0, 0, 0, 0, 0);

            t.scenesArr[(int)EScene.shop].btnArr = ShopLinks(shop.ShopMenuBtns);
            ShopScreenGrid(t.scenesArr[(int)EScene.shop].btnArr, upBar, shop.ShopMenuBtns);
            TVSwitch(t, (int)EScene.shop, 0, 0, 0, 0);

            // Lucky draw: the chests, the prize list under them, and the list's two page arrows.
            t.scenesArr[(int)EScene.luckyDraw].btnArr = ShopLinks(lucky.LuckyDrawBtns[0], lucky.LuckyDrawBtns[1], lucky.LuckyDrawBtns[2], lucky.LuckyDrawBtns[3],
                lucky.AwardListBtn, lucky.arrowBtns[0], lucky.arrowBtns[1]);
            ShopScreenGrid(t.scenesArr[(int)EScene.luckyDraw].btnArr, upBar, lucky.LuckyDrawBtns, new[] { lucky.AwardListBtn });
            ShopGrid(new[] { t.scenesArr[(int)EScene.luckyDraw].btnArr }, lucky.arrowBtns);
            TVSwitch(t, (int)EScene.luckyDraw, 0, 0, 0, 0, 0);

            t.scenesArr[(int)EScene.Promotion].btnArr = ShopLinks(promotion.closeBtn);

            // 13: the practice hint over the hall: confirm and cancel, with its close button above them.
            t.scenesArr[13].btnArr = ShopLinks(main.LevelHintConfirmBtn, main.LevelHintCancelBtn, main.LevelHintCloseBtn);
            ShopGrid(new[] { t.scenesArr[13].btnArr }, new[] { main.LevelHintCloseBtn }, new[] { main.LevelHintConfirmBtn, main.LevelHintCancelBtn });
            TVSwitch(t, 13, -1, -1, -1, -1, 0);
        });
    }

    /// <summary>As ShopGrid for a screen under the top bar: its top row leads up, and its first button left, to the
    /// back button.</summary>
    static void ShopScreenGrid(List<BtnLink> links, UpBarManager upBar, params tk2dUIItem[][] rows)
    {
        ShopGrid(new[] { links }, rows);
        foreach (tk2dUIItem button in rows[0])
        {
            links.Find(l => l.keyBtn == button).upBtn = upBar.BackBtn;
        }
        links.Find(l => l.keyBtn == rows[0][0]).leftBtn = upBar.BackBtn;
    }

    /// <summary>Gives each button of the rows (top to bottom, each left to right) its neighbours in its link: left and
    /// right in its row, up and down the button at the same place along the row above and below.</summary>
    static void ShopGrid(List<BtnLink>[] links, params tk2dUIItem[][] rows)
    {
        for (int r = 0; r < rows.Length; r++)
        {
            for (int i = 0; i < rows[r].Length; i++)
            {
                BtnLink link = null;
                foreach (List<BtnLink> list in links)
                {
                    link = link ?? list.Find(l => l.keyBtn == rows[r][i]);
                }
                link.leftBtn = i > 0 ? rows[r][i - 1] : null;
                link.rightBtn = i < rows[r].Length - 1 ? rows[r][i + 1] : null;
                link.upBtn = r > 0 ? ShopAlong(rows[r - 1], i, rows[r].Length) : null;
                link.downBtn = r < rows.Length - 1 ? ShopAlong(rows[r + 1], i, rows[r].Length) : null;
            }
        }
    }

    /// <summary>The button of row at the place of button i of a row of count buttons.</summary>
    static tk2dUIItem ShopAlong(tk2dUIItem[] row, int i, int count)
    {
        return row[count == 1 ? 0 : (int)Math.Round(i * (row.Length - 1.0) / (count - 1))];
    }

    static List<BtnLink> ShopLinks(params tk2dUIItem[] buttons)
    {
        List<BtnLink> links = new List<BtnLink>();
        foreach (tk2dUIItem b in buttons)
        {
            links.Add(new BtnLink { keyBtn = b });
        }
        return links;
    }

    /// <summary>The button, given the sprite it shows (unless it has one).</summary>
    static tk2dUIItem ShopSprite(tk2dUIItem button)
    {
        if (button.GetComponent<tk2dSprite>() == null)
        {
            button.gameObject.AddComponent<tk2dSprite>();
        }
        return button;
    }

    /// <summary>The prefab in place of the plain object that stands for it in the holder's scene object (a prefab
    /// already set is kept).</summary>
    static T ShopSwap<T>(Component holder, T current, Func<T> prefab) where T : Component
    {
        if (current != null)
        {
            if (current.transform.root != holder.transform.root)
            {
                return current;
            }
            UnityEngine.Object.DestroyImmediate(current.gameObject);
        }
        return prefab();
    }
}
