/*
 * Drives a PVP room through its states. Setting RoomState reruns ChangeRoomState, which updates
 * players, the chat panel, owner buttons, the back button, the countdown text and TV focus. A
 * normal room starts in readyMatch and the owner's match button moves it to isMatching, while a
 * ladder room starts matching at once. The PVPSystem CompleteMatch event leads to completeMatch,
 * two seconds later to countDown, and a tenth of a second after that StartGame sets loading and
 * loads the game scene. Cancelling returns the room to readyMatch or leaves it, and pokes are sent
 * and played through here.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 房间的控制器
/// </summary>
public class RoomControl : MonoBehaviour {

	public PVPMODE pvpMode ;

	ROOMSTATE roomState ;
	tk2dSprite BtnSprite;
	tk2dSprite BtnTextSprite;

	/// <summary>
	/// Decides what shows in a room: owners see RoomOwnerBtnContent, others see the waiting hint.
	/// </summary>
	public bool isRoomOwner = false;
	public CountDownEffect countDownEffectPre ;

	public tk2dUIItem matchPlayerBtn ;

	public tk2dUIItem waitMatchPlayerBtn ;

	public tk2dUIItem changeMapBtn;

	public tk2dUIItem inviteFriendBtn;

	public tk2dUIItem cancelMatchBtn ;

	public GameObject waitRoomOwnerMatchHint ;

	public GameObject RoomOwnerBtnContent ;
	public bool isChangeMap ;

	public EasyFontTextMesh countDownText ;

	public Transform chatPanelTrans ;

	public static RoomControl instance ;

	public EasyFontTextMesh gameNameText ;
	//房间状态
	public ROOMSTATE RoomState {
		get{ return roomState ; }
		// The setter has no equality check, so assigning the same state runs all its effects
		// again.
		set{ roomState = value ; ChangeRoomState(roomState); }
	}

	void Awake()
	{
		instance = this ;
		ObjectPoolExtensions.CreatePool<CountDownEffect>(countDownEffectPre) ;
	}

	void OnEnable()
	{
		matchPlayerBtn.OnClick += MatchPlayerBtnClick;
		changeMapBtn.OnClick += ChangeMapBtnClick;
		inviteFriendBtn.OnClick += InviteFriendBtnClick;
		cancelMatchBtn.OnClick += CancelMatchBtnClick ;

		PVPSystem.CompleteMatch += CompleteMatch ;
	}

	void OnDisable()
	{
		matchPlayerBtn.OnClick -= MatchPlayerBtnClick;
		changeMapBtn.OnClick -= ChangeMapBtnClick;
		inviteFriendBtn.OnClick -= InviteFriendBtnClick;
		cancelMatchBtn.OnClick -= CancelMatchBtnClick ;

		PVPSystem.CompleteMatch -= CompleteMatch ;
	}
	//适配
	void ScreenAdaptation()
	{
		float scale = UISceneManager.screenOffsetScale ;
		// Shrinks every axis by a tenth of screenOffsetScale; with a scale of 2, a local scale of
		// 1 becomes 0.8.
		transform.localScale -= Vector3.one*0.1f*scale;
	}

	//切换房间状态
	void ChangeRoomState(ROOMSTATE state){

		// The chat panel is shown only in readyMatch, and the chat input is closed there so the
		// message panel is what appears.
		RoomPlayerManager.instance.ChangeRoomState(RoomState) ;
		if(state == ROOMSTATE.readyMatch){
			chatPanelTrans.SetLocalX(0);
			PVPRoomChatCtrl.instance.CloseChatPanelBtnClick() ;
		}
		else{
			chatPanelTrans.SetLocalX(20);
		}

		if(state == ROOMSTATE.empty){
			UISceneManager.refuseExitScene = false ;
			RoomOwnerBtnContent.SetActive(isRoomOwner);
			waitRoomOwnerMatchHint.gameObject.SetActive(!isRoomOwner) ;

			cancelMatchBtn.gameObject.SetActive(false) ;
			if(pvpMode == PVPMODE.normal && !isRoomOwner && UISceneManager.Instance.curScene == EScene.pvpRoom )
			{
				UpBarManager.instance.BackBtn.gameObject.SetActive(false) ;
				UpBarManager.instance.ShowSceneName(string.Empty) ;
			}

			if(pvpMode == PVPMODE.normal)
				CountdownEvent(false) ;
			
			
		}else if(state == ROOMSTATE.readyMatch)
		{
			UISceneManager.refuseExitScene = false ;
			RoomOwnerBtnContent.SetActive(isRoomOwner);
			waitRoomOwnerMatchHint.gameObject.SetActive(!isRoomOwner) ;
			
			cancelMatchBtn.gameObject.SetActive(false) ;
			
			EnterMatchState(false) ;
			
			if(!isRoomOwner)
			{
				if(UISceneManager.Instance.curScene == EScene.pvpRoom ){
					UpBarManager.instance.BackBtn.gameObject.SetActive(false) ;
					UpBarManager.instance.ShowSceneName(string.Empty) ;
				}
				else if(GlobalData.isTVMode)
					TVCtrl_UI.instance.SetCurBtn(waitMatchPlayerBtn) ;

			}else if(GlobalData.isTVMode)
				TVCtrl_UI.instance.SetCurBtn(matchPlayerBtn) ;

			if(pvpMode == PVPMODE.normal)
				CountdownEvent(false) ;
			
			gameNameText.text = string.Empty;
			
		}else if(state == ROOMSTATE.isMatching)
		{
			// Exit is refused from this state on: empty and readyMatch clear the flag, and the
			// later states do not change it here.
			UISceneManager.refuseExitScene = true ;
			RoomOwnerBtnContent.SetActive(false);
			waitRoomOwnerMatchHint.gameObject.SetActive(false) ;
			// In a normal room only the owner may cancel; a ladder player is never owner and so
			// gets the cancel button.
			if(pvpMode == PVPMODE.normal && !isRoomOwner){
				cancelMatchBtn.gameObject.SetActive(false);
			}else{
				cancelMatchBtn.gameObject.SetActive(true) ;
			}

			if(pvpMode == PVPMODE.normal)
				CountdownEvent(true) ;
			
			EnterMatchState(true) ;

			if(isRoomOwner && GlobalData.isTVMode )
				StartCoroutine("SetCurBtn");
			
		}else if(state == ROOMSTATE.completeMatch)
		{
			cancelMatchBtn.gameObject.SetActive(false) ;
			UISoundMgr.instance.PlayMatchSuccessSound() ;
			
			// Stops a cancel still in progress so it cannot push the room back to readyMatch or
			// empty after the match was found.
			StopCoroutine("WaitForCancelMatch") ;
			StartCoroutine(ChangeToCountDown()) ;

			if(pvpMode == PVPMODE.ladder)
			{
				// Ladder entry fees are charged only here: type 1 takes nEntryFee coins, type 2
				// takes diamonds, and type 0 takes nothing. With a fee of 50 and type 1, Coin
				// drops by 50.
				if(PVPOptionMgr.instance.pvpParam.nEntryType == 0)
				{
					
				}else if(PVPOptionMgr.instance.pvpParam.nEntryType == 1)
				{
					AccountInformation.Instance.Coin -= PVPOptionMgr.instance.pvpParam.nEntryFee;
				}else if(PVPOptionMgr.instance.pvpParam.nEntryType == 2)
				{
					AccountInformation.Instance.Diamond -=PVPOptionMgr.instance.pvpParam.nEntryFee ;
				}

			}else
			{
				CountdownEvent(false) ;
			}

			if(GlobalData.isTVMode)
				TVCtrl_UI.instance.acceptInput = false ;

		}else if(state == ROOMSTATE.countDown)
		{
			StartCoroutine("ForStartGame") ;

		}else if(state == ROOMSTATE.loading)
		{

		}
	}

	IEnumerator SetCurBtn()
	{
		// Waits one frame before focusing the cancel button that was just activated.
		yield return 1 ;
		TVCtrl_UI.instance.SetCurBtn(instance.cancelMatchBtn) ;
	}
	//企图进入普通房间
	public void EnterNormalRoom(bool isOwner){
		isRoomOwner = isOwner ;

		pvpMode = PVPMODE.normal ;
		RoomState = ROOMSTATE.readyMatch ;
	}
	//进入天梯房间
	public void EnterLadderRoom()
	{
		isRoomOwner = false ;
		pvpMode = PVPMODE.ladder ;
		RoomState = ROOMSTATE.isMatching ;
	}

	//退出房间
	public void ExitRoom(){
		RoomState = ROOMSTATE.empty ;
		MonoSingleton<KBEMgr>.Instance.reqEnterScene(0,-1);
	}
	void CompleteMatch() {
		RoomState = ROOMSTATE.completeMatch;
	}
	IEnumerator ChangeToCountDown(){
		yield return new WaitForSeconds(2);
		RoomState = ROOMSTATE.countDown;
	}
	//匹配玩家
	public void MatchPlayerBtnClick()
	{
		RoomState = ROOMSTATE.isMatching ;
		FriendManager.instance.ReqMatchPlayer(MonoSingleton<KBEMgr>.Instance.PVPSystem.MasterDBID ,0);
	}

	void CancelMatchBtnClick()
	{
		StartCoroutine("WaitForCancelMatch") ;
	}
	//参赛玩家取消匹配
	IEnumerator WaitForCancelMatch()
	{
		UIHintManager.instance.CreateHint("正在取消匹配……") ;
		// The button stays disabled while the cancel runs, so it cannot start a second
		// WaitForCancelMatch.
		cancelMatchBtn.enabled = false ;

		UnityEngine.Transform cdTrans = cancelMatchBtn.transform.FindChild("CDSprite");
		tk2dClippedSprite cdSprite = cdTrans.GetComponent<tk2dClippedSprite>() ;
		
		cdSprite.ClipRect = new Rect(0,0,1,1);
		cdSprite.renderer.enabled = true ;

		Rect InitClipRect = new Rect(0 , 0 , 1 ,1);

		// Each frame shifts the clip rect 0.02 to the left, so x moves from 0 to about -1 over 50
		// frames.
		for(int i = 0; i<50; i++)
		{
			InitClipRect.x -= 0.02f ;
			cdSprite.ClipRect = InitClipRect ;
			yield return 1 ;
		}

		cdSprite.renderer.enabled = false ;

		// A normal room goes back to waiting and calls ReqMatchPlayer with 1, where
		// MatchPlayerBtnClick sent 0. A ladder player instead leaves the scene and the pvp team.
		if(pvpMode == PVPMODE.normal)
		{
			RoomState = ROOMSTATE.readyMatch ;
			FriendManager.instance.ReqMatchPlayer(MonoSingleton<KBEMgr>.Instance.PVPSystem.MasterDBID ,1 ) ; 
		}else if(pvpMode == PVPMODE.ladder)
		{
			RoomState = ROOMSTATE.empty ;
			UISceneManager.Instance.BackBtnClick() ;
			EnterMatchState(false) ;

			MonoSingleton<KBEMgr>.Instance.reqLeavePvpTeam();
		}

		cancelMatchBtn.enabled = true ;
	}

	//切换地图
	void ChangeMapBtnClick()
	{
		if(isChangeMap == false)
		{
			
			UIHintManager.instance.CreateHint("尚未开启此功能！");
		}
		else
		{
			UIHintManager.instance.CreateHint("功能正在建设中……") ;
		}
	}

	//邀请好友
	void InviteFriendBtnClick()
	{
		if( SysStateMgr.StateArr[3] == 1 )
		{
			UIHintManager.instance.CreateHint("好友系统正在维护中！") ;
			return ;
		}
		
		FriendPanelControl.instance.SetPanel(0 , true) ;
		
		FriendManager.instance.InviteSelectBtnClick() ;
	}

	//提示退出房间 是否已准备
	public void RefuseExitHint()
	{
		// Only matching and the three states after a match get a hint; empty and readyMatch show
		// nothing.
		if(RoomState == ROOMSTATE.isMatching)
		{
			UIHintManager.instance.CreateHint("正在匹配，无法退出房间！",new Vector3(0 , 0.5f ,-1) , Space.World);	
			
		}else if(RoomState == ROOMSTATE.completeMatch || RoomState == ROOMSTATE.countDown || RoomState == ROOMSTATE.loading)
		{
			UIHintManager.instance.CreateHint("比赛即将开始，无法退出房间！",new Vector3(0 , 0.5f ,-1) , Space.World);
		}
	}

	void CountdownStateExitHint()
	{
		UIHintManager.instance.CreateHint("正在倒计时，无法取消准备！",new Vector3(0 , 0.5f ,-1) , Space.World);
	}

	//进入匹配状状态
	void EnterMatchState(bool isEnter)
	{
		Transform currencyBar = UpBarManager.instance.currencyBar;
		// The back button shows only in a normal room outside matching. The currency bar sits at y
		// 1 while matching and at -0.3 otherwise.
		UpBarManager.instance.BackBtn.gameObject.SetActive(!isEnter && pvpMode == PVPMODE.normal );

		if(isEnter)
		{

			currencyBar.localPosition = new Vector3(currencyBar.localPosition.x , 1 , currencyBar.localPosition.z) ;
			UpBarManager.instance.ShowSceneName("正在匹配玩家……") ;

		}else
		{

			currencyBar.localPosition = new Vector3(currencyBar.localPosition.x , -0.3f		, currencyBar.localPosition.z) ;

			if(pvpMode == PVPMODE.normal){
				if(UISceneManager.Instance.curScene == EScene.pvpRoom )
					UpBarManager.instance.ShowSceneName("好友战") ;
			}
		}
	}
	//开启或关闭计时
	public void CountdownEvent(bool isCount)
	{
		countDownText.renderer.enabled = isCount ;
		if(isCount)
			StartCoroutine("Countdown");
		else
			StopCoroutine("Countdown") ;

	}

	IEnumerator Countdown()
	{
		// Eleven ticks one second apart show 10 down to 0, and the text stays at 0 until
		// CountdownEvent(false) hides it.
		for(int i = 0 ; i < 11 ; i ++ )
		{
			countDownText.text = string.Format("预计匹配时间: {0}秒" , 10 - i) ;
			yield return new WaitForSeconds(1);
		}
	}

	IEnumerator ForStartGame()
	{
		yield return new WaitForSeconds(0.1f) ;
		StartGame() ;
	}
	//开始游戏
	void StartGame()
	{
		// Because loading is set before the level load, RefuseExitHint treats the room as about to
		// start during the load.
		RoomState = ROOMSTATE.loading ;

		if(pvpMode == PVPMODE.normal)
		{
			GlobalData.gameModeType = GameModeType.PVPNormal ;
		}
		else if(pvpMode == PVPMODE.ladder )
		{
			GlobalData.gameModeType = GameModeType.PVPLadder ;
		}

		GlobalData.LoadLevel("PVPLoadingScene","GameScene");
	}

	//戳人动作
	public void TriggerCharacterClick(int receiver , int animIndex , int tapIndex)
	{
		// Each argument is written as its decimal digits, so receiver 2, animation 5 and tap 1
		// give :/CC_251. RoomChatBubble reads this back one digit per value, so each value must
		// stay a single digit.
		ChatControl.instance.CharacterClickSend(":/CC_"+receiver+animIndex+tapIndex) ;
	}

	//收到戳一戳回调
	public void ReceiveCharacterClick(int receiver , int animIndex , int tapIndex)
	{
		// Plays animation animIndex with tap area tapIndex on the role of the player at index
		// receiver.
		RoomPlayerManager.instance.GetRoomPlayerObj(receiver).roleObj.ChangeAnimation(animIndex , true ,tapIndex) ;
	}
}
