using System;
using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>
/// The character screen's jobs as the player does them from the main hall: buy, choose and upgrade characters and
/// their skills (page 1), try on, buy and wear costumes (page 2), choose and upgrade mounts (page 3), and buy, hatch
/// and open eggs (page 4). Purchases go out as reqUseEvent; the server's answer (onUseEvent) is played back.
/// </summary>
public class CharacterTests : GameTest
{
    public CharacterTests()
    {
        // The save outlives a test: start from a new account's (nothing bought, no mounts, no eggs), and let the
        // skill rules read that save.
        LoadingSaveData.GetInstance().ClearData();
        Skill_LevelUp.GetInstance().ClearData();
    }

    /// <summary>What the server sends at login before the progress: the account's coins and diamonds, the first
    /// character and mount in use, and the saves the test gives.</summary>
    static Action LoginPushes(int gold = 0, int diamond = 0, Action saves = null)
    {
        return () =>
        {
            GameServer.CallClient(Player, "onGold", (UInt32)gold);
            GameServer.CallClient(Player, "onDiamond", (UInt32)diamond);
            GameServer.CallClient(Player, "onSelectItem", 1, 0);
            GameServer.CallClient(Player, "onCurrentTime", 1700000000);
            if (saves != null)
            {
                saves();
            }
        };
    }

    static void SendList(string method, params string[] items)
    {
        GameServer.CallClient(Player, method, new Dictionary<string, object> { { "values", new List<object>(items) } });
    }

    static GameServer.Call Last(string method)
    {
        return GameServer.Calls.FindLast(c => c.Method == method);
    }

    /// <summary>The event id of the last purchase the server was asked for ("0:1:price:coins left").</summary>
    static string LastPay()
    {
        GameServer.Call pay = Last("reqUseEvent");
        return pay == null ? null : (string)pay.Args[0];
    }

    static string LastHint()
    {
        string text = null;
        foreach (Transform child in UIHintManager.instance.transform)
        {
            UIHint hint = child.GetComponent<UIHint>();
            if (hint != null && hint.gameObject.activeSelf)
            {
                text = hint.hintStr;
            }
        }
        return text;
    }

    static void Tap(tk2dUIItem button, int frames = 2)
    {
        button.Tap();
        EngineHost.RunFrames(frames);
    }

    [Fact]
    public void BuyingALockedCharacterUnlocksItAndTappingItThenChoosesIt()
    {
        EnterHall(LoginPushes(gold: 6000));
        Tap(MainSceneManager.instance.CharacterBtn, 5);
        Assert.Equal(EScene.character, UISceneManager.Instance.curScene);
        Assert.Equal(1, CharacterSceneManager.instance.CurrentPageNum);
        CharacterAttribute_UI attribute = CharacterAttribute_UI.instance;
        tk2dUIItem ninja = CharacterScroll.instance.GetHeadBtns()[1];

        // The locked Ninja is shown with its price (account level 1: 5000 coins) but is not chosen.
        Tap(ninja);
        Assert.True(attribute.BuyCharacterPanel.activeSelf);
        Assert.Equal("5000", attribute.UpgradeBtn.transform.FindChild("Num").GetComponent<EasyFontTextMesh>().text);
        Assert.Equal(1, GlobalData.RoleTypeNum);
        // A character won as an award (the monkey king) opens its own head; the Ninja shown keeps its buy price.
        GetAwardManager.instance.ShowAward(new List<Award> { new Award { awardType = AwardType.character, awardNum = 4 } }, true);
        Tap(GetAwardManager.instance.confirmBtn, 5);
        Assert.False(CharacterScroll.instance.GetHeadBtns()[3].transform.FindChild("Lock").renderer.enabled);
        Assert.Equal("5000", attribute.UpgradeBtn.transform.FindChild("Num").GetComponent<EasyFontTextMesh>().text);

        Tap(attribute.UpgradeBtn);
        Assert.Equal("0:1:5000:1000", LastPay());
        AnswerEvent(1);
        GameServer.Call saved = Last("reqUpdateCharacterInfo");
        Assert.Equal(1, saved.Args[0]);
        Assert.Equal("1", ((string)saved.Args[1]).Split(',')[8]);
        Assert.False(attribute.BuyCharacterPanel.activeSelf);
        Assert.False(ninja.transform.FindChild("Lock").renderer.enabled);

        Tap(CharacterShow.instance.closeUnlockPanelBtn);
        Tap(ninja);
        Assert.Equal(2, GlobalData.RoleTypeNum);
        Assert.Equal(new object[] { 1, 2 }, Last("reqUpdateSelectedItem").Args);
        Assert.Equal(1, CharacterShow.instance.SelectRoleNum);
        // Back in the main hall, the Ninja stands there.
        Tap(UpBarManager.instance.BackBtn, 5);
        Assert.Equal(EScene.main, UISceneManager.Instance.curScene);
        Assert.Equal(2, MainSceneManager.instance.GetCharacter().characterNumIndex);
    }

