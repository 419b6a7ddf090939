/*
 * Receives account-level server events and copies each value into the client's global state or
 * forwards it to the matching UI or system. InstallEvents binds plug-in event names to same-named
 * methods; the set* handlers get the new and old property values as objects, and most convert the
 * current value with Convert.ToInt32 and ignore the old one. onFirstLogin marks login success,
 * loads or initialises account data according to its flag, and then starts loading the next scene.
 */
using UnityEngine;
using KBEngine;
using System.Collections.Generic;
using System;

public class KBEPlayer : KBEBase
{
	/// <summary>
	/// False only after an onUpdatePayState of 0; any other state sets it.
	/// </summary>
	public bool PayFlag = false;

	public KBEPlayer ()
	{
	}

	public override void InstallEvents ()
	{
		KBEngine.Event.registerOut("onFirstLogin",this,"onFirstLogin");
		KBEngine.Event.registerOut("onLoginFailed",this,"onLoginFailed");
		KBEngine.Event.registerOut("setGold",this,"setGold");
		KBEngine.Event.registerOut("setDiamond",this,"setDiamond");
		KBEngine.Event.registerOut("setEnergy",this,"setEnergy");
		KBEngine.Event.registerOut("setEnergyCd",this,"setEnergyCd");
		KBEngine.Event.registerOut("setLevel",this,"setLevel");
		KBEngine.Event.registerOut("setExp",this,"setExp");
		KBEngine.Event.registerOut("setPvpCredit",this,"setPvpCredit");
		KBEngine.Event.registerOut("onUseItem",this,"onUseItem");
		KBEngine.Event.registerOut("onTaskInfo",this,"onTaskInfo");
		KBEngine.Event.registerOut("onSpecialData",this,"onSpecialData");
		KBEngine.Event.registerOut("onSelectItem",this,"onSelectItem");
		KBEngine.Event.registerOut("onCurrentTime",this,"onCurrentTime");
		KBEngine.Event.registerOut("onShowText",this,"onShowText");
		KBEngine.Event.registerOut("onShowTextID",this,"onShowTextID");
		KBEngine.Event.registerOut ("onPvpAllGameParam", this, "onPvpAllGameParam");
		KBEngine.Event.registerOut ("onPvpStartFailure", this, "onPvpStartFailure");
		KBEngine.Event.registerOut ("onUpdatePayState", this, "onUpdatePayState");
		KBEngine.Event.registerOut ("onAccountMoreInfo", this, "onAccountMoreInfo");
		KBEngine.Event.registerOut ("onUseEvent", this, "onUseEvent");
		KBEngine.Event.registerOut ("onUpdateVersion", this, "onUpdateVersion");
		KBEngine.Event.registerOut("onGameModuleState", this, "onGameModuleState");
		KBEngine.Event.registerOut("setChargeItem", this, "setChargeItem");

		KBEngine.Event.registerOut("setSkillSlotExFlag", this, "setSkillSlotExFlag");
		KBEngine.Event.registerOut("setMonthCard", this, "setMonthCard");
		KBEngine.Event.registerOut("setChargeSum", this, "setChargeSum");

	}


	

	/// <summary>
	/// Login success is shown first for any flag; flag 0 loads first-checkpoint, role and task data
	/// and runs Init, flag 1 runs mInit, and every flag ends by starting the next scene load.
	/// </summary>
	public void onFirstLogin(int flag)
	{
		UILogin.instance.SetLoggedState (UILogin.UILoginState.LoginSuccess, -1);

		if(flag == 0)
		{
			// 加载主推关卡动态数据
			LoadingSaveData.GetInstance ().LoadingFristCheckPointDynamicData ();
			//加载角色动态数据
			LoadingSaveData.GetInstance ().LoadingroleDynamicData (0);

			// 角色账户信息
			AccountInformation.Instance.Init();

			//加载每日与成长任务
			LoadingSaveData.GetInstance().LoadingDailyTask();
			LoadingSaveData.GetInstance().LoadingGrowthTask();
		}
		
		if(flag == 1)
		{
			AccountInformation.Instance.mInit();

		}
		(MonoSingleton<KBEMgr>.Instance as KBEMgr).StartLoadNextSence ();
	}
	
	public void setGold(object current, object old)
	{
		AccountInformation.Instance.svrCoin = Convert.ToInt32(current);
	}
	
	public void setDiamond(object current, object old)
	{
		AccountInformation.Instance.svrDiamond = Convert.ToInt32(current);
	}
	
	public void setEnergy(object current, object old)
	{
		AccountInformation.Instance.Energy = Convert.ToInt32(current);
	}
	
	public void setEnergyCd(object current, object old)
	{
		AccountInformation.Instance.EnergyCd = Convert.ToInt32(current);
	}
	
	public void setLevel(object current, object old)
	{
		// Fires level-up only on a rise: 4 to 5 triggers it, 5 to 5 does not.
		if (Convert.ToInt32 (current) > Convert.ToInt32 (old)) {
			PVPEndStat.TriggerOnLevelUp ();
		}
	}
	
	public void setExp(object current, object old)
	{
	}
	
	public void setPvpCredit(object current, object old)
	{
	}

	public void setChargeItem(object current, object old)
	{
		// The as cast passes null when the value is not a string.
		ShopDataSystem.onChargeItem(current as string);
	}

