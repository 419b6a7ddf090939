/*
 * Drives the pet (mount) detail panel: it shows the chosen mount's level, name, up to three
 * attribute rows with current and next values, and its skill, and handles paid upgrades. SetCurPet
 * is the entry point; it works out the attribute upgrade price and then calls PetDataInput, which
 * fills the rows, refreshes the skill through FreshSkillData and recomputes the one-tap upgrade
 * totals. Each button asks SvrEventReceiver to charge the player and does the upgrade only in a
 * callback whose flag is 1. The one-tap path chains both single-upgrade callbacks, so all paths
 * share curPetNum, the price fields and the AllUpGrade fields.
 */
using UnityEngine;
using System.Collections;

public class PetAttribute : MonoBehaviour
{
    EasyFontTextMesh[] AttributeNameTexts;
    EasyFontTextMesh[] AttributeNumTexts;
    EasyFontTextMesh[] AttributeNextNumTexts;
    tk2dSprite[] AttributeArrows;
    tk2dSprite[] AttributeMaxs;
    /// <summary>
    /// Labels for the four attribute rows, matched to row index in Awake; the fourth label is
    /// empty.
    /// </summary>
    string[] AttributeNumAerr = { "持续时间", "加速速度", "加速时间", string.Empty };

    EasyFontTextMesh SkillNameText;
    EasyFontTextMesh SkillIntroText;
    public tk2dSprite[] SkillMaxSprites;

    public tk2dSprite PetMainSkillSprite;
    
    public EasyFontTextMesh PetNameText;
    public EasyFontTextMesh PetLevelText;

    /// <summary>
    /// The setter assigns only when the value differs from the stored name.
    /// </summary>
    private string petName = "未知名";
    public string PetName
    {
        get
        {
            return petName;
        }
        set
        {
            if (value != petName)
            {
                petName = value;
            }
        }
    }
    /// <summary>
    /// Set by SetCurPet from the mount data and compared with maxLevel by both the display and the
    /// one-tap cost code.
    /// </summary>
    public int petLevel;

    public tk2dUIItem AttriUpGradeBtn;
    tk2dSprite AttriUpGradePriceUnitSprite;
    EasyFontTextMesh AttriUpGradePriceText;
    /// <summary>
    /// Currency name from the level config; "Coin" and "Diamonds" are the values handled, and
    /// FreshAllUpGradeState parses it as a CurrencyType name.
    /// </summary>
    string AttriUpGradePriceUnit;
    int AttriUpGradePriceValue;

    public tk2dUIItem SkillUpGradeBtn;
    tk2dSprite SkillUpGradePriceUnitSprite;
    EasyFontTextMesh SkillUpGradePriceText;

    int curPetNum;

    /// <summary>
    /// Filled by SetCurPet; a petLevel at or above it counts as fully upgraded.
    /// </summary>
    private int maxLevel;
    //升级参数存储====start
    private int AllUpGradePriceCoinValue;
    private int AllUpGradePriceDiamondValue;
    private int AllUpGradePriceCoinValue_0;
    private int AllUpGradePriceDiamondValue_0;
    private string AllUpGradeParam;
    //升级参数存储====end


    public static PetAttribute instance;