    [Fact]
    public void UpgradingACharacterAndItsSkillPaysTheirPricesAndSavesTheNewLevels()
    {
        // Dust at level 2 may raise its first four skills to level 2.
        EnterHall(LoginPushes(gold: 5000, saves: () => SendList("onCharacterList", "1,2,0,101,101,101,0,1,1,1,1,1,1,1,0,0")));
        Tap(MainSceneManager.instance.CharacterBtn, 5);
        CharacterAttribute_UI attribute = CharacterAttribute_UI.instance;
        int dailyUpgrades = LoadingSaveData.GetInstance().dailyTaskSaveData.roleUpgrade;

        // Level 2 to 3 costs the level 2 row's price.
        Tap(attribute.UpgradeBtn);
        Assert.Equal("0:1:1000:4000", LastPay());
        AnswerEvent(1);
        Assert.Equal(1, CallsOf("reqCharacterUpgradeNums"));
        Assert.StartsWith("1,3,", (string)Last("reqUpdateCharacterInfo").Args[1]);
        Assert.Equal("3", attribute.CharacterLevelText.text);
        Assert.Equal("Lv.3", MainSceneManager.instance.CharacterLevelText.text);
        Assert.Equal("1500", attribute.UpgradeBtn.transform.FindChild("Num").GetComponent<EasyFontTextMesh>().text);
        // One upgrade is one step of the daily task.
        Assert.Equal(dailyUpgrades + 1, LoadingSaveData.GetInstance().dailyTaskSaveData.roleUpgrade);

        // The first skill (MasterBall) from level 1 to 2 costs its level 1 row's price: 100 coins.
        Tap(attribute.GetSkillUpGradeBtn()[0]);
        Assert.Equal("0:1:100:4900", LastPay());
        AnswerEvent(1);
        Assert.Equal("1,3,0,101,101,101,0,1,1,1,2,1,1,1,0,0", Last("reqUpdateCharacterInfo").Args[1]);
    }

    [Fact]
    public void TryingOnACostumeShowsItsPriceAndBuyingItWearsIt()
    {
        // The arena has earned the 1000 coins that open the dressing room.
        EnterHall(LoginPushes(gold: 5000), "44,3,3,1000,0");
        Tap(MainSceneManager.instance.ClothesBtn, 5);
        Assert.Equal(2, CharacterSceneManager.instance.CurrentPageNum);
        DressSceneManager dress = DressSceneManager.instance;
        CostumeBodyData viking = LoadingResources.Instance.costumeBodyData[ClothID.Viking];

        Tap(ClothesManager.instance.GetDressItem(1).itemBtn);
        Assert.Equal((int)ClothID.Viking, CharacterShow.instance.GetCharacterAni(0).clotheNumIndex);
        Assert.Equal(viking.name, dress.ClothesNameText.text);
        Assert.True(dress.ClothesBuyBtn.gameObject.activeSelf);
        Assert.Equal(viking.currencyNumber.ToString(), dress.ClothesPriceText.text);
        // Tried on only: Dust still wears his own costume.
        Assert.Equal((int)ClothID.DustBase, GlobalData.DressIDArr[(int)DressType.Clothes]);

        Tap(dress.ClothesBuyBtn);
        Assert.Equal("0:1:" + viking.currencyNumber + ":" + (5000 - viking.currencyNumber), LastPay());
        AnswerEvent(1);
        Assert.Equal(new object[] { ConstItem.COSTUME_Body, (int)ClothID.Viking, 1 }, Last("reqUpdateCostumeInfo").Args);
        Assert.Equal(((int)ClothID.Viking).ToString(), ((string)Last("reqUpdateCharacterInfo").Args[1]).Split(',')[3]);
        Assert.Equal((int)ClothID.Viking, GlobalData.DressIDArr[(int)DressType.Clothes]);
        Assert.False(dress.ClothesBuyBtn.gameObject.activeSelf);
        Assert.False(ClothesManager.instance.GetDressItem(1).lockSprite.renderer.enabled);
    }

