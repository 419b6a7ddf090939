/*
 * Runs a seven-day new-player sign-in promotion in which each day is a bar. Each bar's value from
 * userDataDic loginArr is compared with a target of 1, so 1 means claimable and a negative value
 * means claimed. Gifts come from the prmDataDic gift list, one per day in order. A claim click
 * goes to ReceiveBtnClick, which asks the server and shows that day's gift on success. FreshData
 * re-reads loginArr and re-renders every bar, and CompleteNum counts the days equal to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//新手签到活动

public class PrmFreshmanLogin : PrmTask {
	const int cycleDays = 7;//周期就为七天

	public Transform barContent;
	public PrmFreshmanLoginTaskBar loginBarPre;
	
	private Vector3 barInitPos = new Vector3(0,1.7f,0);
	private Vector2 barOffset = new Vector2(0, -0.8675f);

	private int[] loginsArr = new int[cycleDays];

	private PrmFreshmanLoginTaskBar[] loginBarArr = new PrmFreshmanLoginTaskBar[cycleDays];

	private System.DateTime today;
	private System.DateTime loginDay;

	private List<List<Award>> giftList = new List<List<Award>>();
	
	public UIScrollableArea_zh scroll;

	public static PrmFreshmanLogin instance;

	public PrmFreshmanLoginTaskBar[] GetLoginBarArr(){
		return loginBarArr;
	}

	void Awake(){
		instance = this;
	}

	protected override void InitData(){
		// loginArr needs at least seven comma-separated integers, and gift needs at least seven
		// entries.
		string[] loginStrArr = (userDataDic["loginArr"] as string).Split(',');
		for(int i = 0; i < cycleDays; i++){
			loginsArr[i] = int.Parse(loginStrArr[i]);
		}

		List<object> tempList = prmDataDic["gift"] as List<object>;
		string tempStr = null;
		for(int i = 0; i < tempList.Count; i++){
			tempStr = MiniJSON.Json.Serialize(tempList[i]);
			List<Award> cur = new List<Award>();
			Dictionary<string, object> tempDic = Util_zh.JsonToDic(tempStr);
			foreach(string key in tempDic.Keys){
				Award temp = new Award();
				temp.awardType = (AwardType)(int)(float.Parse(key));
				temp.awardNum = System.Convert.ToInt32(tempDic[key]);
				cur.Add(temp);
			}
			giftList.Add(cur);
		}

		HandleData();
	}

	private void HandleData(){
		InitPanel();
	}

	private void InitPanel(){
		PrmFreshmanLoginTaskBar newBar = null;
		CompleteNum = 0;

		for(int i = 0; i < cycleDays; i++){
			newBar = loginBarPre.Spawn<PrmFreshmanLoginTaskBar>();
			newBar.transform.SetParent(barContent);
			// Day 7 (i = 6) sits at y = 1.7 + 6 × -0.8675 = -3.505.
			newBar.transform.localPosition = barInitPos + i * Vector3.up * barOffset.y;

			newBar.SetIndex(i);
			newBar.SetProgress(loginsArr[i],1);
			newBar.attribute.awardList = giftList[i];
			loginBarArr[i] = newBar;
			if(loginsArr[i] == 1){
				CompleteNum ++;
			}
		}
		// Fixed for seven bars: 0.9 + 2 × 0.8675 = 2.635.
		scroll.ContentLength = 0.9f - barOffset.y*(2);

		// The links must exist before HandleBtnLinkForTV fills them, and the bars must already be
		// spawned so their buttons can be linked.
		if(GlobalData.isTVMode){
			CreateBtnLinkForTV();
			HandleBtnLinkForTV();
		}
	}

	private void CreateBtnLinkForTV(){
		for(int i = 0; i < cycleDays; i++){
			BtnLink cur = new BtnLink();
			TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex].Add(cur);
		}
	}

	private void HandleBtnLinkForTV(){
		for(int i = 0; i < cycleDays; i++){
			TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i].keyBtn = loginBarArr[i].getAwardBtn;
			// Pressing left from any bar returns to the menu button at PrmIndex + 1, whose right
			// link ShowPanel points at the first bar.
			TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i].leftBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex + 1].keyBtn;
		}

		for(int i = 0; i < cycleDays; i++){
			// Up goes to the previous bar, or to btnArr[0] for the first bar. Down goes to the
			// next bar, and the last bar gets no down link.
			if(Util_zh.CheckValue(i - 1,0,cycleDays)){
				TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i].upBtn = TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i-1].keyBtn;
			}else{
				TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i].upBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[0].keyBtn;
			}

			if(Util_zh.CheckValue(i + 1,0,cycleDays)){
				TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i].downBtn = TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex][i+1].keyBtn;
			}
		}
	}

	public void ReceiveBtnClick(int index){
		// The day index is passed as the callback parameter so the callback can pick that day's
		// gift.
		SvrEventReceiver.ReqEvent("4:"+prmID+":"+index,ReceiveBtnClickCallBack,index.ToString());
	}

	void ReceiveBtnClickCallBack(int flag,string param){
		if(flag == 1){
			PromotionManager.instance.OpenGetAwardPanel(giftList[int.Parse(param)],true);
		}else if(flag == 0){
			UIHintManager.instance.CreateHint("领取数据错误！！！");
		}
	}

	protected override void FreshData(){
		string[] loginStrArr = (userDataDic["loginArr"] as string).Split(',');
		for(int i = 0; i < cycleDays; i++){
			loginsArr[i] = int.Parse(loginStrArr[i]);
		}
		
		CompleteNum = 0;
		for(int i = 0; i < cycleDays; i++){
			loginBarArr[i].SetIndex(i);
			loginBarArr[i].SetProgress(loginsArr[i],1);
			if(loginsArr[i] == 1){
				CompleteNum ++;
			}
		}
		scroll.ContentLength = 0.9f - barOffset.y*(2);
	}
	
	public override void ShowPanel(bool isShow){
		if(isShow){
			transform.localPosition = Vector3.zero;
			scroll.ContentLength = 0.9f - barOffset.y*(2);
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

	public void moveToValue(int index){
		// Starting the coroutine by name lets StopCoroutine by name cancel a scroll that is
		// already running, so only one animates at a time.
		StopCoroutine("movetovalue");
		StartCoroutine("movetovalue",index);
	}
	IEnumerator movetovalue(int index){
		float cur = scroll.Value;
		float tar = 1;
		// Maps day indexes 0 to 6 onto scroll values 0 to 1; for example, index 3 gives 0.5.
		tar = 1.0f/(6) * index;

		float offset = tar - cur;

		int length = 9;
		for(int i = 0; i < length; i++){
			// Steps i from 0 to 8 over nine frames, so the last step lands exactly on the target.
			scroll.Value = cur + offset * i/(length-1);
			yield return 1;
		}
	}

}