    /// <summary>
    /// Sets the static instance before anything else, then caches the child widgets by path. Both
    /// public upgrade buttons must already be assigned, because their PriceUnit children are looked
    /// up here.
    /// </summary>
    void Awake()
    {
        instance = this;

        ScreenAdaptation();       

        Transform Attribute = transform.FindChild("Attribute");
        Transform Skill = transform.FindChild("Skill/SkillInfo");

        AttributeNameTexts = new EasyFontTextMesh[4];
        AttributeNumTexts = new EasyFontTextMesh[4];
        AttributeNextNumTexts = new EasyFontTextMesh[4];
        AttributeArrows = new tk2dSprite[4];
        AttributeMaxs = new tk2dSprite[4];
        // The attribute layout has a fixed four rows, named Attribute_0 to Attribute_3.
        for (int i = 0; i < 4; i++)
        {
            AttributeNameTexts[i] = Attribute.FindChild("Attribute_" + i + "/AttributeName").GetComponent<EasyFontTextMesh>();
            AttributeNameTexts[i].text = AttributeNumAerr[i] + ":";
            AttributeNumTexts[i] = Attribute.FindChild("Attribute_" + i + "/NumText").GetComponent<EasyFontTextMesh>();
            AttributeNextNumTexts[i] = Attribute.FindChild("Attribute_" + i + "/NextNumText").GetComponent<EasyFontTextMesh>();
            AttributeArrows[i] = Attribute.FindChild("Attribute_" + i + "/Arrow").GetComponent<tk2dSprite>();
            AttributeMaxs[i] = Attribute.transform.FindChild("Attribute_" + i + "/MaxSprite").GetComponent<tk2dSprite>();
        }

        SkillNameText = Skill.FindChild("SkillName").GetComponent<EasyFontTextMesh>();
        SkillIntroText = Skill.FindChild("Introduce").GetComponent<EasyFontTextMesh>();

        AttriUpGradePriceUnitSprite = AttriUpGradeBtn.transform.FindChild("PriceUnit").GetComponent<tk2dSprite>();
        AttriUpGradePriceText = AttriUpGradeBtn.transform.FindChild("PriceUnit/Num").GetComponent<EasyFontTextMesh>();

        SkillUpGradePriceUnitSprite = SkillUpGradeBtn.transform.FindChild("PriceUnit").GetComponent<tk2dSprite>();
        SkillUpGradePriceText = SkillUpGradeBtn.transform.FindChild("PriceUnit/Num").GetComponent<EasyFontTextMesh>();
    }

    void ScreenAdaptation()
    {
        float adapter = UISceneManager.screenOffsetScale;
        if (adapter > 0f) {
        } else if (adapter < 0f) {
            adapter = -adapter;
        }
    }

    /// <summary>
    /// Subscribes on enable and unsubscribes on disable, so each enable cycle leaves exactly one
    /// handler per button.
    /// </summary>
    void OnEnable()
    {
        AttriUpGradeBtn.OnClick += UpGradeBtnClick;
        SkillUpGradeBtn.OnClick += SkillUpGradeBtnClick;
    }

    void OnDisable()
    {
        AttriUpGradeBtn.OnClick -= UpGradeBtnClick;
        SkillUpGradeBtn.OnClick -= SkillUpGradeBtnClick;
    }

    /// <summary>
    /// Reads the mount's level and max level, then sets up the attribute upgrade button before it
    /// redraws the panel. At or above the max, the price icon is hidden and the button disabled.
    /// Otherwise the button shows the price for the next level.
    /// </summary>
    public void SetCurPet(int index, bool isGradeUp = false)
    {
        curPetNum = index;
        petLevel = MountSystemManager.instance.GetMountData(curPetNum).level;
        maxLevel = MountSystemManager.instance.GetMountMaxLevel(index);
        
        if (petLevel >= maxLevel)//相等时，判断升级条件
        {
            AttriUpGradePriceUnitSprite.gameObject.SetActive(false);
            AttriUpGradeBtn.enabled = false;
        }
        else
        {
            // The mountLevel entry at the saved level minus one gives the currency and price of
            // the next upgrade. For example, a level 3 mount reads entry 2.
            MountBean kk = Singleton<LoadingResources>.Instance.mountSaveData[(MOUNTID)(PetManager.instance.GetPetOfIndex(index).PetType + 1)].mountLevel[LoadingSaveData.GetInstance().mountData[index].level - 1];

            AttriUpGradePriceUnit = kk.moneyKinds;
            //升级资源消耗
            AttriUpGradePriceValue = kk.price;

            // Any currency other than "Coin" or "Diamonds" leaves the icon sprite as it was.
            if (AttriUpGradePriceUnit == "Coin")
            {
                AttriUpGradePriceUnitSprite.SetSprite("Coin");
            }
            else if (AttriUpGradePriceUnit == "Diamonds")
            {
                AttriUpGradePriceUnitSprite.SetSprite("Diamond");
            }
            AttriUpGradePriceText.text = AttriUpGradePriceValue.ToString();

            AttriUpGradePriceUnitSprite.gameObject.SetActive(true);
            AttriUpGradeBtn.enabled = true;
        }
        
        PetDataInput(petLevel , isGradeUp);
    }

