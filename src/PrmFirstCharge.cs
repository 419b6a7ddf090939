/*
 * Drives the first-charge promotion button: a charge total of 6 or more unlocks a claimable
 * reward, and the button's sprite and click action follow a three-state machine. The total comes
 * from KBEMgr at init and on FreshData, and from the ShopDataSystem.SvrChargeSumData event while
 * the component is enabled. Every one of these paths goes through the ChargeSum setter, which
 * calls SetPrmState. A click opens the shop, claims through a server request, or does nothing; a
 * successful claim shows the awards and completes the promotion.
 */
using UnityEngine;
using System.Collections.Generic;

//首冲礼包活动
public class PrmFirstCharge : Promotion {
	public tk2dUIItem PrmBtn;

	public tk2dSprite PrmBtnSprite;

	private FirstChargeState CurrentState;

	private int chargeSum = 0;
	/// <summary>
	/// Setting the total also picks the state. For example, 8 with getFlag 1 gives Gain, 8 with
	/// getFlag 0 gives NoGet, and 5 gives NoPurchase. userDataDic must hold getFlag once the total
	/// reaches 6.
	/// </summary>
	public int ChargeSum {
		get{ return chargeSum;}
		set{ 
			chargeSum = value;
			if (chargeSum >= 6){
				if(System.Convert.ToInt32(userDataDic["getFlag"])==1){
					SetPrmState(FirstChargeState.Gain);
				}else{
					SetPrmState(FirstChargeState.NoGet);
				}
			}else{
				SetPrmState(FirstChargeState.NoPurchase);
			}
		}
	}

	private List<Award> awardList = new List<Award>();

	public GameObject tip;

	protected override void InitData(){
		if(GlobalData.isTVMode || GlobalData.isBaidu){
			tip.SetActive(false);
		}

		// Each entry maps an award type number, held as the key string, to that award's count.
		Dictionary<string,object> tempDic = prmDataDic["awardList"] as Dictionary<string,object>;
		foreach(KeyValuePair<string,object> pair in tempDic){
			Award temp = new Award();
			temp.awardType = (AwardType)int.Parse(pair.Key);
			temp.awardNum = System.Convert.ToInt32(pair.Value);
			awardList.Add(temp);
		}
		// Assigning through the property rather than the field sets the initial state and sprite.
		ChargeSum = KBEMgr.Instance.GetChargeSum();

		Debug.Log("PrmFirstCharge ChargeSum : "+ChargeSum);
		HandleData();
	}

	private void HandleData(){
		InitPanel();
	}

	void OnEnable(){
		// These subscriptions are paired with OnDisable, so enabling the object again does not add
		// duplicate handlers.
		PrmBtn.OnClick += PrmBtnClick;
		ShopDataSystem.SvrChargeSumData += FreshChargeSumData;
	}

	void OnDisable(){
		PrmBtn.OnClick -= PrmBtnClick;
		ShopDataSystem.SvrChargeSumData -= FreshChargeSumData;
	}

	private void InitPanel(){
		if(GlobalData.isTVMode){
			CreateBtnLinkForTV();
		}
	}

	private void CreateBtnLinkForTV(){
		BtnLink cur = new BtnLink();
		// Adds a single link for this promotion; HandleShowBtnLinkForTV later reads it as
		// btnArrs[PrmIndex][0], so this must run first.
		TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex].Add(cur);

		cur.keyBtn = PrmBtn;
		cur.leftBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex+1].keyBtn;
		cur.upBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[0].keyBtn;
	}

	private void FreshChargeSumData(int value){
		Debug.Log("FreshChargeSumData : "+value);
		ChargeSum = value;
		// SetPrmState has already set CompleteNum to 1 or 0 just above, so this keeps that value
		// in line with the current state.
		if(ChargeSum >= 6 ){
			CompleteNum = CurrentState == FirstChargeState.NoGet ? 1 : 0;
		}
	}

	private void SetPrmState(FirstChargeState state){
		CurrentState = state;
		switch(CurrentState){
		case FirstChargeState.NoPurchase:{
				PrmBtnSprite.SetSprite("fc_btn_buy");
				break;}
			case FirstChargeState.NoGet:
				CompleteNum = 1;
				PrmBtnSprite.SetSprite("fc_btn_get");
				break;
			case FirstChargeState.Gain:
				CompleteNum = 0;
				PrmBtnSprite.SetSprite("fc_btn_getted");
				break;	
		}
	}

	protected override void FreshData(){
		Debug.Log(MiniJSON.Json.Serialize(userDataDic));
		ChargeSum = KBEMgr.Instance.GetChargeSum();
	}


	private void PrmBtnClick(){
		// The Gain state has no action, so clicks after the reward is taken do nothing.
		switch(CurrentState){
		case FirstChargeState.NoPurchase:
			gotoShop();
			break;
		case FirstChargeState.NoGet:
			SvrEventReceiver.ReqEvent("4:"+prmID,ReceiveBtnClickCallBack,"123");
			break;
		case FirstChargeState.Gain:
			
			break;	
		}
	}

	void ReceiveBtnClickCallBack(int flag,string param){
		if(flag == 1){
			PromotionManager.instance.OpenGetAwardPanel(awardList,true);
			CompletePrm();
		}else if(flag == 0){
			UIHintManager.instance.CreateHint("领取数据错误！！！");
		}
	}

	private void gotoShop(){
		if(UISceneManager.Instance.curScene == EScene.shop){
			return;
		}
		UISceneManager.Instance.SwitchScene(EScene.shop);
		UISceneManager.Instance.Scenes[4].GetComponent<ShopSceneManager>().ShopMenuBtnClick(0);
	}

	public enum FirstChargeState{
		None = 0,
		NoPurchase,
		NoGet,
		Gain
	}

	/// <summary>
	/// Hides the panel by moving it to z = 1 instead of deactivating it, so OnDisable does not run
	/// and the charge-sum listener stays attached.
	/// </summary>
	public override void ShowPanel(bool isShow){
		if(isShow){
			transform.localPosition = Vector3.zero;
		}else{
			transform.localPosition = Vector3.forward;
		}

		if(GlobalData.isTVMode){
			HandleShowBtnLinkForTV(isShow);
		}
	}

	private void HandleShowBtnLinkForTV(bool isShow){
		if(isShow){
			TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex+1].rightBtn = TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][0].keyBtn;
		}else{
			TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex+1].rightBtn = null;
		}
	}
}
