/*
 * Tracks one PVP match room on the client and dispatches the server's room and in-game events to
 * the characters in the scene. Plug-in events bound in InstallEvents arrive at onRoomCallBack,
 * onTriggerRoomEvent and onTriggerEvent, which split the param string and send each case either to
 * the sender's Account render object (real players) or to the robot object found by its position
 * in RobotDBIDs. A match moves through phases: the match callback assigns plots and map data,
 * ready events gather until every player has loaded, the start event sets mGameFlag, finish events
 * fill mFinishPlayers, and the final countdown sets mGameEndFlag. Init resets this shared state,
 * and within this class it is the only place mGameEndFlag is cleared, so after a match ends both
 * event handlers drop input until Init runs.
 */
using UnityEngine;
using System;
using KBEngine;
using System.Collections.Generic;

public class KBEPVP : KBEBase
{
	public long MasterDBID = 0;
	public int MasterPlot = -1;
	/// <summary>
	/// Backing list for mPlayers, created on first access so it is never null when read through the
	/// property.
	/// </summary>
	private List<KBEPVPPlayerInfo> players;
	/// <summary>
	/// Plots whose ready event arrived before the local account was ready; HandleReady replays them
	/// in arrival order once mReadyFlag is set.
	/// </summary>
	public List<int> mReadyPlots = new List<int>();
	/// <summary>
	/// Dbids that reported loading finished; when the count equals mPlayers.Count,
	/// HandleReadyFinish requests the start event.
	/// </summary>
	public List<long> mReadyFinishDbids = new List<long>();
	/// <summary>
	/// One dictionary per finished player with keys dbid, name, rank, spendTime, winCount and
	/// reward; HandleFinishCountDown edits entry i for the i-th dbid in its list, so it relies on
	/// entries being in that same order.
	/// </summary>
	public List<Dictionary<string, object>> mFinishPlayers = new List<Dictionary<string, object>>();
	/// <summary>
	/// Set when the local account sends its own ready; until then other players' ready events are
	/// only queued.
	/// </summary>
	public bool mReadyFlag = false;
	/// <summary>
	/// Guards the single call to GameManager.OnReadyRun, whether it comes from the start event or
	/// from HandleLeave.
	/// </summary>
	public bool mGameFlag = false;
	public bool mGameOverFlag = false;
	/// <summary>
	/// Set by HandleFinishCountDown; while true, onTriggerEvent and onTriggerRoomEvent return at
	/// once.
	/// </summary>
	public bool mGameEndFlag = false;
	/// <summary>
	/// Ensures the end-of-game countdown starts only for the first rank-1 finish.
	/// </summary>
	public bool mGameCountDownFlag = false;
	public int mLoadCount = 0;
	/// <summary>
	/// Set by room callback 8 after players and map are set up; events are ignored before that.
	/// </summary>
	public bool IsMatch = false;
	public string GameName = string.Empty;
	/// <summary>
	/// Robot dbids in the order they were added; GetRobotIndex uses this order to index
	/// CharacterMessage.intance.robot.
	/// </summary>
	public List<long> RobotDBIDs = new List<long>();

	public KBEPVP ()
	{
	}

	/// <summary>
	/// Binds each plug-in event name to the method of the same name on this object, so the handlers
	/// below must keep these names and parameter lists.
	/// </summary>
	public override void InstallEvents ()
	{
		KBEngine.Event.registerOut("onTriggerEvent", this, "onTriggerEvent");
		KBEngine.Event.registerOut("onTriggerRoomEvent", this, "onTriggerRoomEvent");
		KBEngine.Event.registerOut("onFriendInvite", this, "onFriendInvite");
		KBEngine.Event.registerOut("onUpdateRoomPlayer", this, "onUpdateRoomPlayer");
		KBEngine.Event.registerOut("onRoomCallBack", this, "onRoomCallBack");
	}

	public void onFriendInvite(Dictionary<string, object> friend, int error)
	{
		Debuger.Log("onFriendInvite");
		// Only error 0 forwards the invite; 1 (refused) and 2 (accepted) are just logged.
		if(error == 0)
			PVPSystem.TriggerOnFriendInvite(friend);
		else if(error == 1)
			Debuger.Log("拒绝好友邀请");
		else if(error == 2)
			Debuger.Log("接受好友邀请");
	}