    /// <summary>
    /// Fills the panel for the given level. Attribute values of -1 mean the attribute does not
    /// exist for this mount. The other values are packed into consecutive rows.
    /// </summary>
    void PetDataInput(int level , bool isGradeUp)
    {
        PetLevelText.text = level.ToString();
        // Refreshes the main scene's level label only when the pet in use is the same object as
        // PetManager.CurUsePet.
        if (PetManager.instance.GetUsePet() != null && PetManager.instance.GetUsePet() == PetManager.instance.CurUsePet)
        {
            MainSceneManager.instance.PetLevelText.text = "Lv." + MountSystemManager.instance.GetMountData(PetManager.instance.CurUsePet.petNum).level;
        }

        FreshSkillData();

        MountBean Data = MountSystemManager.instance.GetMountConfigureData(curPetNum);
        float[] currentValueArr = new float[3];
        float[] nextValueArr = null;
        currentValueArr[0] = Data.lastTimePoint;
        currentValueArr[1] = Data.maxVelocityPoint;
        currentValueArr[2] = Data.accelerateTimePoint;

        bool IsMax = false;
        MountBean NextData = null;
        // Next-level values are read only below the max level, so nextValueArr stays null at max
        // and is never indexed there.
        if (level < maxLevel)
        {
            nextValueArr = new float[3];
            NextData = MountSystemManager.instance.GetMountNextConfigureData(curPetNum);
            nextValueArr[0] = NextData.lastTimePoint;
            nextValueArr[1] = NextData.maxVelocityPoint;
            nextValueArr[2] = NextData.accelerateTimePoint;
        }
        else
        {
            IsMax = true;
        }

        // Example: current values {5, -1, 2} give validLength 2. Rows 0 and 1 show 5 and 2, and
        // rows 2 and 3 are hidden.
        int validLength = 0;
        for (int i = 0; i < currentValueArr.Length; i++)
        {
            if (currentValueArr[i] != -1)
            {
                validLength++;
            }
        }
        float[,] AttributesValueArr = new float[2, validLength];
        for (int i = 0; i < 4; i++)
        {
            if (i < validLength)
            {
                AttributeNameTexts[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                AttributeNameTexts[i].transform.parent.gameObject.SetActive(false);
            }
        }
        int cout = 0;
        for (int i = 0; i < currentValueArr.Length; i++)
        {
            if (currentValueArr[i] != -1)
            {
                AttributesValueArr[0, cout] = currentValueArr[i];

                if (!IsMax)
                {
                    AttributesValueArr[1, cout] = nextValueArr[i];
                }
                cout++;
            }
        }

        for (int i = 0; i < validLength; i++)
        {
            AttributeNumTexts[i].text = AttributesValueArr[0, i].ToString();
            // At max level each visible row shows the max sprite, hides the arrow and clears the
            // next-value text.
            AttributeMaxs[i].renderer.enabled = IsMax;
            AttributeArrows[i].renderer.enabled = !IsMax;
            if (!IsMax)
            {
                AttributeNextNumTexts[i].text = AttributesValueArr[1, i].ToString();
            }
            else
            {
                AttributeNextNumTexts[i].text = string.Empty;
            }
        }

        PetMainSkillSprite.SetSprite("PetMainSkill_" + PetManager.instance.GetShowPet().PetType);


        PetNameText.text = MountSystemManager.instance.GetMountInfoData(curPetNum).Name;

        // Runs last, so the one-tap totals use the petLevel, maxLevel and price that SetCurPet has
        // just set.
        FreshAllUpGradeState();
    }
    /// <summary>
    /// Shows the skill name with its level and the wrapped introduction. At the skill's max level
    /// the upgrade button is hidden and the max sprite shown; otherwise the button shows the
    /// currency icon and the price.
    /// </summary>
    void FreshSkillData()
    {
        SkillStr sStr = Skill_LevelUp.GetInstance().GetWord(curPetNum, 22);

        SkillNameText.text = string.Format("{0} (等级: {1})", sStr.name, Skill_LevelUp.GetInstance().GetSkillLevel(curPetNum));
        SkillIntroText.text = Util_zh.TextOfNewline(SkillIntroText, sStr.intro , 630);

        int curWordsNum = Skill_LevelUp.GetInstance().GetWord_CurrentData(curPetNum).Length;

        bool IsMaxLevel = Skill_LevelUp.GetInstance().IsMaxLevel(curPetNum);
        SkillUpGradeBtn.gameObject.SetActive(!IsMaxLevel);
        SkillMaxSprites[0].gameObject.SetActive(IsMaxLevel);

        if (!IsMaxLevel)
        {
            if (Skill_LevelUp.GetInstance().GetCurrency(curPetNum).currency_1 == CurrencyType.Coin)
            {
                SkillUpGradePriceUnitSprite.SetSprite("Coin");
            }
            else if (Skill_LevelUp.GetInstance().GetCurrency(curPetNum).currency_1 == CurrencyType.Diamonds)
            {
                SkillUpGradePriceUnitSprite.SetSprite("Diamond");
            }
            SkillUpGradePriceText.text = Skill_LevelUp.GetInstance().GetCurrency(curPetNum).num_1.ToString();
        }
    }
    
    /// <summary>
    /// Charging is requested only when the skill may level up and is not already at max. If the
    /// skill may not level up, a hint tells the player to raise the mount level first.
    /// </summary>
    void SkillUpGradeBtnClick()
    {
        if (Skill_LevelUp.GetInstance().IsLevelUpEnable(curPetNum))
        {
            if (!Skill_LevelUp.GetInstance().IsMaxLevel(curPetNum))
            {
                CurrencyType currencyType = Skill_LevelUp.GetInstance().GetCurrency(curPetNum).currency_1;
                int num = Skill_LevelUp.GetInstance().GetCurrency(curPetNum).num_1;

                SvrEventReceiver.ReqPayEvent(currencyType, num, SkillUpGradeBtnClickCallBack);
            }
        }
        else
        {
            UIHintManager.instance.CreateHint("升级坐骑等级，才能升级该技能！");
        }
    }

    /// <summary>
    /// On flag 1 the skill levels up, the effect plays and the skill area is redrawn. Flag 0 shows
    /// an error hint, and any other flag does nothing.
    /// </summary>
    void SkillUpGradeBtnClickCallBack(int flag , string param)
    {
        if (flag == 1)
        {
            Skill_LevelUp.GetInstance().OnLevelUp(curPetNum);

            PetAnimationControl.instance.PetGradeUpEffect();

            FreshSkillData();
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("技能升级数据有误！");
        }
    }

    public void PetAniClick()
    {
        PitchOnBtnClick();
    }

    public void PitchOnBtnClick()
    {
        PetManager.instance.PitchOnCurPet();
    }

    /// <summary>
    /// Maps the stored unit to a CurrencyType; any value other than "Diamonds" charges coins. The
    /// price is the one SetCurPet last stored.
    /// </summary>
    public void UpGradeBtnClick()
    {
        //升级资源消耗
        CurrencyType currencyType = CurrencyType.Coin;
        if (AttriUpGradePriceUnit == "Coin")
        {
            currencyType = CurrencyType.Coin;
        }
        else if (AttriUpGradePriceUnit == "Diamonds")
        {
            currencyType = CurrencyType.Diamonds;
        }

        SvrEventReceiver.ReqPayEvent(currencyType, AttriUpGradePriceValue, UpGradeBtnClickCallBack);
    }

    /// <summary>
    /// On success the mount levels up, both daily-task counters and the server count go up by one,
    /// and SetCurPet redraws the panel with the next level's price. The purchase event is logged
    /// after that, so it reports the price stored by that refresh.
    /// </summary>
    void UpGradeBtnClickCallBack(int flag , string param)
    {
        if (flag == 1)
        {
            MountSystemManager.instance.MountLevelUp(curPetNum);//直接升级坐骑等级

            LoadingSaveData.GetInstance().dailyTaskSaveData.mountUpgrade += 1;
            LoadingSaveData.GetInstance().dailyTaskSaveData.roleOrMountUpgrade += 1;
            //坐骑升级时发送升级数量
            MonoSingleton<KBEMgr>.Instance.reqMountUpgradeNums(1);

            //升级动作表现
            PetAnimationControl.instance.PetGradeUpEffect();
            SetCurPet(curPetNum, true);

            LORVOTEC.Instance.Collector.OnPurchase("坐骑编号" + curPetNum + "id" + PetManager.instance.GetShowPet().PetType + "升级", 1, AttriUpGradePriceValue);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("坐骑升级数据有误！");
        }
    }

    //一键升级坐骑 ===============start======================
    void FreshAllUpGradeState()
    {
        // With no current pet the previous totals and parameter are left unchanged.
        if (PetManager.instance.GetCurPet() == null)
        {
            return;
        }
        // Costs are added in a fixed order, attribute first and then skill, against the player's
        // balance. Example: with 1000 coins, an attribute cost of 300 coins and a skill cost of
        // 500 coins, the totals go 300 then 800 and the param becomes "-1,0,". With 600 coins the
        // skill step fails, so 500 goes into AllUpGradePriceCoinValue_0 and the param stays "-1,".
        AllUpGradePriceCoinValue = 0;
        AllUpGradePriceDiamondValue = 0;
        AllUpGradePriceCoinValue_0 = 0;
        AllUpGradePriceDiamondValue_0 = 0;
        AllUpGradeParam = string.Empty;

        int upNum = 0;
        CurrencyType upCurrencyType = CurrencyType.Coin;

        bool CanAttributeUp = false;
        // At or above max level the attribute step is skipped, whatever the flag's name suggests.
        if (petLevel >= maxLevel)//相等时，判断升级条件
        {
            CanAttributeUp = true;
        }
        if (!CanAttributeUp)
        {
            upCurrencyType = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), AttriUpGradePriceUnit);
            if (upCurrencyType == CurrencyType.Coin)
            {
                upNum = AllUpGradePriceCoinValue + AttriUpGradePriceValue;
               if (upNum <= AccountInformation.Instance.Coin)
                { 
                    AllUpGradeParam += "-1,";
                    AllUpGradePriceCoinValue = upNum;
                }
                else
                {
                    AllUpGradePriceCoinValue_0 += AttriUpGradePriceValue;
                }
            }
            else if (upCurrencyType == CurrencyType.Diamonds)
            {
                upNum = AllUpGradePriceDiamondValue + AttriUpGradePriceValue;
                if (upNum <= AccountInformation.Instance.Diamond)
                {
                    AllUpGradeParam += "-1,";
                    AllUpGradePriceDiamondValue = upNum;
                }
                else
                {
                    AllUpGradePriceDiamondValue_0 += AttriUpGradePriceValue;
                }
            }
        }

