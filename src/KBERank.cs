/*
 * Passes ranking data from the server to RankSystem: full rank lists are stored as received, while
 * a rank callback is forwarded only when its timeType is 0 and otherwise dropped.
 */
using UnityEngine;
using KBEngine;
using System.Collections.Generic;

public class KBERank : KBEBase
{
	public KBERank ()
	{
	}

	public override void InstallEvents ()
	{
		KBEngine.Event.registerOut("onGetRankData", this, "onGetRankData");
		KBEngine.Event.registerOut("onRankCallBack", this, "onRankCallBack");
	}

	public void onGetRankData(int rankType, int userType, int timeType, List<object> datas)
	{
		RankSystem.SetRankData (rankType, userType, timeType, datas);
	}

	public void onRankCallBack(int rankType, int userType, int timeType, string param)
	{
		if(timeType == 0)
		{
			RankSystem.SetRankCallBack(rankType, userType, param);
		}
	}
}
