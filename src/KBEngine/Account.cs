/*
 * Client-side account entity for the KBEngine plug-in. The req* methods pack their arguments into
 * an object array and send them to the server entity as a remote call: reqTriggerEvent uses
 * cellCall and every other sender uses baseCall. The on* methods are entry points the plug-in
 * invokes when the server calls the client, and most forward their arguments unchanged as
 * out-events through Event.fireOut. Array payloads arrive as dictionaries and are unwrapped to
 * their "values" list before firing. The set_* methods are property-change callbacks that read the
 * new value with getDefinedProperty and receive the old one as an argument.
 */
namespace KBEngine 
{
  	using System;
	using System.Collections.Generic; 
	using UnityEngine; 
	using MiniJSON;
	
	/// <summary>
	/// baseCall, cellCall, isPlayer, getDefinedProperty and id are used here without being defined
	/// in this class, so they come from Entity.
	/// </summary>
	public class Account : Entity
	{
        public string PlayerName;
        public uint PlayerLevel;
        public uint Coin;
        public uint Diamond;
        public ServerPlayerData playerData;
        /// <summary>
        /// GameSystem reads this flag on the local player's account to choose between showing
        /// another player's join at once and queueing it.
        /// </summary>
        public bool IsReady = false;
        public int RankID = -1;
        /// <summary>
        /// Stays -1 until GameSystem stores the plot of a join it has to queue, so the join can be
        /// replayed later with the same plot.
        /// </summary>
        public int PlotID = -1;

        Dictionary<string, object> playerMotion = new Dictionary<string, object>();
        Dictionary<string, object> mKillInfo = new Dictionary<string, object>();
        public Account()
		{
		}
		
		public override void __init__()
		{
		}

        //接受当前服务器版本
        public void onAccountInfo(string serverVersion)
        {
            Dbg.DEBUG_MSG("Account::onAccountInfo serverVersion : " + serverVersion);
            // Listeners of onLoginSuccessfully receive four values in this order: the app's
            // entity_uuid, this entity's id, the version string, and the account itself.
            Event.fireOut("onLoginSuccessfully", new object[] { KBEngineApp.app.entity_uuid, id, serverVersion, this });
        }

        //请求更改玩家名字
        public void reqUpdatePlayerName(String name)
        {
            baseCall("reqUpdatePlayerName", new object[] { name });
        }

        public override void onEnterWorld()
        {
            // Calling the base first keeps the plug-in's own enter-world handling in place before
            // any player-specific step.
            base.onEnterWorld();
            if (isPlayer())
            {
            }
        }

        public override void onEnterSpace()
        {
            base.onEnterSpace();
        }

        public void reqUseEvent(string fromID, Int32 orderID, string param)
        {
            baseCall("reqUseEvent", new object[] { fromID, orderID, param });
        }

        public void onUseEvent(string fromID, Int32 flag, Int32 orderID, string param)
        {
            Event.fireOut("onUseEvent", new object[] { fromID, flag, orderID, param });
        }

        public void onGetTripTime(float time)
        {
            // Both values are the received number times 1000. For example, 0.125 becomes the
            // string "125" shown by HUDFPS and the int 125, and the int cast drops any fraction
            // (45.6 becomes 45). reqTriggerEvent later parses the string back.
            HUDFPS.TripTime = (time * 1000).ToString();
            GlobalData.NetTripTime = (int)(time * 1000);
        }

        public void reqCurrentTime()
        {
            baseCall("reqCurrentTime", new object[] { });
        }

        public void onCurrentTime(uint time)
        {
            // Convert.ToInt32 throws OverflowException for values above Int32.MaxValue, so
            // listeners always receive an int.
            Event.fireOut("onCurrentTime", new object[] { Convert.ToInt32(time)});
        }

        public void onShowMessage(string message)
        {
           
        }

        public void reqAppDownLoadLink(int systype, int vertype)
        {
            baseCall("reqAppDownLoadLink", new object[] { systype, vertype });
        }