    /// <summary>A costume of one sex (0 male, 1 female) fits and shows on a character of that sex only.</summary>
    [Fact]
    public void ACostumeForOneSexFitsAndShowsOnlyOnThatSex()
    {
        EnterHall(LoginPushes(gold: 5000), "44,3,3,1000,0");
        Tap(MainSceneManager.instance.ClothesBtn, 5);
        // Dust, shown, is a boy.
        DressItemBase item = ClothesManager.instance.GetDressItem(1);
        item.sex = (DressSex)0;
        Assert.Equal(Color.white, item.img.color);
        item.sex = DressSex.Female;
        Assert.NotEqual(Color.white, item.img.color);

        string row = "1,Viking,维京,购买,Coin,2000,GoldBouns,0.05,维京风格的服装,金币加成5%,";
        CostumeBaseData male = new CostumeBaseData(new CostumeBodyData(row + "0"), false, BaseCharacterID.Dust);
        Assert.Equal("Viking", male.ShowStr);
        male.ChangeCharacter(BaseCharacterID.Ninja);
        Assert.Null(male.ShowStr);
        Assert.Equal("Viking", new CostumeBaseData(new CostumeBodyData(row + "1"), false, BaseCharacterID.Ninja).ShowStr);
    }

    [Fact]
    public void TappingAMountChoosesItAndUpgradingItPaysItsLevelsPrice()
    {
        EnterHall(LoginPushes(gold: 5000, saves: () => SendList("onMountList", "0,1,1,1", "1,2,3,1")));
        Tap(MainSceneManager.instance.PetBtn);
        Assert.Equal(3, CharacterSceneManager.instance.CurrentPageNum);
        PetAttribute attribute = PetAttribute.instance;
        // Until the shown mount has slid in, taps on the row are ignored.
        EngineHost.RunSeconds(0.5f);

        // The bear (slot 1, level 3) is shown and chosen with one tap.
        Tap(PetManager.instance.GetPetOfIndex(1).btn);
        Assert.Equal(new object[] { 2, 1 }, Last("reqUpdateSelectedItem").Args);
        Assert.Same(PetManager.instance.GetPetOfIndex(1), PetManager.instance.CurUsePet);
        Assert.StartsWith("Mount_2", MainSceneManager.instance.GetCurPet().name);
        Assert.Equal("3", attribute.PetLevelText.text);
        Assert.Equal("600", attribute.AttriUpGradeBtn.transform.FindChild("PriceUnit/Num").GetComponent<EasyFontTextMesh>().text);

        Tap(attribute.AttriUpGradeBtn);
        Assert.Equal("0:1:600:4400", LastPay());
        AnswerEvent(1);
        Assert.Equal(new object[] { 1, "1,2,4,1" }, Last("reqUpdateMountInfo").Args);
        Assert.Equal(1, CallsOf("reqMountUpgradeNums"));
        Assert.Equal("4", attribute.PetLevelText.text);
        Assert.Equal("Lv.4", MainSceneManager.instance.PetLevelText.text);
        Assert.Equal("800", attribute.AttriUpGradeBtn.transform.FindChild("PriceUnit/Num").GetComponent<EasyFontTextMesh>().text);
    }

