/*
 * Central client manager for the engine connection, kept as a MonoSingleton. Setup creates one
 * handler object per game area, has each register its engine callbacks, and registers the
 * manager's own disconnect callback. Outgoing requests go through thin wrappers that forward to
 * the cached Account entity and drop the call when there is none, while property getters read the
 * entity's defined properties with fallback values. After a disconnect it shows an offline
 * overlay, probes the network every frame, and retries the baseapp login for about five seconds.
 * It returns to the login scene after thirty seconds offline, after a failed relogin, or after a
 * long app pause.
 */
using System;
using System.Collections;
using UnityEngine;

public class KBEMgr : MonoSingleton<KBEMgr>
{
    /// <summary>
    /// Cached player entity; it is cleared on disconnect and after a timed-out relogin, so the
    /// Player getter fetches it again.
    /// </summary>
    private KBEngine.Account mPlayer = null;
    protected KBECharacter mCharacterSystem = null;
    protected KBECostume mCostumeSystem = null;
    protected KBEFriend mFriendSystem = null;
    protected KBEMission mMissionSystem = null;
    protected KBEMount mMountSystem = null;
    protected KBEPlayer mPlayerSystem = null;
    protected KBEPVP mPVPSystem = null;
    protected KBERank mRankSystem = null;
    protected KBEMail mMailSystem = null;
    protected KBEActivity mActivitySystem = null;
    protected KBELottery mLotterySystem = null;
    protected KBEShop mShopSystem = null;

    /// <summary>
    /// Reads the current player from the engine app on demand; if there is no entity or it is not
    /// an Account, the cast gives null and the lookup repeats on every access until it succeeds.
    /// </summary>
    public KBEngine.Account Player
    {
        get
        {
            if (mPlayer == null)
            {
                mPlayer = KBEngine.KBEngineApp.app.player() as KBEngine.Account;
            }
            return mPlayer;
        }
    }

    /// <summary>
    /// Each subsystem getter creates its handler on first access and returns that same instance
    /// afterwards, so InstallEvents and later callers share one object per area.
    /// </summary>
    public KBECharacter CharacterSystem
    {
        get
        {
            if (mCharacterSystem == null)
            {
                mCharacterSystem = new KBECharacter();
            }
            return mCharacterSystem;
        }
    }

    public KBECostume CostumeSystem
    {
        get
        {
            if (mCostumeSystem == null)
            {
                mCostumeSystem = new KBECostume();
            }
            return mCostumeSystem;
        }
    }

    public KBEFriend FriendSystem
    {
        get
        {
            if (mFriendSystem == null)
            {
                mFriendSystem = new KBEFriend();
            }
            return mFriendSystem;
        }
    }

    public KBEMission MissionSystem
    {
        get
        {
            if (mMissionSystem == null)
            {
                mMissionSystem = new KBEMission();
            }
            return mMissionSystem;
        }
    }

    public KBEMount MountSystem
    {
        get
        {
            if (mMountSystem == null)
            {
                mMountSystem = new KBEMount();
            }
            return mMountSystem;
        }
    }

    public KBEPlayer PlayerSystem
    {
        get
        {
            if (mPlayerSystem == null)
            {
                mPlayerSystem = new KBEPlayer();
            }
            return mPlayerSystem;
        }
    }

    public KBEPVP PVPSystem
    {
        get
        {
            if (mPVPSystem == null)
            {
                mPVPSystem = new KBEPVP();
            }
            return mPVPSystem;
        }
    }

    public KBERank RankSystem
    {
        get
        {
            if (mRankSystem == null)
            {
                mRankSystem = new KBERank();
            }
            return mRankSystem;
        }
    }

    public KBEMail MailSystem
    {
        get
        {
            if (mMailSystem == null)
            {
                mMailSystem = new KBEMail();
            }
            return mMailSystem;
        }
    }

    public KBEActivity ActivitySystem
    {
        get
        {
            if (mActivitySystem == null)
            {
                mActivitySystem = new KBEActivity();
            }
            return mActivitySystem;
        }
    }