        public void onAppDownLoadLink(string downloadlink)
        {
            Event.fireOut("onAppDownLoadLink", new object[] { downloadlink });
        }
        public void reqClearData()
        {
            baseCall("reqClearData", new object[] {  });
        }

        public void onShowTextID(int style,int id)
        {
            Event.fireOut("onShowTextID", new object[] { style, id });
        }

        public void reqLogout()
        {
            Dbg.DEBUG_MSG("Account.reqLogout");
            baseCall("reqLogout", new object[] { });
        }

        public void onUpdateVersion()
        {
            Dbg.DEBUG_MSG("onUpdateVersion");
            Event.fireOut("onUpdateVersion", new object[] {  });
        }

        public void onGameModuleState(int nGameModule, int nState, string sReason)
        {
            Dbg.DEBUG_MSG("onGameModuleState module : " + nGameModule + ", nState : "+ nState + ", sReason : " + sReason);
            Event.fireOut("onGameModuleState", new object[] {  nGameModule, nState, sReason });
        }
        public void reqSendMailAll(string title,string name, string text, string fromname, string attachment)
        {
            // The four text fields go through ToUnicodeString before sending, but the attachment
            // is passed as given. The server method name is sendMailAll, which differs from the C#
            // name.
            baseCall("sendMailAll", new object[] { title.ToUnicodeString(), name.ToUnicodeString(), text.ToUnicodeString(), fromname.ToUnicodeString(), attachment});
        }

        public void reqMailRead(Int64 mailid)
        {
            baseCall("reqMailRead", new object[] { mailid });
        }

        public void onMailReadReq(Dictionary<string, object> mail,UInt16 errorcode)
        {
            // The UInt16 errorcode is widened to int only for the log; listeners receive the
            // original UInt16.
            Debuger.Log("errorcode : " + Convert.ToInt32(errorcode));
            Event.fireOut("onMailReadReq", new object[] { mail, errorcode });
        }

        public void onReveiveMailResp(Dictionary<string, object> mail)
        {
            // MiniJSON serializes the mail only for the log line; the dictionary itself is what
            // gets fired.
            Debuger.Log("mail : " + Json.Serialize(mail));
            Event.fireOut("onReveiveMailResp", new object[] { mail });
        }

        public void onMailInfoReq(Dictionary<string, object> mails)
        {
            // The dictionary indexer throws KeyNotFoundException if "values" is absent. The as
            // cast gives null instead of throwing if the entry is not a List<object>, so listeners
            // receive either the list or null.
            List<object> tmp = mails["values"] as List<object>;
            Event.fireOut("onMailInfoReq", new object[] { tmp });
        }

        public void addActivity(Int32 atype, string name, string title, string text, Int32 time, Int32 timeout, string data, string userdata)
        {
            // Each argument is narrowed before sending. atype must fit Int16 (-32768 to 32767),
            // and time and timeout must not be negative; otherwise Convert throws
            // OverflowException and nothing is sent. The server method is addActivitys.
            baseCall("addActivitys", new object[] { Convert.ToInt16(atype), name.ToUnicodeString(), title.ToUnicodeString(), text.ToUnicodeString(), Convert.ToUInt32(time), Convert.ToUInt32(timeout), data, userdata });
        }

        public void onActivityInfoReq(Dictionary<string, object> activitys)
        {
            List<object> tmp = activitys["values"] as List<object>;
            // Count is read before firing, so a payload whose "values" is not a list stops here
            // with a NullReferenceException instead of reaching listeners.
            Debuger.Log("activity count " + tmp.Count);
            Event.fireOut("onActivityInfoReq", new object[] { tmp });
        }

        public void reqUpdateActivityData(Int64 aid, Int32 state, string userdata)
        {
            baseCall("reqUpdateActivityData", new object[] { aid, state, userdata });
        }

        public void onUpdateActivityData(Int64 activityID, Int32 errorcode)
        {
            Debuger.Log("activityID " + activityID + ", errorcode : " + errorcode);
            Event.fireOut("onUpdateActivityData", new object[] { Convert.ToInt64(activityID), errorcode});
        }