        bool IsMaxLevel = Skill_LevelUp.GetInstance().IsMaxLevel(curPetNum);
        // The skill step counts only when the skill is below max and allowed to level up.
        if (!IsMaxLevel && Skill_LevelUp.GetInstance().IsLevelUpEnable(curPetNum))//不相等时，判断升级条件
        {
            upCurrencyType = Skill_LevelUp.GetInstance().GetCurrency(curPetNum).currency_1;
            if (upCurrencyType == CurrencyType.Coin)
            {
                upNum = AllUpGradePriceCoinValue + Skill_LevelUp.GetInstance().GetCurrency(curPetNum).num_1;
                if (upNum <= AccountInformation.Instance.Coin)
                {
                    AllUpGradeParam += "0,";
                    AllUpGradePriceCoinValue = upNum ;
                }
                else
                {
                    AllUpGradePriceCoinValue_0 += Skill_LevelUp.GetInstance().GetCurrency(curPetNum).num_1;
                }
            }
            else if (upCurrencyType == CurrencyType.Diamonds)
            {
                upNum = AllUpGradePriceDiamondValue + Skill_LevelUp.GetInstance().GetCurrency(curPetNum).num_1;
                if (upNum <= AccountInformation.Instance.Diamond)
                {
                    AllUpGradeParam += "0,";
                    AllUpGradePriceDiamondValue = upNum;
                }
                else
                {
                    AllUpGradePriceDiamondValue_0 += Skill_LevelUp.GetInstance().GetCurrency(curPetNum).num_1;
                }
            }
        }
    }

    //一键升级按钮
    public void AllUpgradeBtnClick()
    {
        FreshAllUpGradeState();
        if (AllUpGradePriceCoinValue == 0 && AllUpGradePriceDiamondValue == 0)
        {
            if (AllUpGradePriceCoinValue_0 > 0)
            {
                AccountInformation.Instance.NoEnoughEvent(CurrencyType.Coin);
            }
            else if (AllUpGradePriceDiamondValue_0 > 0)
            {
                AccountInformation.Instance.NoEnoughEvent(CurrencyType.Diamonds);
            }
            else
            {
                UIHintManager.instance.CreateHint("坐骑等级已满！");
            }
            return;
        }
        else
        {
            if (AllUpGradePriceDiamondValue == 0)
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Coin, AllUpGradePriceCoinValue, AllUpGradeBtnClickCallBack, AllUpGradeParam);
            }
            else if (AllUpGradePriceCoinValue == 0)
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Diamonds, AllUpGradePriceDiamondValue, AllUpGradeBtnClickCallBack, AllUpGradeParam);
            }
            else
            {
                SvrEventReceiver.ReqPayEvent(CurrencyType.Coin, AllUpGradePriceCoinValue, CurrencyType.Diamonds, AllUpGradePriceDiamondValue, AllUpGradeBtnClickCallBack, AllUpGradeParam);
            }
        }
    }

    /// <summary>
    /// The spend hint is built before the loop below because each replayed upgrade calls SetCurPet,
    /// which resets the AllUpGrade totals.
    /// </summary>
    void AllUpGradeBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            if (AllUpGradePriceCoinValue == 0 && AllUpGradePriceDiamondValue == 0)
            {
            }
            else if (AllUpGradePriceDiamondValue == 0)
            {
                UIHintManager.instance.CreateHint(string.Format("消耗了金币: {0}", AllUpGradePriceCoinValue), new Vector3(0, 0.3f, -5f));
            }
            else if (AllUpGradePriceCoinValue == 0)
            {
                UIHintManager.instance.CreateHint(string.Format("消耗了钻石: {0}", AllUpGradePriceDiamondValue), new Vector3(0, 0.3f, -5f));
            }
            else
            {
                UIHintManager.instance.CreateHint(string.Format("消耗了金币: {0}，钻石: {1}", AllUpGradePriceCoinValue, AllUpGradePriceDiamondValue), new Vector3(0, 0.3f, -5f));
            }

            // Replays the single-upgrade success path once for each entry in the received param,
            // -1 for the mount level and 0 for the skill.
            string[] SubArr = param.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < SubArr.Length; i++)
            {
                if (int.Parse(SubArr[i]) == -1)
                {
                    UpGradeBtnClickCallBack(1,string.Empty);
                }
                else if (int.Parse(SubArr[i]) == 0)
                {
                    SkillUpGradeBtnClickCallBack(1, string.Empty);
                }
            }
            // Stopping by name first means a new run replaces a hint sequence that is still
            // running.
            StopCoroutine("UpgradeHint");
            StartCoroutine("UpgradeHint",param);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("升级数据有误！");
        }
    }

    //一键升级坐骑 ===============end======================
    IEnumerator UpgradeHint(string param)
    {
        string[] indexArr = param.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < indexArr.Length; i++)
        {
            if (int.Parse(indexArr[i]) == -1)
            {
                UIHintManager.instance.CreateHint("坐骑等级 +1", new Vector3(0, -0.3f * i, -5f));
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                UIHintManager.instance.CreateHint("坐骑技能等级 +1", new Vector3(0, -0.3f * i, -5f));
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
