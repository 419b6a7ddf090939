/*
 * Drives the egg panel: buying eggs, starting a hatch, paying diamonds to finish one early and
 * opening a hatched egg. It keeps the selected EggItem in curEgg. FreshPanelInfo rebuilds the
 * bottom text and the single visible action button from that egg's state number, 0 to 3, and the
 * egg timers call it every second for the selected egg. Purchases go through
 * SvrEventReceiver.ReqPayEvent with a callback where flag 1 means success and 0 shows an error
 * hint. EggItem and EggHatchTimer reach this panel through the static instance set in Awake, so a
 * current egg must be set before they call FreshPanelInfo.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 坐骑蛋面板管理类
/// </summary>
public class EggInfoManager : MonoBehaviour
{
    private EggItem curEgg;
    public tk2dUIItem StartHatchEggBtn;//开始孵化
    public tk2dUIItem[] BuyEggBtns;
    public tk2dSprite[] eggPriceSprites;
    public EasyFontTextMesh[] eggPriceTexts;
    public tk2dUIItem FinishHatchEggBtn;//完成孵化 通过消费费钻石完成
    public tk2dUIItem OpenEggBtn;//孵化完成 打开蛋 分配单属性加到人物身上
    public TextMesh EggInfoText;
    public tk2dSprite selectEggFrame;
    public GameObject buyEggContent;

    public ParticleSystem buyEggParticlePre;
    private ParticleSystem tempbuyEggParticle;
    public ParticleSystem eggHitParticlePre;
    private ParticleSystem tempEggHitParticle;
    public EggBreakAni eggBreakAniPre;

    /// <summary>
    /// Diamond cost worked out by the last FreshPanelInfo for an egg in state 2;
    /// FinishHatchEggBtnClick charges this stored value.
    /// </summary>
    private int HatchPrice;
    public EasyFontTextMesh HatchPriceText;
    public static EggInfoManager instance;
    void Awake()
    {
        instance = this;
        ScreenAdaptation();
        // Pools are created for the three prefabs here, before any Spawn call uses them.
        buyEggParticlePre.CreatePool();
        eggHitParticlePre.CreatePool();
        eggBreakAniPre.CreatePool();
    }
    void ScreenAdaptation()
    {
        float scale = UISceneManager.screenOffsetScale;
        // Only a negative screen offset changes the panel; for example, -1 shrinks each axis by
        // 0.1 and moves it 0.1 left, and a larger offset scales these steps.
        if (scale > 0)
        {
        }
        else if (scale < 0)
        {
            scale = -scale;
            transform.localScale -= Vector3.one * 0.1f * scale;
            transform.localPosition += Vector3.left * 0.1f * scale;
        }
    }
    void OnEnable()
    {
        for (int i = 0; i < BuyEggBtns.Length; i++)
        {
            BuyEggBtns[i].OnClickUIItem += BuyEggBtnClick;
        }
        StartHatchEggBtn.OnClick += StartHatchEggBtnClick;
        FinishHatchEggBtn.OnClick += FinishHatchEggBtnClick;
        OpenEggBtn.OnClick += OpenEggBtnClick;
    }

    void OnDisable()
    {
        for (int i = 0; i < BuyEggBtns.Length; i++)
        {
            BuyEggBtns[i].OnClickUIItem -= BuyEggBtnClick;
        }
        StartHatchEggBtn.OnClick -= StartHatchEggBtnClick;
        FinishHatchEggBtn.OnClick -= FinishHatchEggBtnClick;
        OpenEggBtn.OnClick -= OpenEggBtnClick;
    }
    void Start()
    {
        // Fills the price icon and amount for the first three nest entries, the same index the buy
        // buttons use.
        for (int i = 0; i < 3; i++)
        {
            eggPriceSprites[i].SetSprite(Singleton<LoadingResources>.Instance.nestData[i].currency.ToString());
            eggPriceTexts[i].text = Singleton<LoadingResources>.Instance.nestData[i].price.ToString();
        }
    }
    /// <summary>
    /// 初始鸟窝蛋显示
    /// </summary>
    public void SetCurEgg(EggItem setEgg)
    {
        curEgg = setEgg;
        EggBtnClick(curEgg);
    }
    public EggItem GetCurEgg()
    {
        return curEgg;
    }
    public void EggBtnClick(EggItem eggClick)
    {
        selectEggFrame.renderer.enabled = true;
        curEgg = eggClick;
        // The frame sits 0.02 along negative z from the egg so it draws in front of it.
        selectEggFrame.transform.position = eggClick.transform.position + Vector3.back * 0.02f;
        FreshPanelInfo();
    }
    /// <summary>
    /// 显示底部文字信息
    /// </summary>
    public void FreshPanelInfo()
    {
        // State numbers come from EggItem; any number other than 0 to 3 leaves all three buttons
        // hidden and the text unchanged.
        int num = curEgg.GetState();
        StartHatchEggBtn.gameObject.SetActive(false);
        FinishHatchEggBtn.gameObject.SetActive(false);
        OpenEggBtn.gameObject.SetActive(false);
        switch (num)
        {
            case 0: EggInfoText.text = string.Empty;
                break;
            case 1:
                {
                    EggInfoText.text = string.Empty;
                    StartHatchEggBtn.gameObject.SetActive(true);
                    // In TV mode, the navigation links of scene 10 are pointed at whichever action
                    // button is now visible: down from buttons 0 to 2, and left from button 7 when
                    // it exists.
                    if (GlobalData.isTVMode)
                    {
                        if (TVCtrl_UI.instance.scenesArr[10].btnArr.Count > 7)
                        {
                            TVCtrl_UI.instance.scenesArr[10].btnArr[7].leftBtn = StartHatchEggBtn;
                        }
                        TVCtrl_UI.instance.scenesArr[10].btnArr[0].downBtn = StartHatchEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[1].downBtn = StartHatchEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[2].downBtn = StartHatchEggBtn;
                    }
                }
                break;
            case 2:
                {
                    EggInfoText.text = curEgg.infoText.text;
                    FinishHatchEggBtn.gameObject.SetActive(true);
                    // Example: 2 h 30 min left gives GetRestHours 2, so a hatchPrice of 10 costs
                    // (2 + 1) * 10 = 30 diamonds.
                    HatchPrice = (curEgg.GetComponent<EggHatchTimer>().GetRestHours() + 1) * Singleton<LoadingResources>.Instance.nestData[(int)curEgg.eggQuality].hatchPrice;//剩余小时*单价  先加1
                    HatchPriceText.text = HatchPrice.ToString();
                    if (GlobalData.isTVMode)
                    {
                        if (TVCtrl_UI.instance.scenesArr[10].btnArr.Count > 7)
                        {
                            TVCtrl_UI.instance.scenesArr[10].btnArr[7].leftBtn = FinishHatchEggBtn;
                        }
                        TVCtrl_UI.instance.scenesArr[10].btnArr[0].downBtn = FinishHatchEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[1].downBtn = FinishHatchEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[2].downBtn = FinishHatchEggBtn;
                    }
                }
                break;
            case 3:
                {
                    EggInfoText.text = string.Empty;
                    OpenEggBtn.gameObject.SetActive(true);
                    if (GlobalData.isTVMode)
                    {
                        if (TVCtrl_UI.instance.scenesArr[10].btnArr.Count > 7)
                        {
                            TVCtrl_UI.instance.scenesArr[10].btnArr[7].leftBtn = OpenEggBtn;
                        }
                        TVCtrl_UI.instance.scenesArr[10].btnArr[0].downBtn = OpenEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[1].downBtn = OpenEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[2].downBtn = OpenEggBtn;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Input and scene exit are locked for 1.5 s. The buy burst plays at the button, the egg is
    /// added after 1 s with a hit burst on it, and the hit burst is removed 2.5 s after the lock
    /// lifts.
    /// </summary>
    IEnumerator showBuyEggEffect(int curBuyEggIndex)
    {
        UISceneManager.refuseExitScene = true;
        UISceneManager.refuseInput = true;

        tempbuyEggParticle = buyEggParticlePre.Spawn();
        tempbuyEggParticle.transform.SetParent(BuyEggBtns[curBuyEggIndex].transform.parent);
        tempbuyEggParticle.transform.localPosition = new Vector3(0, 0.1f, -0.1f);
        tempbuyEggParticle.transform.localScale = new Vector3(-0.1f, 0.03f, -0.1f);

        yield return new WaitForSeconds(1f);
        // The button index doubles as the EggQuality value, so the button order must follow that
        // enum.
        EggManager.instance.AddEgg((EggQuality)curBuyEggIndex);
        FreshPanelInfo();
        tempEggHitParticle = eggHitParticlePre.Spawn();
        // The hit burst is parented to the egg item at index EggToltalNum - 1.
        tempEggHitParticle.transform.parent = EggManager.instance.GetEggItem(EggManager.instance.EggToltalNum - 1).transform;
        tempEggHitParticle.transform.localPosition = Vector3.back * 1f;
        tempEggHitParticle.transform.localScale = Vector3.one;
        float scale = UISceneManager.screenOffsetScale;
        if (scale > 0)
        {
        }
        else if (scale < 0)
        {
            scale = -scale;
            // Example: an offset of -1 scales the child burst to 0.85 of its start size.
            tempEggHitParticle.transform.FindChild("EggEquip").GetComponent<ParticleSystem>().startSize *= (1 - 0.15f * scale);
        }
        yield return new WaitForSeconds(0.5f);
        UISceneManager.refuseExitScene = false;
        UISceneManager.refuseInput = false;
        if (tempbuyEggParticle != null)
            Destroy(tempbuyEggParticle.gameObject);
        yield return new WaitForSeconds(2.5f);
        if (tempEggHitParticle != null)
            Destroy(tempEggHitParticle.gameObject);
    }

    /// <summary>
    /// 买蛋
    /// </summary>
    public void BuyEggBtnClick(tk2dUIItem btn)
    {
        // Each button's index picks its price and currency from nestData, and travels as the
        // string param so the callback can recover it.
        for (int i = 0; i < BuyEggBtns.Length; i++)
        {
            if (btn == BuyEggBtns[i])
            {
                SvrEventReceiver.ReqPayEvent(Singleton<LoadingResources>.Instance.nestData[i].currency, Singleton<LoadingResources>.Instance.nestData[i].price, BuyEggBtnClickCallBack, i.ToString());
            }
        }
    }

    void BuyEggBtnClickCallBack(int flag, string param)
    {
        // Flag 1 plays the effect and records the purchase, 0 shows an error hint, and any other
        // flag does nothing.
        if (flag == 1)
        {
			int i = int.Parse(param);
            StartCoroutine(showBuyEggEffect(i));
            LORVOTEC.Instance.Collector.OnPurchase("egg" + i, 1, Singleton<LoadingResources>.Instance.nestData[i].price);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("购买坐骑蛋数据有误！");
        }
    }

    /// <summary>
    /// 开始孵化
    /// </summary>
    void StartHatchEggBtnClick()
    {
        // State 2 is set on the item before StartHatch, then stored through MountSystemManager
        // under the egg's number.
        curEgg.SetStateNum(2);
        curEgg.GetComponent<EggHatchTimer>().StartHatch();

        MountSystemManager.instance.SetEggState(curEgg.eggNum, 2);
        FreshPanelInfo();
    }
    /// <summary>
    ///  立即孵化 钻石消费
    /// </summary>
    public void FinishHatchEggBtnClick()
    {
        // Charges the HatchPrice from the last FreshPanelInfo, with no param to pass back.
        SvrEventReceiver.ReqPayEvent(CurrencyType.Diamonds, HatchPrice, FinishHatchEggBtnClickCallBack, string.Empty);
    }

    void FinishHatchEggBtnClickCallBack(int flag, string param)
    {
        if (flag == 1)
        {
            // Stopping the timer as finished sets state 3 first; the egg is then opened at once,
            // without a second click.
            curEgg.GetComponent<EggHatchTimer>().StopCountHatchRestTime(true);
            OpenEggBtnClick();
            LORVOTEC.Instance.Collector.OnPurchase("立即孵化坐骑蛋", 1, HatchPrice);
        }
        else if (flag == 0)
        {
            UIHintManager.instance.CreateHint("完成孵化数据有误！");
        }
    }
    /// <summary>
    /// 打开蛋
    /// </summary>
    void OpenEggBtnClick()
    {
        UISoundMgr.instance.PlayPetHatchSound();
        // Quality is set on the prefab before it is spawned at z -1.
        eggBreakAniPre.SetEggQuality(curEgg.eggQuality);
        eggBreakAniPre.Spawn((new Vector3(0, 0, -1f)));
        PetManager.instance.CreateNewPet(curEgg.eggQuality);
        // The egg is removed by its number after the pet is created from its quality.
        EggManager.instance.DeleteEgg(curEgg.eggNum);
    }
}