        public void onActivitysInfo(Int64 activityID, Int32 state,string userdata)
        {
            Debug.Log("onActivitysInfo : " + activityID + ", state : " + state + ", userdata : " + userdata);
            Event.fireOut("onActivitysInfo", new object[] { activityID, state, userdata });
        }

        public void reqUpdateCharacterInfo(Int32 id, string info)
        {
            baseCall("reqUpdateCharacterInfo", new object[] { id, info });
        }

        public void onCharacterList(Dictionary<string, object> characters)
        {
            // Uses the same "values" unwrapping as onMailInfoReq.
            List<object> tmp = characters["values"] as List<object>;
            Event.fireOut("onCharacterList", new object[] { tmp });
        }

        public void reqUpdateMountInfo(Int32 id, string info)
        {
            baseCall("reqUpdateMountInfo", new object[] { id, info });
        }

        public void onMountList(Dictionary<string, object> mounts)
        {
            // Uses the same "values" unwrapping; listeners receive the bare list.
            List<object> tmp = mounts["values"] as List<object>;
            Event.fireOut("onMountList", new object[] { tmp });
        }

        public void reqUpdateMountEggs(string info)
        {
            baseCall("reqUpdateMountEggs", new object[] { info});
        }

        public void onMountEggsList(string info)
        {
            Event.fireOut("onMountEggsList", new object[] { info});
        }

        public void reqUpdateCostumeInfo(Int32 type, Int32 id, Int32 info)
        {
            baseCall("reqUpdateCostumeInfo", new object[] { type, id, info });
        }

        public void onCostumeList(Dictionary<string, object> costumes)
        {
            // Uses the same "values" unwrapping as the character and mount lists.
            List<object> tmp = costumes["values"] as List<object>;
            Event.fireOut("onCostumeList", new object[] { tmp });
        }

        /*
         -- 在Account中定义的属性名称设置的回调，可在此进行不同属性分发
        -- 可以在py中额外定义各种属性的set_方法 强制进行属性分发。
        -- 也可以全部都在此分发。
        */
        public virtual void set_name(object old)
        {
        }

        public virtual void set_headImg(object old)
        {

        }

        public virtual void set_signature(object old)
        {

        }
        public virtual void set_level(object old)
        {
             // current is read after the change, while old arrives as the argument. setLevel fires
             // them as (current, old), and the onGold-style pushes further down use the same
             // two-slot order.
             object current = getDefinedProperty("level");
            Dbg.DEBUG_MSG("set_level old : " + old.ToString() + ", current : " + current.ToString());
            Event.fireOut("setLevel", new object[] { current, old });
        }

        public virtual void set_exp(object old)
        {
            // setExp follows the same (current, old) order as setLevel.
            object current = getDefinedProperty("exp");
            Event.fireOut("setExp", new object[] { current, old });

        }

        public virtual void set_energy(object old)
        {
            object current = getDefinedProperty("energy");
        }

        public virtual void set_energyCd(object old)
        {
            object current = getDefinedProperty("energyCd");
        }

        public virtual void set_gold(object old)
        {
            object current = getDefinedProperty("gold");
            // This callback only logs; the setGold event is fired by onGold, not here.
            Dbg.DEBUG_MSG("gold  old : " + old.ToString() + ", current : " + current.ToString());
        }

        public virtual void set_diamond(object old)
        {
            object current = getDefinedProperty("diamond");
        }

        public virtual void set_pvpCredit(object old)
        {
            object current = getDefinedProperty("pvpCredit");
            // setPvpCredit follows the (current, old) order used by setLevel and setExp.
            Event.fireOut("setPvpCredit", new object[] { current, old });
        }

        public virtual void set_chargeItem(object old)
        {
            object current = getDefinedProperty("chargeItem");
        }

        public virtual void set_skillSlotExFlag(object old)
        {
            object current = getDefinedProperty("skillSlotExFlag");
        }

        public virtual void set_monthCard(object old)
        {
            object current = getDefinedProperty("monthCard");
        }