    [Fact]
    public void ABoughtEggHatchesAndOpensIntoANewMount()
    {
        EnterHall(LoginPushes(gold: 5000, diamond: 100));
        Tap(MainSceneManager.instance.PetBtn, 10);
        Tap(CharacterSceneManager.instance.EggPanelBtn, 10);
        Assert.Equal(4, CharacterSceneManager.instance.CurrentPageNum);
        EggInfoManager info = EggInfoManager.instance;
        int mounts = LoadingSaveData.GetInstance().mountData.Count;

        // The cheapest egg (quality C) for 1000 coins lands in the nest, waiting to hatch.
        Tap(info.BuyEggBtns[0]);
        Assert.Equal("0:1:1000:4000", LastPay());
        AnswerEvent(1);
        EngineHost.RunSeconds(2);
        Assert.Equal(1, LoadingSaveData.GetInstance().eggData.Count);
        Assert.StartsWith("0,1,", (string)Last("reqUpdateMountEggs").Args[0]);
        Assert.True(info.StartHatchEggBtn.gameObject.activeSelf);

        Tap(info.StartHatchEggBtn, 5);
        Assert.StartsWith("0,2,", (string)Last("reqUpdateMountEggs").Args[0]);
        Assert.True(info.FinishHatchEggBtn.gameObject.activeSelf);

        // Speeding it up costs the hatch price of each hour begun (C: 10 diamonds an hour).
        Tap(info.FinishHatchEggBtn);
        Assert.Equal("0:2:10:90", LastPay());
        AnswerEvent(1);
        Assert.Equal(mounts + 1, LoadingSaveData.GetInstance().mountData.Count);
        MountData hatched = LoadingSaveData.GetInstance().mountData[mounts];
        Assert.Contains((int)hatched.mountId, PetManager.instance.typeC);
        Assert.Equal(new object[] { mounts, hatched.ConvertToSavedDictionary() }, Last("reqUpdateMountInfo").Args);
        Assert.Equal("", Last("reqUpdateMountEggs").Args[0]);
        Assert.Empty(LoadingSaveData.GetInstance().eggData);

        // The hatching show ends on the mount page with the new mount.
        EngineHost.RunSeconds(10);
        Assert.Equal(3, CharacterSceneManager.instance.CurrentPageNum);
        Assert.Equal(mounts, PetManager.instance.GetShowPet().petNum);
    }

    /// <summary>A bought hat, face or exhaust is worn: the character's save on the server holds it.</summary>
    [Theory]
    [InlineData(DressType.Hat, 5)]
    [InlineData(DressType.Face, 4)]
    [InlineData(DressType.Effect, 6)]
    public void ABoughtAccessoryIsWornAndSaved(DressType type, int savedField)
    {
        EnterHall(LoginPushes(gold: 5000), "44,3,3,1000,0");
        Tap(MainSceneManager.instance.ClothesBtn, 5);
        DressSceneManager dress = DressSceneManager.instance;
        Tap(dress.SwitchBtns[(int)type], 3);

        Tap(dress.DressMgrBaseArr[(int)type].GetDressItem(1).itemBtn);
        Tap(dress.ClothesBuyBtn);
        AnswerEvent(1);

        Assert.Equal(new object[] { type == DressType.Hat ? ConstItem.COSTUME_Head : type == DressType.Face ? ConstItem.COSTUME_Face : ConstItem.COSTUME_Exhaust, 1, 1 },
            Last("reqUpdateCostumeInfo").Args);
        Assert.Equal(1, GlobalData.DressIDArr[(int)type]);
        Assert.Equal("1", ((string)Last("reqUpdateCharacterInfo").Args[1]).Split(',')[savedField]);
    }