	public void onUpdateRoomPlayer(int msgID, long dbid, List<object> playerInfos)
	{
		// msgID 7 also resets the room status to 0; every msgID, 7 included, is then forwarded.
		if (msgID == 7)
		{
			RoomPlayerManager.instance.onRoomStatus (0);
		}
		PVPSystem.TriggerOnUpdateRoomPlayer (msgID, dbid, playerInfos);
	}

	public void onTriggerRoomEvent(Account account, int eventID, int botID, string param, int onlyID)
	{
		if(mGameEndFlag || !IsMatch)
			return;

		// Only the eventID 7 branch reads these split fields; the other branches parse param
		// themselves.
		string[] tmpWords = param.Split (',');

		// param carries five comma fields: a position string, an int, two floats and a long,
		// passed to ActEvent with onlyID between the floats and the long.
		if(eventID == 7)
		{
			// Real players are reached through the event's Account render object; robots through
			// GetRobotIndex into the robot list.
			if(CommonUtil.IsRealPlayer(botID))
			{
				account.renderObj.GetComponent<Character>().ActEvent(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[0]),
				                                    int.Parse(tmpWords[1]),
				                                    float.Parse(tmpWords[2]),
				                                    float.Parse(tmpWords[3]), 
				                                    onlyID, 
				                                    long.Parse(tmpWords[4]));
			}
			else
			{
				CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().ActEvent(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[0]),
				                                                                       int.Parse(tmpWords[1]),
				                                                                       float.Parse(tmpWords[2]),
				                                                                       float.Parse(tmpWords[3]), 
				                                                                       onlyID, 
				                                                                       long.Parse(tmpWords[4]));
			}
		}
		else if (eventID == 9) //玩家Ready
		{
			PVPSystem.TriggerOnPVPLoading(param);
		}
		else if(eventID == (int)Global_KBEngine.UserDefinedEventType.NetReady) //仿真控制器Ready
		{

			HandleReady(account, param);
		}
		else if(eventID == (int)Global_KBEngine.UserDefinedEventType.PlayerReady) //仿真控制器Ready Finish
		{
			HandleReadyFinish(account, param);
		}
		else if(eventID == 17) //游戏开始
		{
			HandleGameBegin();
		}
		else if(eventID == 13) //玩家完成
		{
			HandleGameFinish(account, botID, param);
		}
	}

	public void onTriggerEvent(Account account, int eventID, int botID, string param, float time)
	{
		if(mGameEndFlag || !IsMatch)
			return;

		// Most branches read these fields; eventID 18 parses the whole param instead.
		string[] tmpWords = param.Split (',');

		// Field 0 picks the jump: "1" single, "2" double, any other value does nothing; field 1 is
		// passed on unchanged.
		if(eventID == 1)
		{
			if(CommonUtil.IsRealPlayer(botID))
			{
				if(tmpWords[0] == "1")
				{
					account.renderObj.GetComponent<Character>().JumpOnce(0, time, tmpWords [1]);
				}
				else if(tmpWords[0] == "2")
				{
					account.renderObj.GetComponent<Character>().JumpTwice(time, tmpWords [1]);
				}
			}
			else
			{
				if(tmpWords[0] == "1")
				{
					CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().JumpOnce(0, time, tmpWords [1]);
				}
				else if(tmpWords[0] == "2")
				{
					CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().JumpTwice(time, tmpWords [1]);
				}
			}
		}
		else if(eventID == 2)
		{
			if(CommonUtil.IsRealPlayer(botID))
			{
				account.renderObj.GetComponent<CharacterControlOfServerPlayer>().JumpFinish(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[0]), time);
			}
			else
			{
				CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<CharacterControlOfServerPlayer>().JumpFinish(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[0]), time);
			}
		}
		else if (eventID == 3)
		{
			// The local account drives its own main-player control; other accounts replay the
			// action on their server-player control.
			if (CommonUtil.IsRealPlayer (botID)) {
				if (account.isPlayer ()) {
					account.renderObj.GetComponent<CharacterControlOfMianPlayer> ().OnSkillRelase (int.Parse(tmpWords [0]));
				} else {
					account.renderObj.GetComponent<CharacterControlOfServerPlayer> ().ReleaseSkill (int.Parse(tmpWords [0]));
				}
			} else {
				// On the master client robots are driven by their AI component; elsewhere the
				// action is only replayed.
				if (MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster ()) {
					CharacterMessage.intance.robot [GetRobotIndex(botID)].GetComponent<AIInteractiveType> ().SkillRel (int.Parse(tmpWords [0]));
				} else {
					CharacterMessage.intance.robot [GetRobotIndex(botID)].GetComponent<CharacterControlOfServerPlayer> ().ReleaseSkill (int.Parse(tmpWords [0]));
				}
			}
		}
		else if (eventID == 4)
		{
			if (CommonUtil.IsRealPlayer (botID)) {
				if (account.isPlayer ()) {
					account.renderObj.GetComponent<CharacterControlOfMianPlayer> ().OnPetRelease (int.Parse(tmpWords [0]));
				} else {
					account.renderObj.GetComponent<CharacterControlOfServerPlayer> ().ReleasePet (int.Parse(tmpWords [0]));
				}
			} else {
				// For robots the pet field is not read: the master calls MountRel with no argument
				// and other clients release pet 0.
				if (MonoSingleton<KBEMgr>.Instance.PVPSystem.IsMaster ()) {
					CharacterMessage.intance.robot [GetRobotIndex(botID)].GetComponent<AIInteractiveType> ().MountRel ();
				} else {
					CharacterMessage.intance.robot [GetRobotIndex(botID)].GetComponent<CharacterControlOfServerPlayer> ().ReleasePet (0);
				}
			}

		}
		else if (eventID == 5)
		{
            if (CommonUtil.IsRealPlayer(botID))
			{
				// Fields 4 and 5 are passed in swapped order: "a,1,b,2,3,4" gives OnDeath(pos a,
				// 1, pos b, 2, 4, 3).
				account.renderObj.GetComponent<Character>().OnDeath(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[0]), int.Parse(tmpWords[1]), MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[2]), int.Parse(tmpWords[3]), int.Parse(tmpWords[5]), int.Parse(tmpWords[4]));
			}
			else
			{
				CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().OnDeath(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[0]), int.Parse(tmpWords[1]), MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(tmpWords[2]), int.Parse(tmpWords[3]), int.Parse(tmpWords[5]), int.Parse(tmpWords[4]));
			}
		}
		else if (eventID == 6)
		{
			if (CommonUtil.IsRealPlayer (botID)) {
				account.renderObj.GetComponent<Character>().OnReBorn();
			} else {
				CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().OnReBorn();
			}
		}
		else if(eventID == 18)
		{
			// The whole param is one position string here, not the split fields.
			if (CommonUtil.IsRealPlayer (botID)) {
				account.renderObj.GetComponent<Character>().UpdateServerPosition(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(param), time);
			} else {
				CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().UpdateServerPosition(MonoSingleton<KBEMgr>.Instance.tomato.StringToPos(param), time);
			}
		}

	}

	public void onRoomCallBack(int msgID, string param)
	{
		// param is "dbidOrder;mapFields", e.g. "101,205;2,3,40,777"; plots and map are set before
		// listeners are told the match is complete, and IsMatch is set last so in-game events are
		// accepted only after setup.
		if(msgID == 8)
		{
			string[] tmpWords = param.Split(';');
			SortPlayers(tmpWords[0]);
			DecidePvpMapInfo(tmpWords[1]);
			PVPSystem.TriggerOnCompleteMatch();
			IsMatch = true;
		}
		else if(msgID == 10)
		{
			PVPSystem.TriggerOnPVPLoadFinish();
		}
		else if(msgID == 14)
		{
			HandleFinishCountDown(param);
		}
		else if(msgID == 15)
		{
			HandleLeave(param);
		}
	}

	public List<KBEPVPPlayerInfo> mPlayers
	{
		get{
			if(players == null)
			{
				players = new List<KBEPVPPlayerInfo>();
			}
			return players;
		}
	}

	public void Init()
	{
		MasterDBID = 0;
		mPlayers.Clear();
		mReadyFlag = false;
		mGameFlag = false;
		mGameOverFlag = false;
		mReadyPlots.Clear();
		mLoadCount = 0;
		mReadyFinishDbids.Clear();
		mFinishPlayers.Clear();
		mGameEndFlag = false;
		mGameCountDownFlag = false;
		MasterPlot = -1;
		IsMatch = false;
		GameName = string.Empty;
		RobotDBIDs.Clear();
	}

	/// <summary>
	/// Requires keys character, headImg, mount, dbid, gameLastWinCount, name, level, point and
	/// ailevel; the dictionary indexer throws KeyNotFoundException for a missing key.
	/// </summary>
	public void AddPlayerInfo(Dictionary<string, object> playerInfo)
	{
		KBEServerCharacter mCharacter = new KBEServerCharacter();
		KBEServerMount mMount = new KBEServerMount();
		KBEPVPPlayerInfo mInfo = new KBEPVPPlayerInfo ();
		
		UnityEngine.Debug.Log("AddPlayerInfo : " + playerInfo["character"].ToString());
		mCharacter.ParseData (playerInfo["character"].ToString ());
		mInfo.headImg = playerInfo["headImg"].ToString ();
		mMount.ParseData (playerInfo["mount"].ToString ());
		
		mInfo.mCharacter = mCharacter;
		mInfo.mMount = mMount;
		mInfo.mDbid = Convert.ToInt64(playerInfo["dbid"]);
		mInfo.gameLastWinCount = Convert.ToInt32(playerInfo["gameLastWinCount"]);

		// A repeated dbid keeps the first entry; the character and mount parsed above are
		// discarded.
		if(CheckPlayerDbid(mInfo.mDbid))
			return;

		mInfo.mName = playerInfo["name"].ToString();
		mInfo.mLevel = Convert.ToInt32(playerInfo["level"]);
		mInfo.mPoint = Convert.ToInt32(playerInfo["point"]);
        mInfo.mAILevel = Convert.ToInt32(playerInfo["ailevel"]);
        // An AI level of 0 is stored as 1.
        if (mInfo.mAILevel == 0)
        {
            mInfo.mAILevel = 1;
        }
		mPlayers.Add(mInfo);

		// Robots are also appended to RobotDBIDs, fixing their robot index in arrival order.
		if(CommonUtil.IsRobot(mInfo.mDbid))
		{
			RobotDBIDs.Add(mInfo.mDbid);
		}
	}

	private bool CheckPlayerDbid(long dbid)
	{
		bool flag = false;
		for(int i = 0; i < mPlayers.Count; i++)
		{
			if(mPlayers[i].mDbid == dbid)
			{
				flag = true;
			}
		}
		return flag;
	}

	/// <summary>
	/// A player's plot is its position in the list: "205,101" gives dbid 205 plot 0 and dbid 101
	/// plot 1; players not listed keep their old mPlotID, and each entry is parsed as int.
	/// </summary>
	public void SortPlayers(string param)
	{
		Debuger.Log("SortPlayers : " + param);
		string[] info = param.Split(',');
		for(int i = 0; i < info.Length; i++)
		{
			int pdbid = int.Parse(info[i]);
			for(int j = 0; j < mPlayers.Count; j++)
			{
				if(mPlayers[j].mDbid == pdbid)
				{
					mPlayers[j].mPlotID = i;
				}
			}
		}
	}

	/// <summary>
	/// Four comma fields: "2,3,40,777" sets theme (MapTheme)2, difficulty 3, length 40 and seed
	/// 777.
	/// </summary>
	public void DecidePvpMapInfo(string mapParam)
	{
		string[] tmpWords = mapParam.Split (',');
		GlobalData.mapTheme = (MapTheme)int.Parse(tmpWords[0]);
		GlobalData.mapDifficulty = int.Parse(tmpWords[1]);
		GlobalData.mapLength = int.Parse(tmpWords[2]);
		GlobalData.seed = int.Parse (tmpWords [3]);
	}

	public KBEPVPPlayerInfo GetPlayerInfoByDbid(long dbid)
	{
		for(int i = 0; i < mPlayers.Count; i++)
		{
			if(dbid == mPlayers[i].mDbid)
			{
				return mPlayers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a new list holding the same info objects, so changing the list does not change
	/// mPlayers, but changing an entry does.
	/// </summary>
	public List<KBEPVPPlayerInfo> GetPlayerInfoList()
	{
		List<KBEPVPPlayerInfo> mList = new List<KBEPVPPlayerInfo> ();
		for(int i = 0; i < mPlayers.Count; i++)
		{
			mList.Add(mPlayers[i]);
		}
		return mList;
	}

	public bool IsMaster()
	{
		if(MasterDBID == MonoSingleton<KBEMgr>.Instance.GetDBID())
		{
			return true;
		}
		return false;
	}

	public List<KBEPVPPlayerInfo> GetRobotInfo()
	{
		List<KBEPVPPlayerInfo> mList = new List<KBEPVPPlayerInfo>();
		for(int i = 0; i < mPlayers.Count; i++)
		{
			if(CommonUtil.IsRobot(mPlayers[i].mDbid))
			{
				mList.Add(mPlayers[i]);
			}
		}
		return mList;
	}

	/// <summary>
	/// List.IndexOf gives -1 for an unknown dbid; CharacterMessage.intance.robot must be in the
	/// same order as RobotDBIDs.
	/// </summary>
	public int GetRobotIndex(long dbid)
	{
		return RobotDBIDs.IndexOf (dbid);
	}

	public KBEPVPPlayerInfo GetPlayerInfoByPlot(int plot)
	{
		for(int i = 0; i < mPlayers.Count; i++)
		{
			if(mPlayers[i].mPlotID == plot)
			{
				return mPlayers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// param is "plot,dbid". E.g. plots 2 and 0 report before the local player: both are queued;
	/// when the local ready arrives, OnJoinGame runs for plot 2 then plot 0, the queue is cleared,
	/// and the local dbid itself is skipped.
	/// </summary>
	public void HandleReady(Account account, string param)
	{
		string[] temps = param.Split(',');
		int plot = int.Parse(temps[0]);
		long dbid = Convert.ToInt64(temps[1]);
		// Set before the check below so the local account's own ready flushes the queue in the
		// same call.
		if(account.isPlayer())
		{
			mReadyFlag = true;
		}
		if(mReadyFlag)
		{
			// 房主或者本地玩家完成加载后
			if(mReadyPlots.Count > 0)
			{
				for(int i = 0; i < mReadyPlots.Count; i++)
				{
					KBEPVPPlayerInfo info = GetPlayerInfoByPlot(mReadyPlots[i]);
					GameEnterInitialize.instance.OnJoinGame(info.mAccount, info.mPlotID);
				}
				mReadyPlots.Clear();
			}
			// On the master client a robot's ready event adds no join here.
			if(IsMaster() && CommonUtil.IsRobot(dbid))
			{
				return;
			}
			if(dbid == MonoSingleton<KBEMgr>.Instance.GetDBID())
			{
				return;
			}
			GameEnterInitialize.instance.OnJoinGame(account, plot);

		}
		else
		{
			// The Account is stored on the plot's info so the flush above can pass it to
			// OnJoinGame.
			mReadyPlots.Add(plot);
			GetPlayerInfoByPlot(plot).mAccount = account;
		}
	}

	/// <summary>
	/// param is one dbid; each call adds it even if already present. With three players, the third
	/// report sends the start event (17) for that dbid, and the master also sends one for each
	/// robot.
	/// </summary>
	public void HandleReadyFinish(Account account, string param)
	{
		long dbid = Convert.ToInt64(param);
		mReadyFinishDbids.Add(dbid);
		if(mReadyFinishDbids.Count == mPlayers.Count)
		{
			MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(17, 0, 0, dbid.ToString(), -1);
			if(IsMaster())
			{
				for(int i = 0; i < RobotDBIDs.Count; i++)
				{
					MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(17, 0, 0, RobotDBIDs[i].ToString (), -1);
				}
			}
		}
	}

	public void HandleGameBegin()
	{
		if(!mGameFlag)
		{
			mGameFlag = true;
			GameManager.intance.OnReadyRun();
		}
	}

	/// <summary>
	/// param has six comma fields: dbid, position, velocity, spendTime, rank and winCount; the
	/// finish is recorded only if the dbid is not yet in mFinishPlayers.
	/// </summary>
	public void HandleGameFinish(Account account, int botID, string param)
	{
		string[] tmpWord = param.Split(',');
		int dbid = int.Parse (tmpWord[0]);
		Vector3 pos = MonoSingleton<KBEMgr>.Instance.tomato.StringToPos (tmpWord[1]);
		Vector3 velocity = MonoSingleton<KBEMgr>.Instance.tomato.StringToPos (tmpWord [2]);
		float spendTime = float.Parse(tmpWord[3]);
		int rank = int.Parse (tmpWord [4]);
		int winCount = 0;
		winCount = int.Parse (tmpWord [5]);
		AddFinishPlayerInfo (rank, dbid, spendTime, winCount);
		// The first field is the finisher's dbid (Character.SetRankMessage), as botID is.
		if(CommonUtil.IsRealPlayer(dbid))
		{
			account.renderObj.GetComponent<Character>().GetRankMessage(rank, pos, velocity);
		}
		else
		{
			CharacterMessage.intance.robot[GetRobotIndex(botID)].GetComponent<Character>().GetRankMessage(rank, pos, velocity);
		}
		if(rank == 1 && !mGameCountDownFlag)
		{
			mGameCountDownFlag = true;
			CharacterMessage.intance.StartGameEndCountDown();

		}
		// Once every player has a finish record the game is marked over, which chooses the result
		// path in HandleFinishCountDown.
		if(mFinishPlayers.Count == mPlayers.Count)
		{
			mGameOverFlag = true;
		}
	}

	/// <summary>
	/// param is "dbids;reward1;reward2;...", dbids in rank order. With one finish recorded and
	/// "5,9;ra;rb": dbid 5 gets rank 1 and entry 0's reward becomes "ra"; dbid 9 gets rank 2 and is
	/// added with reward "rb" and zero time and win count.
	/// </summary>
	public void HandleFinishCountDown(string param)
	{
		string[] temps = param.Split(';');
		string[] dbids = temps [0].Split (',');
		// Taken before the loop so entries added in it do not move the edit/add boundary.
		int count = mFinishPlayers.Count;
		for(int i = 0; i < dbids.Length; i++)
		{
			int dbid = int.Parse (dbids [i]);
			if(CommonUtil.IsRealPlayer(dbid))
			{
				// A real player is found by matching CharacterAttribute.dbid; if no character
				// matches, nothing is ranked or recorded for that dbid.
				for(int j = 0; j < CharacterMessage.intance.character.Count; j++)
				{
					if(CharacterMessage.intance.character[j].GetComponent<CharacterAttribute>().dbid == dbid){
						CharacterMessage.intance.character[j].GetComponent<Character>().rank = i + 1;
					if(i >= count)
					{
						AddFinishPlayerInfo(i + 1, dbid, 0, 0, temps[i+1]);
					}
					else
					{
						EditFinishPlayerInfo(i, temps[i+1]);
					}
					}
				}
			}
			else
			{
				CharacterMessage.intance.robot[GetRobotIndex(dbid)].GetComponent<Character>().rank = (i + 1);
				if(i >= count)
				{
					AddFinishPlayerInfo(i + 1, dbid, 0, 0, temps[i+1]);
				}
				else
				{
					EditFinishPlayerInfo(i, temps[i+1]);
				}
			}
		}

		// If not all players finished, the unreached ones are handled; otherwise the result screen
		// is triggered.
		if (!mGameOverFlag) {
			CharacterMessage.intance.HandleUnReachDel ();
		} else {
			StatResultManager.TriggerOnPVPStateResult();
		}
		mGameEndFlag = true;
	}

	/// <summary>
	/// The loop keeps the last matching index, so only that entry is removed; removing a robot from
	/// RobotDBIDs shifts the indices of later robots.
	/// </summary>
	public void PlayerLeave(long dbid)
	{
		int mIndex = -1;
		for(int i = 0; i < mPlayers.Count; i++)
		{
			if(mPlayers[i].mDbid == dbid)
			{
				mIndex = i;
			}
		}
		if(mIndex != -1)
		{
			mPlayers.RemoveAt(mIndex);
		}
		if(CommonUtil.IsRobot(dbid))
		{
			RobotDBIDs.Remove(dbid);
		}
	}

	/// <summary>
	/// param is comma-separated dbids; matches are collected first and removed afterwards so
	/// mPlayers is not changed while it is being scanned.
	/// </summary>
	public void HandleLeave(string param)
	{
		string[] dbids = param.Split(',');
		List<KBEPVPPlayerInfo> mInfos = new List<KBEPVPPlayerInfo>();
		List<long> mNameList = new List<long>();
		List<int> mPlots = new List<int>();
		for(int i = 0; i < dbids.Length; i++)
		{
			int dbid = int.Parse(dbids[i]);
			for(int j = 0; j < mPlayers.Count; j++)
			{
				if(mPlayers[j].mDbid == dbid)
				{
					mInfos.Add(mPlayers[j]);
					mNameList.Add(mPlayers[j].mDbid);
					mPlots.Add(mPlayers[j].mPlotID);
				}
			}
		}
		for(int k = 0; k < mInfos.Count; k++)
		{
			mPlayers.Remove(mInfos[k]);
		}
		// List.Remove drops only the first occurrence of each plot or dbid.
		for(int k = 0; k < mPlots.Count; k++)
		{
			mReadyPlots.Remove(mPlots[k]);
		}
		for(int k = 0; k < mNameList.Count; k++)
		{
			mReadyFinishDbids.Remove(mNameList[k]);
		}

		// After characters are loaded, every server-player control in the scene is told of each
		// leaving plot.
		if(mReadyFlag)
		{
			// 游戏已经加载出人物后
			for(int i = 0; i < mPlots.Count; i++)
			{
				for(int j = 0; j < CharacterMessage.intance.character.Count; j++)
				{
					CharacterControlOfServerPlayer mScript = CharacterMessage.intance.character[j].GetComponent<CharacterControlOfServerPlayer>(); 
					if(mScript != null)
					{
						mScript.onLeaveRoom(mPlots[i]);
					}
				}
			}

			if(!mGameFlag)
			{
				// A leave can complete the start condition: with three players and two load
				// reports, the third leaving gives 2 == 2 and the game starts; a lone remaining
				// player also starts.
				if(mPlayers.Count == mReadyFinishDbids.Count || mPlayers.Count == 1)
				{
					// 游戏即将可开始与恢复状态
					mGameFlag = true;
					GameManager.intance.OnReadyRun();
				}
			}

		}
	}

	private bool CheckFinishPlayer(int dbid)
	{
		bool flag = false;
		for(int i = 0; i < mFinishPlayers.Count; i++)
		{
			// The stored dbid is boxed as int by AddFinishPlayerInfo, so this unboxing cast
			// matches.
			if((int)mFinishPlayers[i]["dbid"] == dbid)
			{
				flag = true;
			}
		}
		return flag;
	}
	
	/// <summary>
	/// The name comes from the player's mPlayers entry, so the dbid must still be in mPlayers when
	/// this runs.
	/// </summary>
	private void AddFinishPlayerInfo(int rank, int dbid, float spendTime, int winCount, string reward = "")
	{
		if(!CheckFinishPlayer(dbid))
		{
			Dictionary<string, object> mDictionary = new Dictionary<string, object>();
			mDictionary.Add ("dbid", dbid);
			mDictionary.Add("name", GetPlayerInfoByDbid(dbid).mName);
			mDictionary.Add("rank", rank);
			mDictionary.Add("spendTime", spendTime);
			mDictionary.Add("winCount", winCount);
			mDictionary.Add("reward", reward);
			mFinishPlayers.Add(mDictionary);
		}
	}
	/// <summary>
	/// index must be within mFinishPlayers; only the reward field changes.
	/// </summary>
	private void EditFinishPlayerInfo(int index, string reward)
	{
		mFinishPlayers[index]["reward"] = reward;
	}
}