        public void onFirstLogin(Int32 flag)
        {
            Event.fireOut("onFirstLogin", new object[] { flag});
        }

        public void reqSetAge(Int32 value)
        {
            baseCall("reqSetAge", new object[] { value });
        }

        public void reqUpdatePlayerInfo(string name,Int32 gender, string city)
        {
            baseCall("reqUpdatePlayerInfo", new object[] { name, gender, city });
        }

        public void reqSetHeadImg(string headImg)
        {
            baseCall("reqSetHeadImg", new object[] { headImg });
        }

        public void reqSetSignature(string signature)
        {
            baseCall("reqSetSignature", new object[] { signature});
        }

        public void reqUseGold(Int32 value, Int32 final)
        {
            baseCall("reqUseGold", new object[] { value, final });
        }

        public void reqUseDiamond(Int32 value, Int32 final)
        {
            baseCall("reqUseDiamond", new object[] { value, final });
        }

        public void reqUseEnergy(Int32 value, Int32 final, Int32 fromID)
        {
            baseCall("reqUseEnergy", new object[] { value, final, fromID });
        }

        public void reqAddExp(Int32 value, Int32 final)
        {
            baseCall("reqAddExp", new object[] { value, final });
        }

        public void reqAddPvpCredit(Int32 value, Int32 final)
        {
            baseCall("reqAddPvpCredit", new object[] { value, final });
        }

        public void reqAddCupNum(Int32 value, Int32 final)
        {
            baseCall("reqAddCupNum", new object[] { value, final });
        }

        public void reqUpdateSelectedItem(Int32 type, Int32 id)
        {
            baseCall("reqUpdateSelectedItem", new object[] {type, id});
        }

        public void onUseItem(Int32 flag, Int32 id)
        {
            Event.fireOut("onUseItem", new object[] { flag, id });
        }

        public void reqUpdateTaskInfo(Int32 cid, string info)
        {
            baseCall("reqUpdateTaskInfo", new object[] { cid, info });
        }

        public void onTaskInfo(string dailyTask, string growTask)
        {
            Event.fireOut("onTaskInfo", new object[] { dailyTask, growTask });
        }

        public void reqSpecialData(string info)
        {
            baseCall("reqSpecialData", new object[] { info });
        }
        public void onSpecialData(string info)
        {
            Event.fireOut("onSpecialData", new object[] { info});
        }

        public void onSelectItem(Int32 characterIndex, Int32 mountIndex)
        {
            Event.fireOut("onSelectItem", new object[] { characterIndex, mountIndex });
        }

        public void reqSendMessage(Int32 channel, Int64 dbid, string message)
        {
            baseCall("reqSendMessage", new object[] { channel, dbid, message});
        }

        public void onShowText(Int32 channel, string sender, string message)
        {
            Event.fireOut("onShowText", new object[] { channel, sender, message });
        }

        public void onUpdatePayState(Int32 state)
        {
            Event.fireOut("onUpdatePayState", new object[] { state });
        }
        public void reqGetAccountInfoByIDorName(Int32 msgID, Int64 dbid, string name)
        {
            // dbid is sent as its decimal string, whereas the other senders here pass Int64 ids as
            // numbers.
            baseCall("reqGetAccountInfoByIDorName", new object[] { msgID, dbid.ToString(), name });
        }

        public void onAccountMoreInfo(Dictionary<string, object> accountInfo)
        {
            Event.fireOut("onAccountMoreInfo", new object[] { accountInfo });
        }

        public void reqFriendAdd(Int64 dbid)
        {
            baseCall("reqFriendAdd", new object[] { dbid });
        }


        //=====================好友相关===================

        public void onFriendRecvBeAddResp(Dictionary<string, object> resp)
        {
            // Friend payloads use the same "values" unwrapping as the mail list.
            List<object> tmp = resp["values"] as List<object>;
            Event.fireOut("onFriendRecvBeAddResp", new object[] { tmp });
        }

