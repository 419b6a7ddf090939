/*
 * Tracks the player's active activities in five index-aligned lists: raw activity data, ID, type,
 * state and a per-user progress dictionary. onActivityInfoReq rebuilds all five from the server
 * and keeps only entries whose state is 0. Local updates find an activity by type, change its user
 * data and send the whole record back through KBEMgr.reqUpdateActivityData. ReceiveSvrFreshData
 * replaces a record by ID and raises SvrFreshData. Init empties every list.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 丰富玩法系统<份花生系统>
/// </summary>
public class PrmDataSystem
{
	/// <summary>
	/// The name of a type doubles as the key inside its user-data dictionary, so type 2 reads and
	/// writes the key "buyDiamondValue".
	/// </summary>
	enum PrmProgressKey
	{
		signIn = 0,						//每日签到
		loginArr = 1,					//登陆奖
		buyDiamondValue,				//购钻
		giveGiftValue,					//赠送礼物
		contentValue,					//内容分享
		getFirstValue,					//首次赞
		addGroup,						//加入组织
		question,						//题库
		firstCharge,					//首充
		onePay,							//单笔充值
		monthCard,						//月卡
	}

	/// <summary>
	/// All five lists share indexes, so any add or removal must touch every one of them together.
	/// </summary>
	private static List<Dictionary<string, object>> prmList     = new List<Dictionary<string, object>>();
	private static List<long>                     prmIDList   = new List<long> ();
	private static List<int>                      prmTypeList = new List<int> ();
	private static List<int>                      prmStateList = new List<int> ();
	private static List<Dictionary<string, object>> prmUserDataList     = new List<Dictionary<string, object>>();

	//添加事件
	//1.玩法数据更新
	public delegate void OnUpdatePrmDataEvent(int prmType, float newData);
	public static event OnUpdatePrmDataEvent UpdatePrmData;

	//4.服务端数据刷新
	public delegate void OnSvrFreshDataEvent(long prmID, Dictionary<string, object> userData);
	public static event OnSvrFreshDataEvent SvrFreshData;
	
	//触发
	//1.数据刷新
	public static void TriggerPrmDataUpdate(int prmType, float newData)
	{
		// Local data is updated and sent to the server before listeners are told.
		FreshUserProgressData (prmType, newData);
		if (UpdatePrmData != null) {
			UpdatePrmData(prmType, newData);
		}
	}

	public static void Init () 
	{
		prmList.Clear ();
		prmIDList.Clear ();
		prmTypeList.Clear ();
		prmStateList.Clear ();
		prmUserDataList.Clear ();
	}

	//更新本地数据 
	public static void FreshUserProgressData (int prmType, float value)
	{
		// Lookups use the first activity with this type, so if two activities share a type only
		// the first is changed.
		string key = ((PrmProgressKey)prmType).ToString ();
		if (prmTypeList.Contains(prmType)) {
			// The stored value is parsed from its text form and the increment added, so a stored 3
			// plus a value of 2 writes 5 back as a float; the key must already exist.
			float prmValue = float.Parse (prmUserDataList [prmTypeList.IndexOf (prmType)] [key].ToString ());
			prmValue += value;

			int index = prmTypeList.IndexOf(prmType);
			prmUserDataList[index][key] = prmValue;
			// The updated record is serialized to JSON and sent with the activity's ID and its
			// current state.
			MonoSingleton<KBEMgr>.Instance.reqUpdateActivityData(prmIDList[index], prmStateList[index], Json.Serialize(prmUserDataList[index]));
		}
	}

	public static void FreshUserOtherData (int prmType, string key, object value)
	{
		if (prmTypeList.Contains(prmType)) {
			int index = prmTypeList.IndexOf(prmType);
			prmUserDataList[index][key] = value;
			MonoSingleton<KBEMgr>.Instance.reqUpdateActivityData(prmIDList[index], prmStateList[index], Json.Serialize(prmUserDataList[index]));
		}
	}
	
	/// <summary>
	/// This changes only the local state; nothing is sent to the server.
	/// </summary>
	public static void FreshPrmStatedate (int prmType, int prmState)
	{
		if (prmTypeList.Contains(prmType)) {
			prmStateList[prmTypeList.IndexOf(prmType)] = prmState;
		}
	}

	public static void TriggerSvrFreshData (long prmID, Dictionary<string, object> userData)
	{
		if(SvrFreshData != null) {
			SvrFreshData(prmID, userData);
		}
	}

	public static void ReceiveSvrFreshData (long prmID, int prmState, string userData)
	{
		if (prmIDList.Contains(prmID)) {
			int index = prmIDList.IndexOf (prmID);
			prmStateList[index] = prmState;
			// The server's JSON replaces the whole user dictionary; a payload that is not a JSON
			// object makes the as-cast store null.
			prmUserDataList [index] = Json.Deserialize (userData) as Dictionary <string, object>;
			TriggerSvrFreshData (prmID, prmUserDataList[index]);
		}
	}

	public static bool ExistPrmType (int prmType)
	{
		return prmTypeList.Contains (prmType);
	}

	/// <summary>
	/// These getters return the live lists, not copies, so a caller that edits them changes this
	/// system's state.
	/// </summary>
	public static List<Dictionary<string, object>> GetPrmList ()
	{
		return prmList;
	}

	public static List<int> GetPrmTypeList ()
	{
		return prmTypeList;
	}
	public static List<Dictionary<string, object>> GetPrmUserDataList ()
	{
		return prmUserDataList;
	}

	public static void onActivityInfoReq (List<object> prmData) 
	{
		prmList.Clear ();
		prmIDList.Clear ();
		prmTypeList.Clear ();
		prmStateList.Clear ();
		prmUserDataList.Clear ();

		for (int i = 0; i < prmData.Count; i++) {
			Dictionary<string,object> activity = prmData[i] as Dictionary<string,object>;
			long prmID = Convert.ToInt64 (activity["id"]);
			int prmState = Convert.ToInt32 (activity["state"]);
			int prmType = Convert.ToInt32 (activity["type"]);
			// Activities in any other state are left out of all five lists.
			if (prmState == 0) {
				prmList.Add (activity);
				prmIDList.Add (prmID);
				prmTypeList.Add (prmType);
				prmStateList.Add (prmState);
				prmUserDataList.Add (Json.Deserialize( activity["userData"].ToString()) as Dictionary<string, object>);
			}
		}
	}
}
