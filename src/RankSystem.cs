/*
 * Caches leaderboard pages and the player's own rank and credit, raising an event after each
 * update. rankData is indexed by rank type, user type and time type, each 0 or 1. SetRankData
 * appends later pages to earlier ones, and Init replaces every array.
 */
using System;
using System.Collections.Generic;

public class RankSystem
{
	public static List<object>[,,] rankData = new List<object>[2, 2, 2];
	public static int[] credit = new int[2];
	public static int[] rank = new int[4];

	//添加事件
	public delegate void OnGetRankDataEvent(int rankType, int userType, int timeType);
	public static event OnGetRankDataEvent GetRankData;

	public delegate void OnRankCallBackEvent();
	public static event OnRankCallBackEvent RankCallBack;
	//触发
	public static void TriggerOnGetRankData(int rankType, int userType, int timeType)
	{
		if(GetRankData != null){
			GetRankData(rankType, userType, timeType);
		}
	}
	
	public static void TriggerOnRankCallBack()
	{
		if(RankCallBack != null){
			RankCallBack();
		}
	}

	public static void Init()
	{
		rankData = new List<object>[2, 2, 2];
		credit = new int[2];
		rank = new int[4];
	}

	public static void SetRankData(int rankType, int userType, int timeType, List<object> datas)
	{
		if (rankData[rankType, userType, timeType] == null) {
			rankData[rankType, userType, timeType] = datas;
		} else {
			rankData[rankType, userType, timeType].AddRange(datas);
		}
		TriggerOnGetRankData (rankType, userType, timeType);
	}

	public static void SetRankCallBack(int rankType, int userType,string param)
	{
		string[] temp = param.Split(new char[]{','});
		// rank has four slots at rankType + userType*2, stored one-based: param "4,x,120" with
		// rankType 1 and userType 0 sets rank[1] to 5 and credit[1] to 120.
		rank [rankType + (userType * 2)] = int.Parse (temp [0]) + 1;
		if (userType == 0) {
			credit[rankType] = int.Parse(temp[2]);
		}
		TriggerOnRankCallBack ();
	}
	
}