        public void reqFriendAccept(Int64 dbid)
        {
            baseCall("reqFriendAccept", new object[] { dbid });
        }

        public void onFriendAcceptResp(Int64 dbid, Int32 error)
        {
            Event.fireOut("onFriendAcceptResp", new object[] { dbid, error });
        }
        public void reqFriendReject(Int64 dbid)
        {
            baseCall("reqFriendReject", new object[] { dbid });
        }

        public void onFriendListResp(Dictionary<string, object> friends, Int32 error)
        {
            // The error code is fired alongside the unwrapped list, list first.
            List<object> tmp = friends["values"] as List<object>;
            Event.fireOut("onFriendListResp", new object[] { tmp, error});
        }

        public void onFriendListRemoveResp(Int64 dbid)
        {
            Event.fireOut("onFriendListRemoveResp", new object[] {dbid});
        }

        public void onFriendListAddResp(Dictionary<string, object> friends, Int32 error)
        {

            List<object> tmp = friends["values"] as List<object>;
            Event.fireOut("onFriendListAddResp", new object[] { tmp, error });
        }

        public void reqFriendDel(Int64 dbid)
        {
            baseCall("reqFriendDel", new object[] {  dbid });
        }

        public void onFriendDelResp(Int64 dbid, Int32 error)
        {
            Event.fireOut("onFriendDelResp", new object[] { dbid, error});
        }

        public void onFriendStatus(Int64 dbid, Int32 state)
        {
            Event.fireOut("onFriendStatus", new object[] { dbid, state });
        }

        public void onFriendStatusEx(Int64 dbid, Int32 state, Int32 offlineTime)
        {
            Event.fireOut("onFriendStatusEx", new object[] { dbid, state, offlineTime });
        }

        public void reqFriendSendNote(Int64 dbid,string text)
        {
            // The note text goes through ToUnicodeString before sending, like the mail and
            // activity text fields.
            baseCall("reqFriendSendNote", new object[] { dbid, text.ToUnicodeString() });
        }

        public void onFriendSendNoteResp(Int32 error)
        {
            Event.fireOut("onFriendSendNoteResp", new object[] { error });
        }

        public void reqFriendReadNote(Int64 dbid)
        {
            baseCall("reqFriendReadNote", new object[] { dbid });
        }

        public void onFriendRecvNoteResp(Dictionary<string, object> note)
        {
            Event.fireOut("onFriendRecvNoteResp", new object[] { note});
        }

        public void reqFriendResearch(Int64 dbid, string name)
        {
            // Only the name goes through ToUnicodeString; dbid is sent as a number.
            baseCall("reqFriendResearch", new object[] { dbid, name.ToUnicodeString() });
        }

        public void onFriendResearchReqResp(Dictionary<string, object> items)
        {
            List<object> tmp = items["values"] as List<object>;
            Event.fireOut("onFriendResearchReqResp", new object[] { tmp });
        }

        public void reqFriendBless(Int64 dbid)
        {
            baseCall("reqFriendBless", new object[] { dbid });
        }

        public void reqLeaveGameScene()
        {
            baseCall("reqLeaveGameScene", new object[] { });
        }

        public void reqTriggerEvent(int eventID, int botID, int flag, string param)
        {
            // The fifth argument is HUDFPS.TripTime parsed back to a float, which is the
            // times-1000 value stored by onGetTripTime ("125" becomes 125f). float.Parse throws
            // FormatException if the string is not a number, and then nothing is sent.
            cellCall("reqTriggerEvent", new object[] { eventID, botID, flag, param, float.Parse(HUDFPS.TripTime) });
        }

        public void onTriggerEvent(int eventID, int botID, string param, float time)
        {

            // this is added as the first element so listeners can tell which account the event
            // belongs to. The remaining arguments follow in the order received.
            Event.fireOut("onTriggerEvent", new object[] { this, eventID, botID, param, time });
        }

