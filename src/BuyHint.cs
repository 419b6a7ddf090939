/*
 * Shows a modal popup for a failed purchase (not enough coins, diamonds or energy) or for a
 * successful one, and sends the player to the shop afterwards. It listens to AccountInformation
 * value updates. A currency update flagged with deal opens the failure window and stores which
 * currency ran short in currencyType, which OnClick later uses to pick the shop tab. Both windows
 * share one mask and are animated in and out by PanelMoveCtrl, and isOpen tracks whether either
 * one is showing. Level changes also refresh the gold bonus and the growth task here.
 */
using UnityEngine;
using System.Collections;

public class BuyHint : MonoBehaviour {

	public GameObject windows_fail;
	public GameObject windows_success;
	
	private EasyFontTextMesh failText;
    private EasyFontTextMesh successText;
	private BuyBack GetSomeThings;
	public tk2dUIItem	btn_fail;
	public tk2dUIItem   btn_success;
	public tk2dSprite MaskBG;
    CurrencyType currencyType;
	
	public delegate void BuyBack(object obj);
	private int num = 0;
	private object obj = null;

    public bool isOpen = false;

    public static BuyHint instance;

    void Awake() {
        instance = this;

        // Both windows need a child named InfoText with an EasyFontTextMesh, or these lookups
        // throw at startup.
        failText = windows_fail.transform.FindChild("InfoText").GetComponent<EasyFontTextMesh>();
        successText = windows_success.transform.FindChild("InfoText").GetComponent<EasyFontTextMesh>();
    }
	
	void OnEnable ()
	{
		// These subscriptions are paired with the removals in OnDisable, so a disabled popup
		// neither reacts to account updates nor keeps handlers on the buttons.
		AccountInformation.Instance.ValueUpdateEvent += this.OnValueUpdateEventArgs;
        btn_fail.OnClickUIItem += OnClick;
        btn_success.OnClickUIItem += OnClick;
    }
	
	void OnDisable ()
	{
		AccountInformation.Instance.ValueUpdateEvent -= this.OnValueUpdateEventArgs;
        btn_fail.OnClickUIItem -= OnClick;
        btn_success.OnClickUIItem -= OnClick;
    }
	
	private void OnValueUpdateEventArgs (object obj, ValueUpdateEventArgs valueUpdateEventArgs)
	{
		if (valueUpdateEventArgs.key == "AccountLevel")
		{
			// Removes the bonus registered under this type before adding the new level's gold
			// bonus, so bonuses from earlier levels do not stack.
			TemporaryData.GetInstance().DecBouns(typeof(BuyHint));
			TemporaryData.GetInstance().AddBouns(AttributeBounsType.GoldBouns,typeof(BuyHint),Singleton<LoadingResources>.Instance.accountLevelData[AccountInformation.Instance.Level].glodBouns);
			LoadingSaveData.GetInstance().growthTaskSaveData.SetGrowthTaskData(GrowThTaskType.accountLevel, (int)valueUpdateEventArgs.newValue);
		}
		if(valueUpdateEventArgs.key == "CoinValue")
		{
			// deal must hold a boxed bool for these keys, because the cast throws otherwise.
			if ((bool)valueUpdateEventArgs.deal == true)
			{
                currencyType = CurrencyType.Coin;
                OpenFailPanel();
			}
		}
		else if(valueUpdateEventArgs.key == "DiamondValue")
		{
            if ((bool)valueUpdateEventArgs.deal == true)
			{
                currencyType = CurrencyType.Diamonds;
                OpenFailPanel();
			}
		}
        else if (valueUpdateEventArgs.key == "EnergyValue") {

            if ((bool)valueUpdateEventArgs.deal == true) {
                currencyType = CurrencyType.Physical;
                OpenFailPanel();
            }
        }
	}

    void OpenFailPanel() {
        if (currencyType == CurrencyType.Coin) {
            failText.text = " 金币不足！";
        }
        else if (currencyType == CurrencyType.Diamonds) {
            failText.text = " 钻石不足！";
        }

        if (currencyType == CurrencyType.Physical) {
            failText.text = " 体力不足！";
        }

        isOpen = true;
        if (GlobalData.isTVMode) {
            // SetCurBtn moves the TV focus one frame later, after the window has been activated.
            StartCoroutine(SetCurBtn(btn_fail));
        }
        windows_success.gameObject.SetActive(false);
        windows_fail.gameObject.SetActive(true);
        // Scale 0.2, a raised position, the root pulled to z = -2 in front of the rest of the UI
        // and a fully transparent mask make the start state that PanelMoveCtrl animates in over
        // 0.3 s.
        windows_fail.transform.localScale = Vector3.one*0.2f;
        windows_fail.transform.localPosition = Vector3.up * 0.15f;
        transform.localPosition = -Vector3.forward * 2;
        MaskBG.color = new Color(1, 1, 1, 0);
        
        this.MaskBG.gameObject.SetActive(true);
        PanelMoveCtrl.instance.OpenPanel(windows_fail.gameObject, 0.3f, MaskBG.gameObject);
    }

    void CloseFailPanel() {
        PanelMoveCtrl.instance.ClosePanel(windows_fail.gameObject, 0.3f, MaskBG.gameObject,transform);
    }

    public void OpenSuccessPanel(string str = null) {

        // With no argument the default success text is shown.
        if (str == null) {
            successText.text = "购买成功！";
        }
        else {
            successText.text = str;
        }
        isOpen = true;
        if (GlobalData.isTVMode) {
            StartCoroutine(SetCurBtn(btn_success));
        }
        windows_fail.gameObject.SetActive(false);
        windows_success.gameObject.SetActive(true);
        windows_success.transform.localScale = Vector3.one * 0.2f;
        windows_success.transform.localPosition = Vector3.up * 0.15f;
        transform.localPosition = -Vector3.forward * 2;
        MaskBG.color = new Color(1, 1, 1, 0);

        this.MaskBG.gameObject.SetActive(true);
        PanelMoveCtrl.instance.OpenPanel(windows_success.gameObject, 0.3f, MaskBG.gameObject);
    }

    void CloseSuccessPanel() {
        PanelMoveCtrl.instance.ClosePanel(windows_success.gameObject, 0.3f, MaskBG.gameObject, transform);
    }

    IEnumerator SetCurBtn(tk2dUIItem btn) {
        // Yielding any non-null value waits one frame.
        yield return 1;
        TVCtrl_UI.instance.SetCurBtn(btn);
    }
    
    public void OnClick(tk2dUIItem o) {
		if(o == btn_fail)
		{
            isOpen = false;

            CloseFailPanel();
            if (PVPOptionMgr.instance.isOpen) {
                PVPOptionMgr.instance.ClosePanel();
            }

            // The shop tab index depends on the currency that ran short: 1 for coins, 0 for
            // diamonds and 2 for energy.
            if (currencyType == CurrencyType.Coin)
            {
                UpBarManager.instance.ShopSwitch(1);
            }
            else if (currencyType == CurrencyType.Diamonds)
            {
                UpBarManager.instance.ShopSwitch(0);
            }
            else if (currencyType == CurrencyType.Physical) {
                UpBarManager.instance.ShopSwitch(2);
            }

		}
        else if (o == btn_success){
            isOpen = false;
            CloseSuccessPanel();

            if (GlobalData.isTVMode) {
                // In TV mode, focus returns to the button that was selected before the popup
                // opened.
                TVCtrl_UI.instance.BackToPreBtn(-1);
            }
        }
	}
}
