/*
 * Runs the PVP result screen. StatResult turns per-player result dictionaries into hidden
 * PVPPlayerResultBar rows, finds the local player's row and hands off to StatData, which adds
 * rewards and credit to daily-task and guide counters. StatData then starts either the dan
 * grade-up effect, which leads into ShowMove, or Move directly. Move fades the backgrounds,
 * reveals the panel, runs the AddEXP bar and slides the rows in. The static LevelUp event sets
 * isGradeUp, and it must fire before AddEXP starts for the two-phase bar to play. The friend
 * methods keep the add-friend buttons, the add-all button and the TV navigation links in step.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;




/// <summary>
/// PVP 战斗结算.
/// </summary>
public class PVPEndStat : MonoBehaviour {
	
	public delegate void OnLevelUpEvent();
	
	public Transform panel;
	public tk2dSprite titleText;

	public Transform BG;
	public Transform BG2;

	public Transform midInfo;
	public Transform midUpInfo;

	public tk2dUIItem confirmBtn;
	public tk2dUIItem confirmBtn_s;
	public tk2dUIItem addAllFriend;

	public TextMesh levelText;
	public TextMesh expText;
	public tk2dClippedSprite expClip;
	

	public PVPPlayerResultBar pvpPlayerResultBarPre;
	private PVPPlayerResultBar tmpResult;
	
	List<PVPPlayerResultBar> playerResultList = new List<PVPPlayerResultBar>();
	private PVPPlayerResultBar barOfme;

	public static PVPEndStat instance;
	
	/// <summary>
	/// Dan for the credit read in Awake, before this result is applied; StatData compares it with
	/// nPvpCreditDan.
	/// </summary>
	int oPvpCreditDan;
	int nPvpCreditDan;
	bool isPvpCreditDanGradeUp ;
	
	public static event OnLevelUpEvent LevelUp;

	public tk2dUIItem PvpCreditDanBtn ;

	public bool isShow = false;//是否显示过战况结算

	public GameObject Effect;

	/// <summary>
	/// Raises LevelUp only when a handler is subscribed; enabled instances react by setting
	/// isGradeUp.
	/// </summary>
	public static void TriggerOnLevelUp(){
		if(LevelUp != null){
			LevelUp();
		}
	}
	
	void Awake(){
		instance = this;
		ObjectPoolExtensions.CreatePool(pvpPlayerResultBarPre);
		oPvpCreditDan = AccountInformation.GetPvpCreditDan(KBEMgr.Instance.GetPvpCredit());
	}

	void OnEnable(){
		confirmBtn.OnClick += ConfirmBtnClick;
		confirmBtn_s.OnClick += ConfirmBtnClick;
		PvpCreditDanBtn.OnClick += ShowMove;
		addAllFriend.OnClick += AddAllFriendBtnClick;
		// LevelUp is static, so the handler is removed in OnDisable to stop a disabled instance
		// from being called.
		LevelUp += this.PlayerLevelUpEvent;
	}
	void OnDisable(){
		confirmBtn.OnClick -= ConfirmBtnClick;
		confirmBtn_s.OnClick -= ConfirmBtnClick;
		PvpCreditDanBtn.OnClick -= ShowMove;
		addAllFriend.OnClick -= AddAllFriendBtnClick;
		LevelUp -= this.PlayerLevelUpEvent;
	}
	
	void PlayerLevelUpEvent(){
		isGradeUp = true;
	}

	/// <summary>
	/// Each dictionary must carry dbid, name, rank, spendTime, winCount and reward. The local
	/// player must be among them, because StatData reads barOfme.
	/// </summary>
	public void StatResult(List<Dictionary<string,object>> result){
		for (int i = 0; i < result.Count; i++) {
			#region 当前玩家信息
			
			tmpResult = pvpPlayerResultBarPre.Spawn();
			tmpResult.transform.SetParent(transform.FindChild("Panel/MainInfo"));
			tmpResult.transform.localScale = Vector3.one;
			// Row i sits at y = 0.63 - 0.88·i, which gives 0.63, -0.25 and -1.13 for the first
			// three rows. Move later tweens the rows back to these same spots.
			tmpResult.transform.localPosition = Vector3.up * (0.63f - i * 0.88f);
			
			tmpResult.dbid = Convert.ToInt64(result[i]["dbid"]);
			tmpResult.name = result[i]["name"].ToString();
			tmpResult.rank = Convert.ToInt32(result[i]["rank"]);
			tmpResult.spendTime = (float)Convert.ToDouble(result[i]["spendTime"]);
			tmpResult.winCount = Convert.ToInt32(result[i]["winCount"]);
			tmpResult.awardInfo = result[i]["reward"].ToString();
			for (int j = 0; j < KBEMgr.Instance.PVPSystem.mPlayers.Count; j++) {
				if(tmpResult.dbid == KBEMgr.Instance.PVPSystem.mPlayers[j].mDbid){
					// The head sprite index is the matching player's base character ID minus one,
					// so ID 3 gives CharacterHead_2.
					tmpResult.headImg =  "CharacterHead_" + ((int)	KBEMgr.Instance.PVPSystem.mPlayers[j].mCharacter.baseCharacterID - 1);
				}
			}
			if(tmpResult.dbid == KBEMgr.Instance.GetDBID()){
				tmpResult.isMe = true;
				barOfme = tmpResult;
				// Counts a top-two finish for the guide only while guideStep is between 24 and 43
				// inclusive.
				if(AccountInformation.Instance.guideStep >= 24 && AccountInformation.Instance.guideStep <=43 && tmpResult.rank <= 2){
					AccountInformation.Instance.guidePvpNormalWin ++;
				}
			}else if(FriendSystem.friendDBIDList.Contains(tmpResult.dbid)){
				tmpResult.isFriend = true;
				tmpResult.friendSprite.renderer.enabled = true;
			}
			tmpResult.InitBar();
			// Rows stay hidden until Move animates them in.
			tmpResult.gameObject.SetActive(false);
			playerResultList.Add(tmpResult);
			#endregion
		}
		StatData();
	}
	
	void ConfirmBtnClick(){
		// Both confirm buttons share this handler; checking and disabling them together lets only
		// the first click call Quit.
		if(confirmBtn.enabled){
			confirmBtn.enabled = false;
			confirmBtn_s.enabled = false;
			CameraMove_zh.Instance.Quit();
		}
	}
	private void StatData(){
		levelText.text = AccountInformation.Instance.Level.ToString();

		if(AccountInformation.Instance.guideStep>=16 && AccountInformation.Instance.guideStep < 43 && GlobalData.gameModeType == GameModeType.PVPNormal){
			AccountInformation.Instance.guidePvpNormal ++;
		}

		// Only the local player's coin and diamond awards are counted, and only in ladder mode,
		// each guide counter within its own guideStep range.
		for (int i = 0; i < barOfme.awardList.Count; i++) {

			if(barOfme.awardList[i].awardType == AwardType.coin){
				if(GlobalData.gameModeType == GameModeType.PVPLadder){
					LoadingSaveData.GetInstance().dailyTaskSaveData.getCoins_PVPLadder += barOfme.awardList[i].awardNum;
					if(AccountInformation.Instance.guideStep>=25 && AccountInformation.Instance.guideStep<43){
						AccountInformation.Instance.guideCoinValue += barOfme.awardList[i].awardNum;
					}
				}
			}else if(barOfme.awardList[i].awardType == AwardType.diamond){
				if(GlobalData.gameModeType == GameModeType.PVPLadder){
					LoadingSaveData.GetInstance().dailyTaskSaveData.getDiamonds_PVPLadder += barOfme.awardList[i].awardNum;

					if(AccountInformation.Instance.guideStep>=28 && AccountInformation.Instance.guideStep<43){
						AccountInformation.Instance.guideDiamondValue += barOfme.awardList[i].awardNum;
					}
				}
			}
		}

		if(GlobalData.gameModeType == GameModeType.PVPLadder){
			// Only a credit gain is added to the daily score and shown as +N.
			if(barOfme.changePvpCredit > 0){
				LoadingSaveData.GetInstance().dailyTaskSaveData.getScores_PVPLadder += barOfme.changePvpCredit;
				transform.FindChild("Panel/Title/AddGrade").GetComponent<TextMesh>().text =  "+" +barOfme.changePvpCredit;

			}
			// The new dan is recomputed only in ladder mode. Elsewhere nPvpCreditDan keeps its
			// earlier value (0 on first use) for the comparison below.
			nPvpCreditDan = AccountInformation.GetPvpCreditDan(KBEMgr.Instance.GetPvpCredit());
			isPvpCreditDanGradeUp = (nPvpCreditDan > oPvpCreditDan);	
		}

		if(nPvpCreditDan > oPvpCreditDan){
			StartCoroutine("ShowPvpCreditGradeUpEffect" );
		}else{
			StartCoroutine("Move");	
		}	

		isShow = true;
	}

	IEnumerator ShowPvpCreditGradeUpEffect(){
		// Setting the flag here makes Move skip its extra 1 s wait, because this effect has
		// already taken about 3.5 s.
		isPvpCreditDanGradeUp = true;
		yield return new WaitForSeconds(0.5f);
		PvpCreditDanBtn.gameObject.SetActive(true);
		// The button cannot be clicked during the 0.5 s fade-in; once it is enabled, a click also
		// goes to ShowMove.
		PvpCreditDanBtn.enabled = false;
		Util_zh.AlphaTo(PvpCreditDanBtn.gameObject, 0, 0.7f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		PvpCreditDanBtn.enabled = true;
		// The effect prefab is picked by the new dan number under Resources/GameScene.
		GameObject effect = Instantiate(Resources.Load("GameScene/Effect_" + nPvpCreditDan)) as GameObject;
		effect.transform.SetParent(PvpCreditDanBtn.transform);
		effect.transform.localPosition = Vector3.back * 0.03f;
		yield return new WaitForSeconds(2.5f);
		ShowMove();
	}

	void ShowMove(){
		PvpCreditDanBtn.gameObject.SetActive(false);
		StartCoroutine("Move");	
	}

	bool isGradeUp;
	IEnumerator Move(){
		// Without a dan effect Move waits 2 s in total; after one it waits only 1 s.
		if(!isPvpCreditDanGradeUp)
			yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(1);
		StatResultManager.instance.progress.gameObject.SetActive(false);
		BG.gameObject.SetActive(true);
		Util_zh.AlphaTo(BG.gameObject, 0, 0.6f, 0.3f);
		yield return new WaitForSeconds(0.5f);
		BG2.gameObject.SetActive(true);
		Util_zh.AlphaTo(BG2.gameObject, 0, 0.4f, 0.3f);
		Effect.SetActive(true);



		yield return new WaitForSeconds(2.5f);
		UICameraShowInfo.instance.ShakeCamera(0.1f,0.003f);
		// Normal PVP hides the Success element and swaps in the bg2 background.
		if(GlobalData.gameModeType == GameModeType.PVPNormal){
			panel.FindChild("MidInfo/Success").gameObject.SetActive(false);
			panel.FindChild("BG").GetComponent<tk2dSprite>().SetSprite("bg2");
		}
		panel.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		Util_zh.AlphaTo(BG2.gameObject,0.4f, 0 , 0.2f);
		// The bar uses the local player's gained EXP against the current and next-level EXP.
		StartCoroutine(AddEXP(barOfme.EXPValue, AccountInformation.Instance.Exp, AccountInformation.Instance.NextLevelExp));
		
		Ease easeType = Ease.OutBack;
		for (int i = 0; i < playerResultList.Count; i++) {
			// Each row starts at the origin with z stepped by 0.1 per row. It is tweened out to
			// its slot 0.2 s after the previous row.
			playerResultList[i].transform.localPosition = new Vector3(0 ,0, 0.1f * i);
			playerResultList[i].gameObject.SetActive(true);
			Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, 0.4f, Vector3.up * (0.63f - i * 0.88f), playerResultList[i].gameObject,true);
			yield return new WaitForSeconds(0.2f);
		}
		confirmBtn.gameObject.SetActive(true);
		if(GlobalData.isTVMode){
			TVCtrl_Game.instance.FreshEndBtnLink( playerResultList);
			TVCtrl_Game.instance.SetCurBtn( confirmBtn_s);
		}
			//显示添加好友按钮
		for (int i = 0; i < playerResultList.Count; i++) {
			if(playerResultList[i].dbid !=  KBEMgr.Instance.GetDBID() && !FriendSystem.friendDBIDList.Contains(playerResultList[i].dbid)){
				addAllFriend.gameObject.SetActive(true);
				break;
			}
		}
		// At guide step 4 the first such row is handed to the guide.
		if(AccountInformation.Instance.guideStep == 4){
			for (int i = 0; i < playerResultList.Count; i++) {
				if(playerResultList[i].dbid !=  KBEMgr.Instance.GetDBID() && !FriendSystem.friendDBIDList.Contains(playerResultList[i].dbid)){
					GuideInGameAddAiFriend.Instance.SetBar( playerResultList[i]);
					break;
				}
			}
		}

		// Per-row add-friend buttons appear one by one, 0.1 s apart.
		for (int i = 0; i < playerResultList.Count; i++) {
			if(playerResultList[i].dbid !=  KBEMgr.Instance.GetDBID() && !FriendSystem.friendDBIDList.Contains(playerResultList[i].dbid)){
				playerResultList[i].addFriendBtn.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.1f);
			}
		}

	}
	
	/// <summary>
	/// 经验值增长动画.
	/// </summary>
	/// <param name="addValue">Add value.</param>
	/// <param name="value">Value.</param>
	/// <param name="total">Total.</param>
	IEnumerator AddEXP(float addValue, float value, float total){
		// The ratio of current to next-level EXP, capped at 1, is where the bar stops.
		float progress = value/total ;
		if(progress > 1){
			progress = 1;
		}
		// Every loop step lasts one frame. A ClipRect x of tmpProgress - 1 slides the clip window:
		// -1 shows nothing and 0 shows the full bar.
		float tmpValue = 0;
		float tmpProgress = 0;
		if(isGradeUp){
			// In the level-up path the text first climbs to half of addValue while the bar fills
			// completely. The bar then drains over 11 frames. After 0.3 s the text climbs from
			// half to the full amount while the bar refills to progress. With addValue 200 the
			// text reads +100 after the first loop and +200 at the end.
			for (int i = 0; i < 41; i++) {
				tmpValue = addValue * i * 0.0125f;
				tmpProgress = i * 0.025f;
				expText.text = "+" + (int)tmpValue;
				expClip.ClipRect = new Rect(tmpProgress - 1, 0, 1, 1);
				yield return 1;
			}
			for (int i = 0; i < 11; i++) {
				tmpProgress = (10 - i) * 0.1f;
				expClip.ClipRect = new Rect(tmpProgress - 1, 0, 1, 1);
				yield return 1;
			}
			yield return new WaitForSeconds(0.3f);
			for (int i = 0; i < 41; i++) {
				tmpValue = addValue * 0.5f + addValue * i * 0.0125f;
				tmpProgress = progress * i * 0.025f;
				expText.text = "+" + (int)tmpValue;
				expClip.ClipRect = new Rect(tmpProgress - 1, 0, 1, 1);
				yield return 1;
			}
		}else{
			for (int i = 0; i < 41; i++) {
				// i·0.025 reaches 1 at i = 40. With addValue 200 and progress 0.5, step 20 shows
				// +100 and a quarter-filled bar.
				tmpValue = addValue * i * 0.025f;
				tmpProgress = progress * i * 0.025f;
				expText.text = "+" + (int)tmpValue;
				expClip.ClipRect = new Rect(tmpProgress - 1, 0, 1, 1);
				yield return 1;
			}
		}
	}

	/// <summary>
	/// Hides the add button of the first row with this dbid and refreshes the TV links; nothing
	/// happens when no row matches.
	/// </summary>
	public void AddFriendBtnClickForPlayerInfo (long dbid){
		for (int i = 0; i < playerResultList.Count; i++) {
			if(dbid == playerResultList[i].dbid){
				playerResultList[i].addFriendBtn.gameObject.SetActive(false);
				playerResultList[i].isShowAddBtn = false;
				TVCtrl_Game.instance.FreshEndBtnLink(playerResultList);
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns the info button of the first row with this dbid, or null when none matches.
	/// </summary>
	public tk2dUIItem GetInfoBtn(long dbid){
		for (int i = 0; i < playerResultList.Count; i++) {
			if(dbid == playerResultList[i].dbid){
				return playerResultList[i].infoBtn;
			}
		}
		return null;
	}

	public void AddAllFriendBtnClick(){
		addAllFriend.gameObject.SetActive(false);
		for (int i = 0; i < playerResultList.Count; i++) {
			// Friends and the local player are skipped; every other row gets one friend request
			// and loses its add button.
			if(FriendSystem.friendDBIDList.Contains(playerResultList[i].dbid) || playerResultList[i].dbid == KBEMgr.Instance.GetDBID()){
				continue;
			}
			KBEMgr.Instance.reqFriendAdd( playerResultList[i].dbid);
			playerResultList[i].addFriendBtn.gameObject.SetActive(false);
			playerResultList[i].isShowAddBtn = false;
			
		}
		UIHintManager.instance.CreateHint("已发送加好友消息！", new Vector3(0,0.5f,-5));
		
		if(GlobalData.isTVMode){
			TVCtrl_Game.instance.FreshEndBtnLink( playerResultList);
			// Focus moves to confirmBtn_s because the add-all button is now hidden.
			TVCtrl_Game.instance.SetCurBtn( confirmBtn_s);
		}	
	}

	/// <summary>
	/// Keeps the add-all button while any non-friend, non-local row still shows its add button,
	/// refreshing the TV links and returning early. Otherwise it hides the add-all button.
	/// </summary>
	public void FreshAddAllFriendBtn (){
		for (int i = 0; i < playerResultList.Count; i++) {
			if(playerResultList[i].dbid !=  KBEMgr.Instance.GetDBID() && !FriendSystem.friendDBIDList.Contains(playerResultList[i].dbid)){
				if(playerResultList[i].addFriendBtn.gameObject.activeSelf){
					if(GlobalData.isTVMode){
						TVCtrl_Game.instance.FreshEndBtnLink( playerResultList);
					}


					return;
				}
			}
		}
		addAllFriend.gameObject.SetActive(false);
		if(GlobalData.isTVMode){
			TVCtrl_Game.instance.FreshEndBtnLink( playerResultList);
		}
	}
}