        public void reqTriggerRoomEvent(int eventID, int botID, int flag, string param, int onlyID)
        {
            // This room variant goes through baseCall and carries onlyID in place of the trip
            // time.
            baseCall("reqTriggerRoomEvent", new object[] { eventID, botID, flag, param, onlyID});
        }

        public void onTriggerRoomEvent(int eventID, int botID, string param, int onlyID)
        {
            // As in onTriggerEvent, the account is added first, ahead of the received arguments.
            Event.fireOut("onTriggerRoomEvent", new object[] { this, eventID, botID, param, onlyID });
        }

        public void onRoomCallBack(int msgID,string param)
        {
            Event.fireOut("onRoomCallBack", new object[] { msgID, param });
        }
        public void reqEnterScene(Int32 scene, Int32 type)
        {
            baseCall("reqEnterScene", new object[] { scene, type });
        }

        public void onPvpAllGameParam(Dictionary<string, object> gameParam)
        {
            // Uses the same "values" unwrapping as the other list payloads.
            List<object> tmp = gameParam["values"] as List<object>;
            Event.fireOut("onPvpAllGameParam", new object[] { tmp });
        }

        public void onPvpStartFailure(Int32 nError)
        {
            Event.fireOut("onPvpStartFailure", new object[] { nError });
        }
        
        public void reqAddFriendToTeam(Int64 dbid)
        {
            baseCall("reqAddFriendToTeam", new object[] { dbid });
        }

        public void reqSubFriendToTeam(Int64 dbid)
        {
            baseCall("reqSubFriendToTeam", new object[] { dbid });
        }

        public void reqResFriendInvite(Int32 msgID, Int64 dbid)
        {
            baseCall("reqResFriendInvite", new object[] { msgID, dbid });
        }

        public void reqLeaveTeam(Int64 dbid)
        {
            baseCall("reqLeaveTeam", new object[] { dbid });
        }

        public void reqChangeTeamState(Int32 state)
        {
            baseCall("reqChangeTeamState", new object[] { state });
        }

        public void onFriendInvite(Dictionary<string, object> friend, Int32 error)
        {
            Event.fireOut("onFriendInvite", new object[] { friend, error });
        }

        public void onUpdateRoomPlayer(Int32 msgID, Int64 dbid, Dictionary<string, object> playerInfos)
        {
            List<object> tmp = playerInfos["values"] as List<object>;
            // msgID and dbid are fired ahead of the unwrapped player list.
            Event.fireOut("onUpdateRoomPlayer", new object[] { msgID, dbid, tmp });
        }

        public void reqMatch(Int64 dbid, Int32 status)
        {
            baseCall("reqMatch", new object[] { dbid, status });
        }

        public void reqLeavePvpTeam()
        {
            baseCall("reqLeavePvpTeam", new object[] { });
        }

        public void reqUpdateRank(Int32 rankType, Int32 score)
        {
            baseCall("reqUpdateRank", new object[] { rankType, score });
        }

        public void reqGetRankData(Int32 rankType, Int32 userType, Int32 timeType)
        {
            baseCall("reqGetRankData", new object[] { rankType, userType, timeType });
        }

        public void onGetRankData(Int32 rankType, Int32 userType, Int32 timeType, Dictionary<string, object> data)
        {
            List<object> tmp = data["values"] as List<object>;
            // The three rank selectors are fired ahead of the unwrapped list, so listeners can
            // tell which board the data belongs to.
            Event.fireOut("onGetRankData", new object[] { rankType, userType, timeType, tmp });
        }

        public void onRankCallBack(Int32 rankType, Int32 userType, Int32 timeType, string param)
        {
            Event.fireOut("onRankCallBack", new object[] { rankType, userType, timeType, param });
        }

        public void reqGetLotteryInfo(Int32 state, Int32 type, string param)
        {
            baseCall("reqGetLotteryInfo", new object[] { state, type, param});
        }

        public void onLotteryInfo(Int32 state, List<object> alowawards, List<object> amidawards, List<object> ahighawards,List<object> blowawards, List<object> bmidawards, List<object> bhighawards)
        {
            // The six reward lists already arrive as List<object>, so they are forwarded without
            // any unwrapping.
            Event.fireOut("onLotteryInfo", new object[] { state, alowawards, amidawards, ahighawards, blowawards, bmidawards, bhighawards });
        }