	public void setChargeSum(object current, object old)
	{
		ShopDataSystem.onChargeSum(Convert.ToInt32(current));
	}

	public void setSkillSlotExFlag(object current, object old)
	{
		// Only exactly 1 enables the extra skill slot; any other value disables it.
		if(Convert.ToInt32(current) == 1)
		{
			GlobalData.SkillSlotExFlag = true;
		}
		else
		{
			GlobalData.SkillSlotExFlag = false;
		}
	}

	public void setMonthCard(object current, object old)
	{
		Debug.Log(string.Format("setMonthCard current : {0}", Convert.ToInt32(current)));
	}

	public void onUseItem(int flag, int id)
	{
	}
	
	/// <summary>
	/// Each list is handled on its own: an empty string loads it locally, otherwise the server
	/// string is applied.
	/// </summary>
	public void onTaskInfo(string dailyTask, string growTask)
	{
		if(dailyTask == string.Empty)
		{
			LoadingSaveData.GetInstance ().LoadingDailyTask();
		}
		else
		{
			LoadingSaveData.GetInstance ().SetDailyTask(dailyTask);
		}
		if(growTask == string.Empty)
		{
			LoadingSaveData.GetInstance ().LoadingGrowthTask();
		}
		else
		{
			LoadingSaveData.GetInstance().SetGrowthTask(growTask);
		}

	}
	
	/// <summary>
	/// The plug-in's event for a login the server refused; the code is the server's error code.
	/// </summary>
	public void onLoginFailed(int failedcode)
	{
		UILogin.instance.SetLoggedState (UILogin.UILoginState.LoginFailure, failedcode);
	}

	public void onSpecialData(string info)
	{
		// An empty string leaves the special data unchanged.
		if(info != string.Empty)
		{
			AccountInformation.Instance.SetSpecialData(info);
		}
	}
	
	public void onSelectItem(int characterIndex, int mountIndex)
	{

		//角色与坐骑序号
		GlobalData.RoleTypeNum = characterIndex;
		GlobalData.PetNum = mountIndex;

	}
	
	public void onCurrentTime(int time)
	{
		(MonoSingleton<KBEMgr>.Instance as KBEMgr).NetTime = time;
	}
	
	public void onShowTextID(int style, int id)
	{
		// Only style 1 with ids 735, 736 or 737 shows a hint; anything else is ignored.
		if (style == 1) {
			if (id == 735) {
				//领取和赠送礼物成功
				UIHintManager.instance.CreateHint ("领取和赠送礼物成功！");
			} else if (id == 736) {
				UIHintManager.instance.CreateHint ("领取成功，与对方不是好友，回赠礼物失败！");
			} else if (id == 737) {
				UIHintManager.instance.CreateHint ("领取成功，当日已赠送过，赠送失败！");
			} 
		}
	}
	
	public void onShowText(int channel, string sender, string message)
	{
		// sender is "name,id"; world messages use both parts, room messages only the id; channels
		// 5 and 6 append to the rolling lists before triggering them, and other channels are
		// dropped.
		if (channel == 2) {
			string[] tmpWords = sender.Split(',');
			ChatSystem.onReceiveMessageFromWorld(long.Parse(tmpWords[1]), tmpWords[0], message);
		}
		else if(channel == 4)
		{
			string[] tmpWords = sender.Split(',');
			ChatSystem.onReceiveMessageFromRoom(long.Parse(tmpWords[1]), message);
		}
		else if (channel == 5) {
			RollingMgr.msgList.Add (message);
			RollingMgr.TriggerOnRollingMsg (message);
		} else if (channel == 6) {
			RollingMgr.msg2List.Add (message);
			RollingMgr.TriggerOnRolling2Msg (message);
		}
	}

	public void onPvpAllGameParam(List<object> pvpGameList)
	{
		PVPSystem.SetPVPAllGameParam (pvpGameList);
	}

	public void onPvpStartFailure(int nError)
	{
		PVPSystem.TriggerOnPVPEnterLadder (nError);
	}

	public void onUpdatePayState(int state)
	{

		if(state == 0)
		{
			PayFlag = false;
		}
		else
		{
			PayFlag = true;
		}

	}

	public void onAccountMoreInfo(Dictionary<string, object> accountInfo)
	{
		ShowPlayerInfoMgr.TriggerOnGetPalyerInfo (accountInfo);
	}

	public void onUseEvent(string eventID, int flag, int orderID, string param)
	{
		Debug.Log ("eventID : " + eventID + ", flag : " + flag + ", orderID : " + orderID + ", param : " + param);
		SvrEventReceiver.GetEvent (eventID, flag, orderID, param);
	}

	public void onUpdateVersion()
	{
		MonoSingleton<LORVOTEC>.Instance.QueryUpdate ();
	}

	public void onGetTripTime(float time)
	{
		// Seconds become whole milliseconds, truncated: 0.1234 gives 123.
		GlobalData.NetTripTime = (int)(time * 1000);
	}

	public void onGameModuleState(int nGameModule, int nState, string sReason)
	{
		Debuger.Log("onGameModuleState module : " + nGameModule + ", nState : " + nState + ", sReason : " + sReason);
		// Module numbers are 1-based while SYSONOFF is 0-based: module 1 maps to (SYSONOFF)0.
		SysStateMgr.SetState((SYSONOFF)(nGameModule - 1), nState);
	}
}
