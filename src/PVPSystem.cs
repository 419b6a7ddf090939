/*
 * Holds the list of PVP game-mode parameters and a set of static events that relay friend invites,
 * room updates, matching, loading and ladder entry to subscribers. SetPVPAllGameParam rebuilds
 * PVPParamList from server dictionaries and only then raises PVPParamFresh, so listeners read a
 * complete list. Every Trigger method checks its event for null first, so raising an event with no
 * subscribers does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩法参数
/// </summary>
	public class PVPParam
	{
		public int nGameID;//玩法ID
		public int nEnabledRecommend;//是否推荐的玩法
		public int nPlayMode;
		public int nEntryType;//玩法类别
		public int nEntryFee;//玩法进入费用
		public string sGameName;//玩法名称
		public int nBorderType;//门槛限制类型
		public int nStartType;//起开类型
		public string sStartValues;//起开类型对应值
		public string sStartInfo;//起开描述
		public string sAwardValues;//奖励值描述
		public int nGameOpen;
	}

/// <summary>
/// 玩法系统
/// </summary>
public class PVPSystem
{
	public static List<PVPParam> PVPParamList  = new List<PVPParam>();

	//添加事件
	//1.好友邀请
	public delegate void OnFriendInviteEvent(Dictionary<string, object> friend);
	public static event OnFriendInviteEvent FriendInvite;

	//2.更新战场上玩家数据
	public delegate void OnUpdateRoomPlayerEvent(int msgID, long dbid, List<object> playerInfos);
	public static event OnUpdateRoomPlayerEvent UpdateRoomPlayer;

	//3.整个房间匹配完成
	public delegate void OnCompleteMatchEvent();
	public static event OnCompleteMatchEvent CompleteMatch;

	//4.PVP数据加载
	public delegate void OnPVPLoadingEvent(string param);
	public static event OnPVPLoadingEvent PVPLoading;

	//5.PVP数据加载完成
	public delegate void OnPVPLoadFinishEvent();
	public static event OnPVPLoadFinishEvent PVPLoadFinish;
	
	//6.PVP字典
	public delegate void OnPVPParamFreshEvent();
	public static event OnPVPParamFreshEvent PVPParamFresh;
	
		
	//7.PVP进入排位赛
	public delegate void OnPVPEnterLadderEvent(int error);
	public static event OnPVPEnterLadderEvent PVPEnterLadder;
	
	//触发

	/// <summary> 好友邀请   </summary> 
	public static void TriggerOnFriendInvite(Dictionary<string, object> friend)
	{
		if(FriendInvite != null){
			FriendInvite(friend);
		}
	}

	
	/// <summary> 更新房间玩家
	/// </summary> 
	public static void TriggerOnUpdateRoomPlayer(int msgID, long dbid, List<object> playerInfos)
	{
		if(UpdateRoomPlayer != null){
			UpdateRoomPlayer(msgID, dbid, playerInfos);	
		}
	}


	/// <summary> 整个房间匹配完成 </summary>  
	public static void TriggerOnCompleteMatch()
	{
		if(CompleteMatch != null){
			CompleteMatch();
		}
	}

	/// <summary> PVP加载  </summary> 
	public static void TriggerOnPVPLoading(string param)
	{
		if(PVPLoading != null){
			PVPLoading(param);
		}
	}
	
	
	/// <summary> PVP加载完成</summary>
	public static void TriggerOnPVPLoadFinish()
	{
		if(PVPLoadFinish != null){
			PVPLoadFinish();
		}
	}
	
	/// <summary>
	/// The list is cleared first, so it mirrors only the latest payload. Every key read below must
	/// exist in each entry or the indexer throws, which leaves the list partly filled and the event
	/// unraised.
	/// </summary>
	public static void SetPVPAllGameParam (List<object> dataObj)
	{
		PVPParamList.Clear ();
		foreach (object obj in dataObj) {
			Dictionary<string, object> data = obj as Dictionary<string, object>;
			PVPParam param = new PVPParam();
			param.nGameID = Convert.ToInt32(data["nGameID"]);
			param.nEnabledRecommend = Convert.ToInt32(data["nEnabledRecommend"]);
			param.nPlayMode = Convert.ToInt32(data["nPlayMode"]);
			param.nEntryType = Convert.ToInt32(data["nEntryType"]);
			param.nEntryFee = Convert.ToInt32(data["nEntryFee"]);
			param.nBorderType = Convert.ToInt32(data["nBorderType"]);
			param.nStartType = Convert.ToInt32(data["nStartType"]);
			param.nGameOpen = Convert.ToInt32(data["nGameOpen"]);
			// The string fields go through ToString, so a number sent for one of them arrives as
			// its text form.
			param.sGameName = data["sGameName"].ToString();
			param.sStartValues = data["sStartValues"].ToString();
			param.sStartInfo = data["sStartInfo"].ToString();
			param.sAwardValues = data["sAwardValues"].ToString();
			PVPParamList.Add(param);
		}
		TriggerOnPVPParamFresh ();
	}
	
	public static void TriggerOnPVPParamFresh ()
	{
		if (PVPParamFresh != null) {
			PVPParamFresh ();
		}
	}
	

	/// <summary>
	/// The error code is passed to listeners unchanged.
	/// </summary>
	public static void TriggerOnPVPEnterLadder (int error)
	{
		if (PVPEnterLadder != null) {
			PVPEnterLadder (error);
		}
	}
}