        public void onLotteryIntervalTime(Int32 lowTime,Int32 highTime)
        {
            Event.fireOut("onLotteryIntervalTime", new object[] { lowTime, highTime});
        }

        public void onStart()
        {
            // Despite the on prefix, onStart and onEnd send calls to the server rather than handle
            // calls from it.
            baseCall("onStart", new object[] { });
        }

        public void onEnd()
        {
            baseCall("onEnd", new object[] { });
        }

        public void reqSetKillNum(Int32 value)
        {
            // This method and the counter senders after it each send a single value to the base
            // entity, under a server method name equal to the C# name.
            baseCall("reqSetKillNum", new object[] { value });
        }

        public void reqSetDeathNum(Int32 value)
        {
            baseCall("reqSetDeathNum", new object[] { value });
        }

        public void reqSetNormalSkillNums(Int32 value)
        {
            baseCall("reqSetNormalSkillNums", new object[] { value });
        }

        public void reqSetUltimateSkillNums(Int32 value)
        {
            baseCall("reqSetUltimateSkillNums", new object[] { value});
        }

        public void reqSetMountSkillNums(Int32 value)
        {
            baseCall("reqSetMountSkillNums", new object[] { value });
        }

        public void reqMountUpgradeNums(Int32 value)
        {
            baseCall("reqMountUpgradeNums", new object[] {value});
        }

        public void reqCharacterUpgradeNums(Int32 value)
        {
            baseCall("reqCharacterUpgradeNums", new object[] {value});
        }

        public void reqUseCharacterNums(Int32 value)
        {
            baseCall("reqUseCharacterNums", new object[] { value});
        }

        public void reqUseMountNums(Int32 value)
        {
            baseCall("reqUseMountNums", new object[] {value});
        }

        public void onGold(UInt32 value)
        {
            // The value is placed in both slots to match the (current, old) shape of setLevel and
            // setExp, so current and old are equal here. The senders below follow the same
            // pattern.
            KBEngine.Event.fireOut("setGold", new object[] { value, value });
        }

        public void onDiamond(UInt32 value)
        {
            KBEngine.Event.fireOut("setDiamond", new object[] { value, value });
        }

        public void onEnergy(UInt32 value)
        {
            KBEngine.Event.fireOut("setEnergy", new object[] { value, value});
        }

        public void onEnergyCd(UInt32 value)
        {
            KBEngine.Event.fireOut("setEnergyCd", new object[] { value, value });
        }

        public void onChargeItem(string value)
        {
            // Same two-slot firing, here with a string value.
            KBEngine.Event.fireOut("setChargeItem", new object[] { value, value });
        }

        public void onChargeSum(UInt32 value)
        {
            KBEngine.Event.fireOut("setChargeSum", new object[] { value, value });
        }

        public void onSkillSlotExFlag(Int32 value)
        {
            KBEngine.Event.fireOut("setSkillSlotExFlag", new object[] { value, value });
        }

        public void onMonthCard(Int32 value)
        {
            KBEngine.Event.fireOut("setMonthCard", new object[] { value, value});
        }

        public void reqGetShoppingInfo()
        {
            baseCall("reqGetShoppingInfo", new object[] { });
        }

        public void onShoppingInfo(string diamondExchange, string goldExchange,string energyExchange, string extra)
        {
            Debug.Log("onShoppingInfo diamondExchange : " + diamondExchange);
            Event.fireOut("onShoppingInfo", new object[] { diamondExchange, goldExchange, energyExchange, extra });
        }

        public void onCharge(Int32 flag, string param,int index)
        {
            Event.fireOut("onCharge", new object[] {flag,param,index});
        }

        public void onEggsShoppingInfo(string eggsInfo)
        {
            Event.fireOut("onEggsShoppingInfo", new object[] { eggsInfo});
        }
    }
} 