    [Fact]
    public void NotEnoughCoinsOpensTheBuyHintWhichLeadsToTheCoinShop()
    {
        EnterHall(LoginPushes(gold: 100));
        EasyFontTextMesh hintText = BuyHint.instance.windows_fail.transform.FindChild("InfoText").GetComponent<EasyFontTextMesh>();

        // The main hall's one-key upgrade finds nothing it can pay for (level 2 costs 500) and asks nothing of the server.
        Tap(MainSceneManager.instance.OneKeyUpgradeCharacterBtn);
        Assert.Equal(0, CallsOf("reqUseEvent"));
        Assert.True(BuyHint.instance.isOpen);
        Assert.Equal(" 金币不足！", hintText.text);
        Tap(BuyHint.instance.btn_fail, 5);
        Assert.Equal(EScene.shop, UISceneManager.Instance.curScene);
        Assert.Equal(1, ShopSceneManager.instance.curPanelNum);

        // The server refuses the Ninja (flag 3, coins short): it stays locked and the hint says why.
        Tap(UpBarManager.instance.BackBtn, 5);
        Tap(MainSceneManager.instance.CharacterBtn, 5);
        Tap(CharacterScroll.instance.GetHeadBtns()[1]);
        Tap(CharacterAttribute_UI.instance.UpgradeBtn);
        Assert.Equal("0:1:5000:-4900", LastPay());
        AnswerEvent(3);
        Assert.True(BuyHint.instance.isOpen);
        Assert.Equal(" 金币不足！", hintText.text);
        Assert.False(LoadingSaveData.GetInstance().roleDynamicData[BaseCharacterID.Ninja].isUnlock);
        Assert.True(CharacterAttribute_UI.instance.BuyCharacterPanel.activeSelf);
    }

    /// <summary>The mounts open after three friend matches, the dressing room after 1000 coins won in the arena
    /// (a diamond counts 60), which needs the arena open (two friend-match wins); until then a hint says what is left.</summary>
    [Theory]
    [InlineData("44,2,3,0,0", true, "再完成 1 局好友赛即可解锁坐骑哦！")]
    [InlineData("44,3,3,400,5", false, "竞技场中再获得 300 金币后解锁时装功能哦！")]
    [InlineData("44,3,1,0,0", false, "先解锁竞技场才能解锁时装哦！")]
    public void LockedPagesStayClosedWithAHint(string progress, bool mounts, string hint)
    {
        EnterHall(LoginPushes(), progress);
        Tap(mounts ? MainSceneManager.instance.PetBtn : MainSceneManager.instance.ClothesBtn);
        Assert.Equal(EScene.main, UISceneManager.Instance.curScene);
        Assert.Equal(hint, LastHint());
    }

    [Fact]
    public void SkillsCannotPassTheLimitOfTheCharactersLevel()
    {
        // At level 1 every skill is at the level its character allows.
        EnterHall(LoginPushes(gold: 5000));
        Tap(MainSceneManager.instance.CharacterBtn, 5);
        CharacterAttribute_UI attribute = CharacterAttribute_UI.instance;
        Tap(attribute.GetSkillUpGradeBtn()[0]);
        Assert.Equal(0, CallsOf("reqUseEvent"));
        Assert.Equal(new Vector3(-2.11f, 0, -0.35f), attribute.MaxSkillLevelHintPanel.localPosition);

        // A character not bought has no skill upgrade to tap.
        Tap(CharacterScroll.instance.GetHeadBtns()[2]);
        Assert.False(attribute.GetSkillUpGradeBtn()[0].enabled);
    }

    /// <summary>An egg the server sent as waiting hatches for its full time (B: two hours), and speeding it up costs
    /// its hourly price for each hour begun (B: 20 diamonds).</summary>
    [Fact]
    public void SpeedingUpAnEggCostsEachHourBegun()
    {
        EnterHall(LoginPushes(diamond: 100, saves: () => GameServer.CallClient(Player, "onMountEggsList", "1,1,0")));
        Tap(MainSceneManager.instance.PetBtn, 10);
        Tap(CharacterSceneManager.instance.EggPanelBtn, 10);
        EggInfoManager info = EggInfoManager.instance;
        Tap(info.StartHatchEggBtn, 5);
        Assert.Equal("1,2," + (KBEMgr.Instance.NetTime + 2 * 3600), Last("reqUpdateMountEggs").Args[0]);
        EngineHost.RunSeconds(2);
        Assert.True(info.FinishHatchEggBtn.gameObject.activeSelf);
        Assert.Equal("40", info.HatchPriceText.text);

        GameServer.CallClient(Player, "onCurrentTime", KBEMgr.Instance.NetTime + 3600);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("20", info.HatchPriceText.text);
        Tap(info.FinishHatchEggBtn);
        Assert.Equal("0:2:20:80", LastPay());
        AnswerEvent(1);
    }
}
