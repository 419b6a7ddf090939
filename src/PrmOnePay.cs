/*
 * Runs a one-time purchase promotion. InitData reads the award list and an initial shop-enabled
 * flag, and ChangeState keeps that flag updated from system state events while the panel is
 * enabled. BuyOne refuses with a hint while the flag is false and otherwise starts a payment call.
 * FreshData hides the button, shows the awards and completes the promotion once the user data
 * records a charge.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PrmOnePay : Promotion 
{

	public tk2dUIItem BtnBuy;
	public GameObject tip;
	/// <summary>
	/// BuyOne only starts a payment while this is true.
	/// </summary>
	private bool IsShopFlag = false;

	List<Award> awardList = new List<Award>();

	protected override void InitData ()
	{
		if(GlobalData.isTVMode || GlobalData.isBaidu){
			tip.SetActive(false);
		}
		Dictionary<string,object> dic = prmDataDic ["awardList"] as Dictionary<string, object>;
		foreach (KeyValuePair<string,object> item in dic) {
			Award award= new Award();
			award.awardType = (AwardType)(int.Parse(item.Key));
			award.awardNum = Convert.ToInt32(item.Value);
			awardList.Add(award);
		}
		// A value of 0 allows buying and any other value blocks it, until ChangeState updates the
		// flag.
		if (SysStateMgr.StateArr [5] == 0) {
			IsShopFlag = true;
		} else {
			IsShopFlag = false;
		}
		HandleData();
	}
	
	private void HandleData ()
	{
		InitPanel ();
	}

	void OnEnable ()
	{
		BtnBuy.OnDown += BuyOne;
		SysStateMgr.UpdateSysState += ChangeState;
	}

	void OnDisable ()
	{
		BtnBuy.OnDown -= BuyOne;
		SysStateMgr.UpdateSysState -= ChangeState;
	}

	/// <summary>
	/// Only shop events change the flag: state 0 enables buying, state 1 disables it, and every
	/// other system or state is ignored.
	/// </summary>
	public void ChangeState (SYSONOFF sys ,int state)
	{
		if (state == 0) {
			if(sys == SYSONOFF.shop) {
				IsShopFlag = true;
			}
		}else if(state == 1) {
			if(sys == SYSONOFF.shop) {
				IsShopFlag = false;
			}
		}
	}

	private void BuyOne()
	{
		Debug.Log ("BuyOne");
		if (!IsShopFlag) {
			UIHintManager.instance.CreateHint ("该功能尚未开启!");
			return;
		}
		if (GlobalData.isTVMode) {
			LORVOTEC.Instance.CallPay ("1", KBEMgr.Instance.GetDBID() + "a1a-1", "一元礼包");	
		} else {
			LORVOTEC.Instance.CallPay ("100", KBEMgr.Instance.GetDBID() + "a100a-1", "一元礼包");
		}
	}

	void InitPanel ()
	{
		if (GlobalData.isTVMode) {
			CreateBtnLinkForTV ();
		}
	}

	/// <summary>
	/// Adds a single link at index 0, which HandleShowBtnLinkForTV reads, with left pointing to the
	/// tab entry and up to entry 0.
	/// </summary>
	void CreateBtnLinkForTV ()
	{
		BtnLink newBtnLink = new BtnLink ();
		TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex].Add (newBtnLink);
		newBtnLink.keyBtn = BtnBuy;
		
		newBtnLink.leftBtn = TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex + 1].keyBtn;
		newBtnLink.upBtn = TVCtrl_UI.instance.scenesArr [17].btnArr [0].keyBtn;
	}

	protected override void FreshData()
	{
		// Any value other than 1 leaves the panel unchanged.
		if(Convert.ToInt32(userDataDic["chargeFlag"]) == 1)
		{
			BtnBuy.gameObject.SetActive(false);
			GetAwardManager.instance.ShowAward(awardList,false);
			CompletePrm();
		}
	}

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
		// Makes the buy button reachable from the tab while shown, and clears the target when
		// hidden.
		if (isShow) {
			TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex+1].rightBtn = TVCtrl_UI.instance.scenesArr [17].btnArrs [PrmIndex] [0].keyBtn;
		} else {
			TVCtrl_UI.instance.scenesArr [17].btnArr [PrmIndex+1].rightBtn = null;
		}
	}

}
