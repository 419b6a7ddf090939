/*
 * Drives the top UI bar. Awake adapts the layout to the screen offset, caches the rest position
 * and the level material, and Start fills the level, coin and diamond displays and slides the bar
 * in. While enabled, it animates coin and diamond labels or redraws the level ring on
 * AccountInformation updates. It also forwards head, back and shop-tab clicks to the user-info
 * panel, the scene manager and the shop scene. A static instance lets UserInfoManager reach its
 * head button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UpBarManager : MonoBehaviour
{
    public tk2dUIItem HeadBtn;
    public tk2dUIItem BackBtn;
    public Transform currencyBar;
    public EasyFontTextMesh PlayerNameText;
    public EasyFontTextMesh PlayerLevelText;
    public tk2dClippedSprite progressClip;
    public Transform lightDot;
    public EasyFontTextMesh SceneNameText;
    public EasyFontTextMesh CoinValueText;
    public EasyFontTextMesh DiamondValueText;
    public tk2dUIItem[] ShopBtns;
    public tk2dUIItem BuyCoinBtn;
    public tk2dUIItem BuyDiamondBtn;

    private Vector3 InitPos; 
    public static UpBarManager instance;
	public int PlayerMaxLevel = 100;//玩家角色的最大等级

	public SpriteRenderer PlayerLevelSprite;//角色等级外围的进度条
    private Material PlayerLevelProgeress;
	
    void Awake()
    {
        instance = this;

        ScreenAdaptation();

        PlayerNameText.text = AccountInformation.Instance.playerName;

        // InitPos must be captured here, before Start calls ShowUpperMenuBar, which moves the
        // transform and tweens it back to this value.
        InitPos = transform.localPosition;

        PlayerLevelProgeress = PlayerLevelSprite.material;
    }

    void ScreenAdaptation()
    {
        float screenOffsetScale = UISceneManager.screenOffsetScale;
        // Only a negative offset changes the layout. Its sign is flipped and each shift scales
        // with its size; for example, -2 moves the head group by (-0.16, 0.06), shrinks the
        // currency bar by 0.1 per axis and shifts it by (0.5, 0.06).
        if (screenOffsetScale > 0)
        {
        }
        else if (screenOffsetScale < 0)
        {
            screenOffsetScale = -screenOffsetScale; 
            HeadBtn.transform.parent.localPosition += new Vector3(-0.08f, 0.03f, 0) * screenOffsetScale;
            currencyBar.localScale -= new Vector3(0.05f, 0.05f, 0) * screenOffsetScale;
            currencyBar.localPosition += new Vector3(0.25f, 0.03f, 0) * screenOffsetScale;
        }
    }
    void OnEnable()
    {
        AccountInformation.Instance.ValueUpdateEvent += OnValueUpdateEventArgs;

        HeadBtn.OnClick += HeadBtnClick;
        BackBtn.OnClick += BackBtnClick;

        for (int i = 0; i < ShopBtns.Length; i++)
        {
            ShopBtns[i].OnClickUIItem += ShopBtnsClick;
        }
    }
    void OnDisable()
    {
        // Removes exactly the handlers added in OnEnable, so a disabled bar stops reacting to
        // account changes and clicks.
        AccountInformation.Instance.ValueUpdateEvent -= OnValueUpdateEventArgs;

        HeadBtn.OnClick -= HeadBtnClick;
        BackBtn.OnClick -= BackBtnClick;

        for (int i = 0; i < ShopBtns.Length; i++)
        {
            ShopBtns[i].OnClickUIItem -= ShopBtnsClick;
        }
    }
    void Start()
    {
        ShowPlayerLevel();

        FreshText();

        ShowUpperMenuBar();
    }

    private void HeadBtnClick()
    {
        UserInfoManager.instance.OpenUserInfoPanel();
    }
    void BackBtnClick()
    {
        UISceneManager.Instance.BackBtnClick();
    }
    public void ShopSwitch(int index)
    {
        // The index selects a shop tab by its position in ShopBtns; an index outside the array
        // throws.
        ShopBtnsClick(ShopBtns[index]);
    }
    void ShopBtnsClick(tk2dUIItem btn)
    {
        if (UISceneManager.Instance.curScene == EScene.shop)
            return;

        // Slot 5 of SysStateMgr.StateArr equal to 1 blocks the shop and shows a maintenance hint
        // instead.
        if (SysStateMgr.StateArr[5] == 1)
        {
            UIHintManager.instance.CreateHint("商城系统正在维护中！");
            return;
        }

        // The clicked button's position in ShopBtns becomes the tab index. The scene is switched
        // to the shop first, then the ShopSceneManager on Scenes[4] opens that tab.
        for (int i = 0; i < ShopBtns.Length; i++)
        {
            if (btn == ShopBtns[i])
            {
                UISceneManager.Instance.SwitchScene(EScene.shop);
                ((Component)UISceneManager.Instance.Scenes[4]).GetComponent<ShopSceneManager>().ShopMenuBtnClick(i);
                break;
            }
        }
    }
    public void ShowSceneName(string scenceName)
    {
        // The main-interface name hides the label instead of displaying it.
        if (scenceName == "主界面")
        {
            SceneNameText.renderer.enabled = false;
        }
        else
        {
            SceneNameText.text = scenceName;
            SceneNameText.renderer.enabled = true;
        }
    }

    public void ShowBackButton(bool isShowBackButton)
    {
        // The back button and the head-button group are never shown together.
        BackBtn.gameObject.SetActive(isShowBackButton);
        HeadBtn.transform.parent.gameObject.SetActive(!isShowBackButton);
    }
    public void ShowUpperMenuBar()
    {
        // Kills any running tween on the bar, places it one unit above InitPos and eases it down
        // over 0.6 s with an OutBack overshoot.
        Util_zh.DoTweenKill(gameObject, false);
        transform.localPosition = Vector3.up + InitPos;
        Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.6f, InitPos, gameObject, true, 0, null);
    }

    void ShowPlayerLevel()
    {
        HeadBtn.GetComponent<tk2dSprite>().SetSprite(AccountInformation.Instance.headImg);
		PlayerLevelText.text = AccountInformation.Instance.Level.ToString();
        PlayerLevelProgeress.SetFloat("_StarMax", AccountInformation.Instance.NextLevelExp);
        var percent = AccountInformation.Instance.Exp / AccountInformation.Instance.NextLevelExp;
        PlayerLevelProgeress.SetFloat("_StarNum", AccountInformation.Instance.Exp);
        // The light dot's rotation tracks the progress fraction; for example, 0.25 turns it 90
        // degrees about the back axis. Below 2% or above 98% the dot is hidden.
        lightDot.transform.localEulerAngles = Vector3.back * percent * 360;
        if (percent >= 0.02f && percent <= 0.98f)
        {
            lightDot.gameObject.SetActive(true);
        }
        else
        {
            lightDot.gameObject.SetActive(false);
        }

        // Each redraw also reports the current level to the growth-task save data.
        LoadingSaveData.GetInstance().growthTaskSaveData.SetGrowthTaskData(GrowThTaskType.accountLevel, AccountInformation.Instance.Level);
    }

    void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs valueUpdateEventArgs)
    {
        // The event key picks the reaction: coin and diamond changes start a count animation on
        // their label, and an AccountLevel change redraws the level display. Other keys are
        // ignored, and the casts need oldValue and newValue to hold ints.
        if (valueUpdateEventArgs.key == "CoinValue")
        {
            if (valueUpdateEventArgs.oldValue != valueUpdateEventArgs.newValue)
            {
                StartCoroutine(CoinValueChange((int)valueUpdateEventArgs.oldValue,
                    (int)valueUpdateEventArgs.newValue, CoinValueText));
            }
        }
        else if (valueUpdateEventArgs.key == "DiamondValue")
        {
            if (valueUpdateEventArgs.oldValue != valueUpdateEventArgs.newValue)
            {
                StartCoroutine(CoinValueChange((int)valueUpdateEventArgs.oldValue,
                    (int)valueUpdateEventArgs.newValue, DiamondValueText));
            }
        }
        else if (valueUpdateEventArgs.key == "AccountLevel")
        {
            if (valueUpdateEventArgs.oldValue != valueUpdateEventArgs.newValue)
            {
                ShowPlayerLevel();
            }
        }
    }

    void FreshText()
    {
        CoinValueText.text = AccountInformation.Instance.Coin.ToString("f0");
        DiamondValueText.text = AccountInformation.Instance.Diamond.ToString("f0");
    }

    IEnumerator CoinValueChange(int oldValue, int newValue, EasyFontTextMesh ValueText)
    {
        int temp = 0;
        for (int i = 0; i <= 20; i++)
        {
            // Steps i = 0 to 20, 0.02 s apart, interpolate from old to new. For example, 100 to
            // 300 shows 200 at i = 10 and exactly 300 at the last step.
            temp = (int)(oldValue + (newValue - oldValue) * i / 20f);
            ValueText.text = temp.ToString();
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void ShowOrHideCurrencyBar(bool isShow)
    {
        currencyBar.gameObject.SetActive(isShow);
    }
}