    public KBELottery LotterySystem
    {
        get
        {
            if (mLotterySystem == null)
            {
                mLotterySystem = new KBELottery();
            }
            return mLotterySystem;
        }
    }

    public KBEShop ShopSystem
    {
        get
        {
            if (mShopSystem == null)
            {
                mShopSystem = new KBEShop();
            }
            return mShopSystem;
        }
    }

    public TomatoTools tomato;

    /// <summary>
    /// Whole seconds of realtimeSinceStartup recorded when NetTime was last set.
    /// </summary>
    private int PassTime = 0;
    /// <summary>
    /// Server time as last assigned through NetTime.
    /// </summary>
    private int netTime = 0;

    /// <summary>
    /// Estimates the current server time as the last set value plus the whole seconds elapsed since
    /// then. For example, set to 1000 at realtime 50.7 makes PassTime 50, and a read at realtime
    /// 62.3 gives 1000 + 62 - 50 = 1012. Both realtime readings are truncated, so the estimate can
    /// be up to a second off.
    /// </summary>
    public int NetTime
    {
        get
        {
            return netTime + (int)Time.realtimeSinceStartup - PassTime;
        }
        set
        {
            netTime = value;
            PassTime = (int)Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Must run before engine events are expected, because the handlers are only bound through
    /// InstallEvents; it also creates a new TomatoTools each time.
    /// </summary>
    public void Setup()
    {
        tomato = new TomatoTools();
        InstallEvents();
    }

    public void InstallEvents()
    {
        // Reading each property here creates the handler if needed, just before it registers its
        // callbacks.
        CharacterSystem.InstallEvents();
        CostumeSystem.InstallEvents();
        FriendSystem.InstallEvents();
        MissionSystem.InstallEvents();
        MountSystem.InstallEvents();
        PlayerSystem.InstallEvents();
        PVPSystem.InstallEvents();
        RankSystem.InstallEvents();
        MailSystem.InstallEvents();
        ActivitySystem.InstallEvents();
        LotterySystem.InstallEvents();
        ShopSystem.InstallEvents();

        // Only the disconnect event is registered under the manager itself; all other callbacks
        // belong to the handler objects.
        KBEngine.Event.registerOut("onDisableConnect", this, "onDisableConnect");
    }

    public void onDisableConnect()
    {
        Debuger.LogError("disable, disconnect.");

        // Removes the registrations made with this manager as target, so onDisableConnect stays
        // unbound until InstallEvents runs again.
        KBEngine.Event.deregisterOut(this);

        // Clearing the cache makes the next Player read ask the engine again instead of reusing
        // the old entity.
        mPlayer = null;
        //网络断开了，清空本地数据
        GlobalData.UIDataInit();

        // ShowOffline returns at once when the disconnect follows a requested logout, because
        // IsLogout is then set.
        ShowOffline();
    }

    /// <summary>
    /// Unity calls this when the object is destroyed; deregistering stops later engine events from
    /// reaching this manager.
    /// </summary>
    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    //---------------------------------------------------------------------------------------
    public void reqFriendAdd(Int64 dbid)
    {
        // Like every wrapper below that tests Player, this reads the property, which fetches the
        // entity if needed, and drops the request without notice when there is no Account.
        if (Player != null)
            Player.reqFriendAdd(dbid);
    }
    public void reqFriendAccept(Int64 dbid)
    {
        Debuger.Log("Account.reqFriendAccept");
        if (Player != null)
            Player.reqFriendAccept(dbid);
    }
    public void reqFriendReject(Int64 dbid)
    {
        if (Player != null)
            Player.reqFriendReject(dbid);
    }
    public void reqFriendDel(Int64 dbid)
    {
        if (Player != null)
            Player.reqFriendDel(dbid);
    }
    public void reqFriendSendNote(Int64 dbid, string text)
    {
        if (Player != null)
            Player.reqFriendSendNote(dbid, text);
    }
    public void reqFriendReadNote(Int64 dbid)
    {
        if (Player != null)
            Player.reqFriendReadNote(dbid);
    }
    public void reqFriendBless(Int64 dbid)
    {
        if (Player != null)
            Player.reqFriendBless(dbid);
    }
    /// <summary>
    /// dbid defaults to 0 when only a name is given.
    /// </summary>
    public void reqFriendResearch(string name, Int64 dbid = 0)
    {
        Debuger.Log("reqFriendResearch dbid " + dbid + ", name : " + name);
        if (Player != null)
            Player.reqFriendResearch(dbid, name);
    }
    public void reqTriggerRoomEvent(int eventID, int botID, int flag, string param, int onlyID)
    {
        if (Player != null)
            Player.reqTriggerRoomEvent(eventID, botID, flag, param, onlyID);
    }
    public void reqTriggerEvent(int eventID, int botID, int flag, string param)
    {
        if (Player != null)
            Player.reqTriggerEvent(eventID, botID, flag, param);
    }
    /// <summary>
    /// Type -1 reinitialises the PVP handler before the request is sent, and it does so even when
    /// there is no player to send it to.
    /// </summary>
    public void reqEnterScene(int scene, int type)
    {
        if (type == -1)
        {
            MonoSingleton<KBEMgr>.Instance.PVPSystem.Init();
        }
        if (Player != null)
            Player.reqEnterScene(scene, type);
    }

    public void reqAddFriendToTeam(Int64 dbid)
    {
        KBEngine.Dbg.DEBUG_MSG("Account.reqAddFriendToTeam dbid :" + dbid);
        if (Player != null)
            Player.reqAddFriendToTeam(dbid);
    }

    public void reqSubFriendToTeam(Int64 dbid)
    {
        if (Player != null)
            Player.reqSubFriendToTeam(dbid);
    }

    public void reqResFriendInvite(int msgID, Int64 dbid)
    {
        if (Player != null)
            Player.reqResFriendInvite(msgID, dbid);
    }

    public void reqLeaveTeam(Int64 dbid)
    {
        if (Player != null)
            Player.reqLeaveTeam(dbid);
    }

    public void reqChangeTeamState(Int32 state)
    {
        if (Player != null)
            Player.reqChangeTeamState(state);
    }

    //匹配请求(client 发消息给 server)
    public void reqMatch(Int64 dbid, Int32 status)
    {
        if (Player != null)
            Player.reqMatch(dbid, status);
    }

    public void reqLeavePvpTeam()
    {
        if (Player != null)
            Player.reqLeavePvpTeam();
    }

    public void reqLeaveGameScene()
    {
        if (Player != null)
            Player.reqLeaveGameScene();
    }

    //-----------------------------------------------------------------------------------------
    public string GetName()
    {
        // Null means no player; otherwise the raw name property goes through FromUnicodeString, as
        // in GetSignature.
        string temp = null;

        if (Player != null)
        {
            temp = Player.getDefinedProperty("name").ToString();

            //  转码
            temp = StringToUniCode.FromUnicodeString(temp);
        }
        return temp;
    }

    public Int64 GetDBID()
    {
        // -1 stands for no player. Convert.ToInt64 accepts any numeric type or numeric string, and
        // turns a null property into 0.
        Int64 temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt64(Player.getDefinedProperty("dbid"));
        }
        return temp;
    }

    public string GetHeadImg()
    {
        // Without a player this returns an empty string rather than null, and the text is returned
        // without the Unicode conversion used for the name.
        string temp = string.Empty;

        if (Player != null)
        {
            temp = Player.getDefinedProperty("headImg").ToString();
        }
        return temp;
    }

    public string GetSignature()
    {
        string temp = null;

        if (Player != null)
        {
            temp = Player.getDefinedProperty("signature").ToString();
            temp = StringToUniCode.FromUnicodeString(temp);
        }
        return temp;
    }

    public int GetGold()
    {
        // The integer getters from here on return -1 without a player; Convert.ToInt32 throws
        // OverflowException if the stored value lies outside the int range.
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("gold"));
        }
        return temp;
    }

    public int GetDiamond()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("diamond"));
        }
        return temp;
    }

    public int GetEnergy()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("energy"));
        }
        return temp;
    }

    public int GetEnergyCd()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("energyCd"));
        }
        return temp;
    }

    public int GetLevel()
    {
        int temp = -1;
        
        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("level"));
        }
        return temp;
    }

    public int GetExp()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("exp"));
        }
        return temp;
    }

    public int GetPvpCredit()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("pvpCredit"));
        }
        return temp;
    }

    public int GetAge()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("age"));
        }
        return temp;
    }

    public int GetMonthCard()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("monthCard"));
        }
        return temp;
    }

    public int GetChargeSum()
    {
        // Falls back to 0, not -1, when there is no player.
        int temp = 0;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("chargeSum"));
        }
        return temp;
    }

    public string GetChargeItem()
    {
        // The as cast gives null both when there is no player and when the stored property is not
        // a string.
        string temp = null;

        if (Player != null)
        {
            temp = Player.getDefinedProperty("chargeItem") as string;
        }
        return temp;
    }

    public int GetPermission()
    {
        int temp = -1;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("permission"));
        }
        return temp;
    }

    //技能槽是否开启2号位置
    public int GetSkillSlotExFlag()
    {
        // Falls back to 0 when there is no player.
        int temp = 0;

        if (Player != null)
        {
            temp = Convert.ToInt32(Player.getDefinedProperty("skillSlotExFlag"));
        }
        return temp;
    }

    public void reqUpdatePlayerInfo(string name, string city, string headImg, string signature, int gender = -1)
    {
        // Name, gender and city travel in one request, and gender is -1 when the caller leaves it
        // out; a null headImg or signature skips that separate request.
        if (Player != null)
        {
            Player.reqUpdatePlayerInfo(name, gender, city);
            //  头像和签名独立出来，比较好处理，不然太复杂效率太低了。
            UnityEngine.Debug.Log("reqUpdatePlayerInfo headImg : " + headImg + ", signature : " + signature);
            if (headImg != null)
                Player.reqSetHeadImg(headImg);

            if (signature != null)
                Player.reqSetSignature(signature);
        }
    }

    public void reqUseGold(int value,int final)
    {
        UnityEngine.Debug.Log("reqUseGold,value:" + value + ",final:" + final);
        if (Player != null)
            Player.reqUseGold(value,final);
    }

    public void reqUseDiamond(int value,int final)
    {
        Debuger.Log("i am using diamonds...   value:" + value+",final:" + final);

        if (Player != null)
            Player.reqUseDiamond(value,final);
    }

    public void reqUseEnergy(int value,int final,int fromID)
    {
        if (Player != null)
            Player.reqUseEnergy(value,final,fromID);
    }

    public void reqAddExp(int value, int final)
    {
        if (Player != null)
            Player.reqAddExp(value,final);
    }

    public void reqAddPvpCredit(int value,int final)
    {
        if (Player != null)
            Player.reqAddPvpCredit(value,final);
    }

    public void reqAddCupNum(int value, int final)
    {
        if (Player != null)
            Player.reqAddCupNum(value, final);
    }

    public void reqUpdateSelectedItem(int type, int id)
    {
        if (Player != null)
            Player.reqUpdateSelectedItem(type, id);
    }

    public void reqSpecialData(string info)
    {
        if (Player != null)
            Player.reqSpecialData(info);
    }

    public void reqCurrentTime()
    {
        if (Player != null)
            Player.reqCurrentTime();
    }

    public void reqSendMessage(int channel, Int64 dbid, string message)
    {
        if (Player != null)
            Player.reqSendMessage(channel, dbid, message);
    }

    public void reqLogout()
    {
        Debuger.Log("reqLogout");
        // Clearing SecondLoginFlag here and in reqGameLogout undoes the flag that CheckNet sets
        // after an offline timeout.
        SecondLoginFlag = false;
        if (Player != null)
            Player.reqLogout();

        //  开发中心信息统计
        LORVOTEC.Instance.Collector.ProfileSignOff();
        // Invoke finds QudaoLogout by name and runs it one second later on this component, so the
        // string must match the method name.
        Invoke("QudaoLogout", 1f);

        // IsLogout stops the offline overlay when the connection drops because of this logout,
        // until StartLoadNextSence clears it.
        IsLogout = true;
    }

    /// <summary>
    /// Same as reqLogout, except that no QudaoLogout is scheduled.
    /// </summary>
    public void reqGameLogout()
    {
        Debuger.Log("reqGameLogout");
        SecondLoginFlag = false;
        if (Player != null)
            Player.reqLogout();

        //  开发中心信息统计
        LORVOTEC.Instance.Collector.ProfileSignOff();

        IsLogout = true;
    }
    public void QudaoLogout()
    {
        // Acts only when the login mode is LoginMode.Qudao; in every other mode it does nothing.
        if (GlobalData.loadMode == LoginMode.Qudao)
        {
            LORVOTEC.Instance.YiJieSDK.Logout();
        }
    }

    public void reqGetAccountInfoByIDorName(int msgID, Int64 dbid, string name)
    {
        if (Player != null)
            Player.reqGetAccountInfoByIDorName(msgID, dbid, name);
    }

    public void reqUpdateTaskInfo(int cid, string info)
    {

        if (Player != null)
            Player.reqUpdateTaskInfo(cid, info);
    }

    public void reqUpdateHasPropInfo(int cid, string info)
    {
    }

    /// <summary>
    /// The server update is skipped when there is no player, but a given attribute is still
    /// reported to the Collector.
    /// </summary>
    public void reqUpdateCharacterInfo(int id,string info,RoleAttribute attribute = null)
    {
        if (Player != null)
            Player.reqUpdateCharacterInfo(id, info);

        if (attribute != null)
        {
            LORVOTEC.Instance.Collector.OnCharacterInfo(attribute.baseCharacterID.ToString(), attribute.level.ToString(), MiniJSON.Json.Serialize(attribute.level_skill));
        }
    }

    public void reqUpdateMountInfo(int id,string info,MountData mountData = null)
    {
        if (Player != null)
            Player.reqUpdateMountInfo(id, info);

        // As with character info, the mount data is reported to the Collector even when there is
        // no player.
        if (mountData != null)
        {
            LORVOTEC.Instance.Collector.OnMountInfo(mountData.mountId.ToString(), mountData.level.ToString(), mountData.skillLevel.ToString());
        }
    }

    public void reqUpdateMountEggs(string info)
    {
        if (Player != null)
            Player.reqUpdateMountEggs(info);
    }

    public void reqUpdateCostumeInfo(int type,int value,int info)
    {
        if (Player != null)
            Player.reqUpdateCostumeInfo(type, value, info);
    }

    //分数上传服务器，参数可以再变也可以不变----------------
    public void reqUpdateRank(int rankType, int score)
    {
        if (Player != null)
            Player.reqUpdateRank(rankType, score);
    }

    //1,rankType 排名标识 2,userType 男女,传-1 3,timeType 时间,传-1
    public void reqGetRankData(int rankType, int userType, int timeType)
    {
        if (Player != null)
            Player.reqGetRankData(rankType, userType, timeType);
    }

    public void reqMailRead(Int64 mailid)
    {
        if (Player != null)
            Player.reqMailRead(mailid);
    }

    public void reqUpdateActivityData(Int64 aid,Int32 state, string userdata)
    {
        if (Player != null)
            Player.reqUpdateActivityData(aid, state, userdata);
    }

    public void reqGetLotteryInfo(int state, int type, string param = "")
    {
        if (Player != null)
            Player.reqGetLotteryInfo(state, type, param);
    }

    /// <summary>
    /// 0 without a player; otherwise int.Parse reads the property's text and throws FormatException
    /// if it is not a plain integer.
    /// </summary>
    public int GetLotteryTime()
    {
        int temp = 0;

        if (Player != null)
        {
            temp = int.Parse(Player.getDefinedProperty("lotteryTime").ToString());
        }
        return temp;
    }

    public int GetAdvancedLotteryTime()
    {
        // Uses the same parsing and the same 0 fallback as GetLotteryTime, for the advanced
        // lottery property.
        int temp = 0;

        if (Player != null)
        {
            temp = int.Parse(Player.getDefinedProperty("advancedLotteryTime").ToString());
        }
        return temp;
    }

    //使用物品,辅助技能,在澡堂抽到桥墩(是一个辅助技能),再请求添加他
    public void reqUseEvent(string eventID, int orderID, string param)
    {
        if (Player != null)
            Player.reqUseEvent(eventID, orderID, param);
    }

    //----------------------------------------------------
    //  服务器通知不到，只能手动调用接口。
    public void onStart()
    {
        UnityEngine.Debug.Log("KBEMgr onStart");
        // Tests the cached field rather than Player, so nothing is sent if the entity has not been
        // fetched since the last reset.
        if (mPlayer != null)
        {
            mPlayer.onStart();
        }
    }

    //  服务器通知不到，只能手动调用接口。
    public void onEnd()
    {
        UnityEngine.Debug.Log("KBEMgr onEnd");
        if (mPlayer != null)
        {
            mPlayer.onEnd();
        }
    }

    public void reqSetKillNum(int value)
    {
        UnityEngine.Debug.Log("reqSetKillNum:" + value);
        // From here on the wrappers test mPlayer rather than Player, so they do nothing until
        // something has read Player; once the cache is set, Player returns it without a new
        // lookup.
        if(mPlayer != null)
        {
            Player.reqSetKillNum(value);
        }
    }

    public void reqSetDeathNum(int value)
    {
        UnityEngine.Debug.Log("reqSetDeathNum:" + value);
        if (mPlayer != null)
        {
            Player.reqSetDeathNum(value);
        }
    }

    public void reqSetNormalSkillNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqSetNormalSkillNums(value);
        }
    }

    public void reqSetUltimateSkillNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqSetUltimateSkillNums(value);
        }
    }

    public void reqSetMountSkillNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqSetMountSkillNums(value);
        }
    }

    //上报坐骑升级次数
    public void reqMountUpgradeNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqMountUpgradeNums(value);
        }
    }

    //上报人物升级次数
    public void reqCharacterUpgradeNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqCharacterUpgradeNums(value);
        }
    }

    //上报人物使用次数
    public void reqUseCharacterNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqUseCharacterNums(value);
        }
    }

    //上报坐骑使用次数
    public void reqUseMountNums(int value)
    {
        if (mPlayer != null)
        {
            Player.reqUseMountNums(value);
        }
    }

    public void reqGetShoppingInfo()
    {
        if (mPlayer != null)
        {
            Player.reqGetShoppingInfo();
        }
    }

    //------------------------------------------------------
    public void StartLoadNextSence()
    {
        // A pending relogin is marked complete here, and ReLogin's loop ends the next time it
        // checks ReLoginState.
        if (ReLoginFlag)
        {
            ReLoginState = true;
        }
        // Clearing IsLogout lets the offline overlay appear again on later disconnects.
        IsLogout = false;
        //开发中心统计玩家等级
        LORVOTEC.Instance.Collector.SetUserLevel(GetLevel());

        // onStart reaches the entity only through the cached field, which the GetLevel call just
        // above fills whenever a player exists.
        MonoSingleton<KBEMgr>.Instance.onStart();
        reqCurrentTime();

        // Started by name, so the coroutine can also be stopped by name.
        StartCoroutine("OnLoadingNextSence");
    }

    IEnumerator OnLoadingNextSence()
    {
        yield return new WaitForSeconds(1f);
        if (GlobalData.isAutoTest)
        {
            // In auto-test mode a fixed special-data string is sent before the scene is chosen.
            MonoSingleton<KBEMgr>.Instance.reqSpecialData("44,3,3,5000,100");
        }

        // A guide step of 0 or less starts the guide in GameScene with the night map theme, and
        // any positive step goes to UIScene; both go through PVELoadingScene.
        if (AccountInformation.Instance.guideStep <= 0)
        {
            GlobalData.gameModeType = GameModeType.Guide;
            GlobalData.mapTheme = MapTheme.Night;

            GlobalData.LoadLevel("PVELoadingScene", "GameScene");
        }
        else
        {
            GlobalData.LoadLevel("PVELoadingScene", "UIScene");
        }
    }

    /// <summary>
    /// Fires the reLoginBaseapp event into the engine and marks a relogin as pending;
    /// StartLoadNextSence later turns that pending flag into ReLoginState.
    /// </summary>
    public void ReLoginBaseapp()
    {
        KBEngine.Event.fireIn("reLoginBaseapp", new object[] { });
        ReLoginFlag = true;
    }

    /// <summary>
    /// Seconds offline after which CheckNet stops waiting and loads LoginScene.
    /// </summary>
    float OfflineCountDown = 30f;
    /// <summary>
    /// Seconds of relogin attempts before ReLogin gives up.
    /// </summary>
    float ReLoginOutTime = 5f;
    /// <summary>
    /// Set while a relogin request is pending.
    /// </summary>
    public bool ReLoginFlag = false;
    /// <summary>
    /// Set by StartLoadNextSence when a pending relogin completes; it ends the ReLogin loop.
    /// </summary>
    public bool ReLoginState = false;
    /// <summary>
    /// Records that ReLogin stopped on timeout rather than on success.
    /// </summary>
    bool ReLoginOutTimeFlag = false;
    /// <summary>
    /// Set once the network probe has started, so CheckNet starts it only once per offline period.
    /// </summary>
    bool IsTest = false;
    /// <summary>
    /// Set when the offline countdown sends the player to LoginScene; cleared by both logout
    /// requests.
    /// </summary>
    public bool SecondLoginFlag = false;

    /// <summary>
    /// True from a requested logout until the next StartLoadNextSence.
    /// </summary>
    bool IsLogout = false;

    public void ShowOffline()
    {
        if (IsLogout) return;
        Debuger.Log("ShowOffline");
        // Only one overlay exists at a time; the prefab loaded from Resources is replaced in the
        // field by its instance.
        if (offlineGO == null)
        {
            offlineGO = Resources.Load(@"NetworkOffline/Offline") as GameObject;
            offlineGO = GameObject.Instantiate(offlineGO) as GameObject;

            offlineGO.GetComponentInChildren<Animation>().Play();
            // With NetEnable off, Update calls CheckNet every frame until the probe succeeds or
            // the countdown ends.
            NetEnable = false;
        }
    }

    private GameObject offlineGO;
    /// <summary>
    /// Seconds added up by CheckNet since the network was lost.
    /// </summary>
    private float tick = 0f;
    /// <summary>
    /// Seconds used so far by the current ReLogin loop.
    /// </summary>
    private float ReLoginTime = 0f;
    private bool NetEnable = true;

    // Update is called once per frame
    public void Update()
    {
        if (!NetEnable)
            CheckNet();
    }

    /// <summary>
    /// Probes the network with an HTTP request. On success it turns the network flag back on and
    /// starts ReLogin. On error it waits 0.1 s and starts a new copy of itself, so it keeps
    /// retrying until CheckNet stops it by name.
    /// </summary>
    public IEnumerator RequestURL()
    {
        WWW www = new WWW("http://www.baidu.com");
        yield return www;
        if (www.error == null)
        {
            // Stopping by name ends every RequestURL coroutine running on this component,
            // including the current one.
            StopCoroutine("RequestURL");
            Debuger.Log("CheckNet Ok");
            // With NetEnable on, Update stops calling CheckNet, so the countdown pauses while
            // relogin is tried.
            NetEnable = true;
            StartCoroutine("ReLogin");
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine("RequestURL");
        }
    }

    /// <summary>
    /// Fires a relogin request every 0.2 s until StartLoadNextSence sets ReLoginState or about 5 s
    /// pass, which is roughly 25 attempts. Either way the overlay is removed after one second and
    /// the relogin and offline state is reset.
    /// </summary>
    public IEnumerator ReLogin()
    {
        while (!ReLoginState)
        {
            ReLoginBaseapp();
            yield return new WaitForSeconds(0.2f);
            // Time is counted in fixed 0.2 s steps rather than measured, so the real wait can be
            // longer than the count.
            ReLoginTime += 0.2f;
            if (ReLoginTime >= ReLoginOutTime)
            {
                ReLoginOutTimeFlag = true;
                break;
            }
        }

        GameObject.Destroy(offlineGO, 1f);
        ReLoginState = false;
        ReLoginFlag = false;
        tick = 0f;
        IsTest = false;
        ReLoginTime = 0f;
        // After a timeout, the player returns to LoginScene with UI data reset, unless already
        // there, and the cached entity is dropped.
        if (ReLoginOutTimeFlag)
        {
            ReLoginOutTimeFlag = false;
            if (Application.loadedLevelName != "LoginScene")
            {
                GlobalData.UIDataInit();
                Application.LoadLevel("LoginScene");
            }
            mPlayer = null;
        }
    }

    /// <summary>
    /// Runs each frame while offline: it adds the frame time to tick, starts the probe once, and
    /// after OfflineCountDown seconds gives up on reconnecting. At 60 frames per second with a 30 s
    /// countdown, the give-up branch runs on roughly the 1800th frame.
    /// </summary>
    public void CheckNet()
    {
        Debuger.Log("CheckNet No");

        tick += Time.deltaTime;

        if (!IsTest)
        {
            IsTest = true;
            StartCoroutine("RequestURL");
        }

        if (OfflineCountDown - tick <= 0f)
        {
            Debuger.Log("Go to LoginScene");
            // Stopping the probe first keeps it from starting ReLogin after the scene change.
            StopCoroutine("RequestURL");
            GameObject.Destroy(offlineGO, 1f);
            // Resetting NetEnable, tick and IsTest stops the per-frame checks and lets a later
            // disconnect start a fresh countdown.
            NetEnable = true;
            tick = 0f;
            IsTest = false;

            //网络断开，清空本地数据
            GlobalData.UIDataInit();
            Application.LoadLevel("LoginScene");

            SecondLoginFlag = true;
        }
    }

    /// <summary>
    /// Stores a timestamp when the app pauses. On resume, it logs out and loads LoginScene if the
    /// value from CommonUtil.ConvertDateTimeInt has grown by at least 60 since that pause.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            if (PlayerPrefs.HasKey("applicationPauseTime"))
            {
                int nowTime = CommonUtil.ConvertDateTimeInt(System.DateTime.Now);
                // nowTime doubles as the fallback, which would give a difference of 0. Example:
                // paused at 1000 and resumed at 1075 gives 75, which is at least 60 and triggers
                // the logout.
                int targetTime = PlayerPrefs.GetInt("applicationPauseTime", nowTime);

                if ((nowTime - targetTime) >= 60)
                {
                    //注销账号
                    MonoSingleton<KBEMgr>.Instance.reqLogout();
                    //网络断开，清空本地数据
                    GlobalData.UIDataInit();

                    Application.LoadLevel("LoginScene");
                }
            }
        }
        else
        {
            Debuger.Log("KBEMgr OnApplicationPause is true : ");
            PlayerPrefs.SetInt("applicationPauseTime", CommonUtil.ConvertDateTimeInt(System.DateTime.Now));
        }
    }

    void OnApplicationQuit()
    {
        Debuger.Log("KBEMgr OnApplicationQuit");
        // Deleting the key keeps a pause time from this run from being compared on a resume in the
        // next launch.
        PlayerPrefs.DeleteKey("applicationPauseTime");
    }
}
