/*
 * Runs a month-card promotion panel that shows either a purchase view or a daily-claim view,
 * depending on the user data. InitData reads the cycle length and award list from prmDataDic, then
 * calls FreshUserData. FreshUserData reads the purchase timestamp and the comma-separated claim
 * flags and assigns CurrentPrmState. The state setter swaps the two content roots, fills in the
 * expiry date, sets the claim button and adjusts CompleteNum. Buying starts a payment call.
 * Claiming sends a server request with currentDayIndex, and its callback opens the award panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;

public class PrmMonthCard : Promotion
{

	/// <summary>
	/// Zero means the card has not been bought.
	/// </summary>
	private int firstTimeStamp;
	/// <summary>
	/// Per-day claim flags, one per cycle day; the first entry equal to 1 becomes currentDayIndex.
	/// </summary>
	private int[] getStatus;
	private string GSStr;
	private int resetDays;
	public enum MonthCardState
	{
		None,
		NoPurchase,
		NoGet,
		Gain
	}
	/// <summary>
	/// Replaced by availDays in InitData before getStatus is sized from it.
	/// </summary>
	private int cycleDays = 30;

	List<Award> awardList = new List<Award> ();
	/// <summary>
	/// Stays -1 until FreshUserData finds a claimable day; it is sent with the claim request.
	/// </summary>
	private int currentDayIndex = -1;

	/// <summary>
	/// Index 0 is the purchase view and index 1 is the claim view.
	/// </summary>
	public Transform[] MonthCardContent;
	public tk2dUIItem BuyBtn;
	public tk2dUIItem GetBtn;
	/// <summary>
	/// Receives the expiry year, month and day, in that order.
	/// </summary>
	public TextMesh[] TimeOutTexts;
	private MonthCardState state;
	/// <summary>
	/// Each assignment to NoGet adds one to CompleteNum, and Gain removes one only when the
	/// previous state was NoGet.
	/// </summary>
	public MonthCardState CurrentPrmState {
		get{ return state;}
		set{ 
			MonthCardState prevState = state;
			state = value;
			switch (state) {
			case MonthCardState.NoPurchase:
				MonthCardContent[0].gameObject.SetActive(true);
				MonthCardContent[1].gameObject.SetActive(false);
				break;
			case MonthCardState.NoGet:
				MonthCardContent[0].gameObject.SetActive(false);
				MonthCardContent[1].gameObject.SetActive(true);
				SetMonthCardTimeOut();
				GetBtn.GetComponent<tk2dSprite>().SetSprite("mc_btn_get_0");
				GetBtn.enabled = true;
				CompleteNum ++;
				break;
			case MonthCardState.Gain:
				MonthCardContent[0].gameObject.SetActive(false);
				MonthCardContent[1].gameObject.SetActive(true);
				SetMonthCardTimeOut();
				GetBtn.GetComponent<tk2dSprite>().SetSprite("mc_btn_get_1");
				GetBtn.enabled = false;
				if (prevState == MonthCardState.NoGet) {
					CompleteNum --;
				}
				break;
			default: 
				break;
			}
		}
	}

  void OnEnable() {
		BuyBtn.OnDown += BuyMonthCard;
		GetBtn.OnDown += GetMonthCardAward;
  }

  void OnDisable() {
		BuyBtn.OnDown -= BuyMonthCard;
		GetBtn.OnDown -= GetMonthCardAward;
  }

	public GameObject tip;
	protected override void InitData() {
		if(GlobalData.isTVMode || GlobalData.isBaidu){
			tip.SetActive(false);
		}
		// getStatus must be sized here, before FreshUserData indexes into it.
		cycleDays = Convert.ToInt32 (prmDataDic ["availDays"]);
		getStatus = new int[cycleDays];
		Dictionary<string,object> dic = prmDataDic ["awardList"] as Dictionary<string, object>;
		// Keys are award type numbers stored as strings, and values are counts; for example,
		// {"3":100} yields type 3 with count 100.
		foreach (KeyValuePair<string,object> item in dic) {
			Award award= new Award();
			award.awardType = (AwardType)(int.Parse(item.Key));
			award.awardNum = Convert.ToInt32(item.Value);
			awardList.Add(award);
		}
		FreshUserData();
		HandleData ();
	}

	private void FreshUserData() {
		firstTimeStamp = Convert.ToInt32(userDataDic["firstDay"]);
		// Returns before reading the claim flags, which are not used when nothing has been bought.
		if(firstTimeStamp == 0) {
			SetCurrentMonthCardState(MonthCardState.NoPurchase);
			return;
		}
		GSStr = userDataDic["getStatus"] as string;
		// A missing or empty status string leaves the state unchanged.
		if(GSStr == null || GSStr.Length <= 0) {
			return;
		}
		string[] GSStrArray = GSStr.Split(new char[]{','});
		for(int i = 0; i < cycleDays; i++) {
			getStatus[i] = int.Parse(GSStrArray[i]);
		}
		// For example, "0,1,1,..." sets currentDayIndex to 1 and the state to NoGet.
		for(int i = 0; i < cycleDays; i++) {
			if(getStatus[i] == 1) {
				currentDayIndex = i;
				SetCurrentMonthCardState(MonthCardState.NoGet);
				return;
			}
		}
		// With no flag equal to 1, nothing is claimable, so the card is shown as already claimed.
		SetCurrentMonthCardState(MonthCardState.Gain);
	}

	private void SetCurrentMonthCardState(MonthCardState state)
	{
		CurrentPrmState = state;
	}

	private void SetMonthCardTimeOut()
	{
		DateTime dt = Util_zh.GetTimer(KBEMgr.Instance.GetMonthCard());
		TimeOutTexts[0].text = dt.Year.ToString();
		TimeOutTexts[1].text = dt.Month.ToString();
		TimeOutTexts[2].text = dt.Day.ToString();
	}

	private void BuyMonthCard()
	{
		Debug.Log ("BuyMonthCard");
		if (GlobalData.isTVMode) {
			LORVOTEC.Instance.CallPay ("20", KBEMgr.Instance.GetDBID() + "a20a1", "月卡");
		} else {
			LORVOTEC.Instance.CallPay ("2000", KBEMgr.Instance.GetDBID() + "a2000a1", "月卡");
		}
	}

	private void GetMonthCardAward()
	{
		Debug.Log ("GetMonthCardAward");
		// The day index is also passed as the callback parameter, so the callback receives the day
		// that was requested.
		SvrEventReceiver.ReqEvent ("4:"+prmID+":"+currentDayIndex+":0", GetAwardBtnClickCallBack, currentDayIndex.ToString());
	}

	/// <summary>
	/// Flag 1 is success: it removes the pending count and opens the award panel when the index is
	/// non-negative. Flag 0 shows an error hint, and any other flag is ignored.
	/// </summary>
	private void GetAwardBtnClickCallBack(int flag, string param) {
		if (flag == 1) {
			CompleteNum --;
			int _index = int.Parse(param);
			if( _index >= 0) {
				PromotionManager.instance.OpenGetAwardPanel (awardList, false);
			}	
		}
		else if(flag == 0) {
			UIHintManager.instance.CreateHint("数据有误！！！");
		}
	}

	private void HandleData ()
	{
		InitPanel ();
	}

	void InitPanel ()
	{
		if (GlobalData.isTVMode) {
			CreateBtnLinkForTV ();
		}
	}

	/// <summary>
	/// Registers the buy and get buttons as entries 0 and 1 in this promotion's link list. Each
	/// entry links left to its tab entry (PrmIndex + 1) and up to entry 0.
	/// </summary>
	void CreateBtnLinkForTV ()
	{
		for (int i = 0; i < 2; i ++) {
			BtnLink newBtnLink = new BtnLink ();
			TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex].Add (newBtnLink);
			TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [0].keyBtn = BuyBtn;
		}
		TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [0].keyBtn = BuyBtn;
		TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [1].keyBtn = GetBtn;

		for (int i = 0; i < 2; i ++) {
			TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [i].leftBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex + 1].keyBtn;
			TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [i].upBtn = TVCtrl_UI.instance.scenesArr [17].btnArr [0].keyBtn;
		}
	}

	protected override void FreshData ()
	{
		// Re-derives the state from the latest user data.
		FreshUserData();
	}

	/// <summary>
	/// Hides the panel by moving it one unit along z, so the object stays active and its button
	/// subscriptions remain.
	/// </summary>
	public override void ShowPanel (bool isShow)
	{
		if(isShow)
		{
			transform.localPosition = Vector3.zero;
		}
		else
		{
			transform.localPosition = Vector3.forward;
		}

		if (GlobalData.isTVMode) {
			HandleShowBtnLinkForTV (isShow);
		}
	}

	void HandleShowBtnLinkForTV (bool isShow)
	{
		// Points the tab's right targets at the buy and get buttons; they are cleared on hide so
		// navigation cannot reach the hidden buttons.
		if (isShow) {
			TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex+1].rightBtn = TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [0].keyBtn;
			TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex+1].rightBtn2 = TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [1].keyBtn;
		} else {
			TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex+1].rightBtn = null;
			TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex+1].rightBtn2 = null;
		}
	}
	
}
