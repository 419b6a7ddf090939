using UnityEngine;
using System.Collections.Generic;

//每日签到活动

/// <summary>
/// Sign-in promotion (type 0, "SignIn"). One cube per day of the cycle: prmData "gift" holds each
/// day's awards as {"awardType":num}, and userData "signIn" each day's state as a comma list (the
/// states of PrmTask: 0 not yet, 1 running, 2 ready to sign, 3 signed). Signing a ready day is a
/// promotion claim "4:prmID:day" on the server event channel; the new states come back with the
/// server's data refresh.
/// </summary>
public class PrmSignIn : Promotion {
	const int lineDays = 7;//每行七天

	public Transform cubeContent;
	public PrmSignInBtn signInBtnPre;

	private Vector3 cubeInitPos = new Vector3(-2.1f, 0.9f, 0);
	private Vector2 cubeOffset = new Vector2(0.7f, -0.75f);

	private int[] signStates;
	private List<PrmSignInBtn> cubeList = new List<PrmSignInBtn>();
	private List<List<Award>> giftList = new List<List<Award>>();

	public static PrmSignIn instance;

	void Awake(){
		instance = this;
		signInBtnPre.CreatePool();
	}

	protected override void InitData(){
		List<object> tempList = prmDataDic["gift"] as List<object>;
		for(int i = 0; i < tempList.Count; i++){
			Dictionary<string, object> tempDic = Util_zh.JsonToDic(MiniJSON.Json.Serialize(tempList[i]));
			List<Award> cur = new List<Award>();
			foreach(string key in tempDic.Keys){
				Award temp = new Award();
				temp.awardType = (AwardType)(int)(float.Parse(key));
				temp.awardNum = System.Convert.ToInt32(tempDic[key]);
				cur.Add(temp);
			}
			giftList.Add(cur);
		}
		signStates = new int[giftList.Count];
		ReadStates();
		InitPanel();
	}

	/// <summary>
	/// Days the string does not name stay 0.
	/// </summary>
	private void ReadStates(){
		string[] stateStrArr = (userDataDic["signIn"] as string).Split(',');
		for(int i = 0; i < signStates.Length; i++){
			signStates[i] = i < stateStrArr.Length ? int.Parse(stateStrArr[i]) : 0;
		}
	}

	private void InitPanel(){
		PrmSignInBtn newCube = null;
		for(int i = 0; i < giftList.Count; i++){
			newCube = signInBtnPre.Spawn<PrmSignInBtn>();
			newCube.transform.SetParent(cubeContent);
			// Seven cubes a row, e.g. day 9 sits in row 1, column 2.
			newCube.transform.localPosition = cubeInitPos + new Vector3(cubeOffset.x * (i % lineDays), cubeOffset.y * (i / lineDays), 0);
			newCube.SetIndex(i);
			// A day of one coin, diamond or stamina award shows it with its amount; any other day
			// shows the gift box.
			if(giftList[i].Count == 1){
				newCube.SetAward((int)giftList[i][0].awardType, giftList[i][0].awardNum);
			}else{
				newCube.SetAward(0);
			}
			cubeList.Add(newCube);
		}
		FreshCubes();

		if(GlobalData.isTVMode){
			CreateBtnLinkForTV();
		}
	}

	private void FreshCubes(){
		int readyNum = 0;
		for(int i = 0; i < cubeList.Count; i++){
			cubeList[i].SetState(signStates[i]);
			if(signStates[i] == 2){
				readyNum ++;
			}
		}
		CompleteNum = readyNum;
	}

	private void CreateBtnLinkForTV(){
		List<BtnLink> links = TVCtrl_UI.instance.scenesArr[17].btnArrs[PrmIndex];
		for(int i = 0; i < cubeList.Count; i++){
			BtnLink cur = new BtnLink();
			cur.keyBtn = cubeList[i].btn;
			links.Add(cur);
		}
		for(int i = 0; i < cubeList.Count; i++){
			// The first column goes left to the tab, the first row up to the scene's top button.
			if(i % lineDays > 0){
				links[i].leftBtn = cubeList[i - 1].btn;
			}else{
				links[i].leftBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex + 1].keyBtn;
			}
			if(i % lineDays < lineDays - 1 && i + 1 < cubeList.Count){
				links[i].rightBtn = cubeList[i + 1].btn;
			}
			if(i >= lineDays){
				links[i].upBtn = cubeList[i - lineDays].btn;
			}else{
				links[i].upBtn = TVCtrl_UI.instance.scenesArr[17].btnArr[0].keyBtn;
			}
			if(i + lineDays < cubeList.Count){
				links[i].downBtn = cubeList[i + lineDays].btn;
			}
		}
	}

	public void SignInCubeBtnClick(int index){
		if(signStates[index] == 2){
			// The day index travels as param so the callback knows which gift to show.
			SvrEventReceiver.ReqEvent("4:" + prmID + ":" + index, SignInCallBack, index.ToString());
		}else if(signStates[index] == 3){
			UIHintManager.instance.CreateHint("已经签到过了！");
		}else{
			UIHintManager.instance.CreateHint("还未到签到时间哦！");
		}
	}

	void SignInCallBack(int flag, string param){
		if(flag == 1){
			// The cube's state changes when FreshData runs with the server's new user data.
			PromotionManager.instance.OpenGetAwardPanel(giftList[int.Parse(param)], true);
		}else if(flag == 0){
			UIHintManager.instance.CreateHint("签到数据错误！！！");
		}
	}

	protected override void FreshData(){
		ReadStates();
		FreshCubes();
	}

	public override void ShowPanel(bool isShow){
		if(isShow){
			transform.localPosition = Vector3.zero;
		}else{
			transform.localPosition = Vector3.forward;
		}

		if(GlobalData.isTVMode && cubeList.Count > 0){
			if(isShow){
				TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex + 1].rightBtn = cubeList[0].btn;
			}else{
				TVCtrl_UI.instance.scenesArr[17].btnArr[PrmIndex + 1].rightBtn = null;
			}
		}
	}
}
