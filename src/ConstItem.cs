/*
 * Holds game-wide constant codes together with the record types that carry server data.
 * KBEServerCharacter and KBEServerMount fill their fields by splitting a comma-separated string.
 * TmpServerPlayersManager keeps a static list of four ServerPlayerData slots, created on first
 * update and filled by slot index from dictionaries. ServerPlayerData converts to and from a
 * dictionary with the same keys, and RefreshData fills one from the local player's globals
 * instead.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.Linq;
using System.Collections.Generic;
public class ConstItem
{
    public const ModeType GameModeType = ModeType.Release;
    public const int CharacterNum = 5;
    public static int[] FemaleCharacters = new int[] { 2, 5 };//生成女性单子

    #region Chat
    /// <summary>
    /// Chat channel codes, 0 through 6, one per channel.
    /// </summary>
    public const int CHANNEL_DIALOG = 0;
    public const int CHANNEL_TIP = 1;
    public const int CHANNEL_WORLD = 2;
    public const int CHANNEL_PRIVATE = 3;
    public const int CHANNEL_ROOM = 4;
    public const int CHANNEL_ROLLING = 5;
    public const int CHANNEL_ROLLING2 = 6;
    #endregion

    #region team

    public const int TEAM_STATE_HIDE = 1;
    public const int TEAM_STATE_SHOW = 2;
    public const int TEAM_STATE_BEADD = 3;
    public const int TEAM_STATE_FIND = 4;
    public const int TEAM_STATE_START = 4;

    /// <summary>
    /// Team operation codes, numbered 1 to 10.
    /// </summary>
    public const int TEAM_CREATE = 1;
    public const int TEAM_ADD = 2;
    public const int TEAM_SUB = 3;
    public const int TEAM_REMOVE = 4;
    public const int TEAM_REPLACE = 5;
    public const int TEAM_CANCEL = 6;
    public const int TEAM_INVITE = 7;
    public const int TEAM_STARTMATCH = 8;
    public const int TEAM_CANCELMATCH = 9;
    public const int TEAM_KICK = 10;
    #endregion
    #region 游戏消息

    public const int MSG_START_MATCH = 0;            //开始匹配
    public const int MSG_CANCEL_MATCH = 1;          //取消匹配

    #endregion

    #region 游戏状态消息
    /// <summary>
    /// //游戏同步消息
    /// </summary>
    public const int ROOM_EVENT_NONE = 0;                 //无事件
    /// <summary>
    /// Room synchronisation event codes run from 0 to 18; 16 is not assigned here.
    /// </summary>
    public const int ROOM_EVENT_JUMP = 1;                 //跳
    public const int ROOM_EVENT_JUMPFINISH = 2;                         //跳结束
    public const int ROOM_EVENT_SKILLRELS = 3;                         //技能发射
    public const int ROOM_EVENT_MOUNTRELS = 4;                         //宠物发射
    public const int ROOM_EVENT_DEATH = 5;                         //死亡
    public const int ROOM_EVENT_REVIVE = 6;                         //复活
    public const int ROOM_EVENT_HEART = 7;                         //变心封包
    public const int ROOM_EVENT_LOAD = 8;                         //progress进度
    public const int ROOM_EVENT_UPLOAD = 9;                         //进度更新
    public const int ROOM_EVENT_LOADFINISH = 10;                        //loading结束
    public const int ROOM_EVENT_READY = 11;                        //ready事件
    public const int ROOM_EVENT_READYFINISH = 12;                        //ready结束
    public const int ROOM_EVENT_GAMEFINISH = 13;                        //游戏结束
    public const int ROOM_EVENT_FINISHCOUNTDOWN = 14;                       //游戏结束计时
    public const int ROOM_EVENT_LEAVE = 15;                        //离开房间
    public const int ROOM_EVENT_GAMEBEGIN = 17;                        //游戏开始
    public const int ROOM_EVENT_GAMEUPDATEPOS = 18;                        //位置更新
    #endregion

    #region 天梯

    /// <summary>
    /// Match type codes 0 to 3.
    /// </summary>
    public const int PVP_NORMAL = 0;
    public const int PVP_CLADDER = 1;
    public const int PVP_DLADDER = 2;
    public const int PRACTICE = 3;

    #endregion

    #region 排行榜

    /// <summary>
    /// Leaderboard selectors, each a 0 or 1 choice: board type, whose entries, and current or
    /// previous period.
    /// </summary>
    public const int RANK_TYPE_PVP = 0;
    public const int RANK_TYPE_EXTRA = 1;
    public const int RANK_USER_ME = 0;
    public const int RANK_USER_FRIEND = 1;
    public const int RANK_TIME_NOW = 0;
    public const int RANK_TIME_LAST = 1;

    #endregion

    #region FriendList

    /// <summary>
    /// Friend invitation message codes 1 to 4.
    /// </summary>
    public const int MSG_INVITE_FRIEND_ADD = 1;
    public const int MSG_INVITE_FRIEND_ACCEPT = 2;
    public const int MSG_INVITE_FRIEND_REFUSE = 3;
    public const int MSG_INVITE_FRIEND_LEAVE = 4;
    #endregion

    #region 装备

    /// <summary>
    /// Gender codes used for equipment.
    /// </summary>
    public const int GENDER_FEMALE = 0;
    public const int GENDER_MALE = 1;
    public const int GENDER_NULL = 2;
    public const int GENDER_COMMON = 3;
    #endregion


    #region 场景名称 那么  0 UI 1 game
    /// <summary>
    /// Scene index codes: 0 for UI, 1 for game, 2 for guide.
    /// </summary>
    public const int SCENE_UI = 0;
    public const int SCENE_GAME = 1;
    public const int SCENE_GUIDE = 2;
    #endregion

    #region 物品类型
    /// <summary>
    /// Item type codes, numbered 1 through 16.
    /// </summary>
    public const int ITEM_CHARACTER = 1;//人物角色
    public const int ITEM_MOUNT = 2;//坐骑
    public const int ITEM_COSTUME = 3;//服装
    public const int ITEM_COIN = 4;//金币
    public const int ITEM_DIAMOND = 5;//钻石
    public const int ITEM_ENERGY = 6;//体力
    public const int ITEM_EXP = 7;//经验
    public const int ITEM_PVPCREDIT = 8;//PvP积分
    public const int ITEM_VIP = 9;//VIP积分
    public const int ITEM_1000COINTICKET = 10;//1000金币抽奖券
    public const int ITEM_10DIAMONDTICKET = 11;//10钻抽奖券
    public const int ITEM_NOMALRAFFLETICKET = 12;//一般抽奖券
    public const int ITEM_TOPRAFFLETICKET = 13;//高级抽奖券
    public const int ITEM_EGGCHIP3 = 14;//3阶坐骑蛋碎片
    public const int ITEM_CHARACTERCHIP1 = 15;//1阶人物策划碎片
    public const int ITEM_CUPNUM = 16;//领取胜利奖杯数量
    #endregion

    #region 装备类型
    /// <summary>
    /// Costume slot codes 0 to 3.
    /// </summary>
    public const int COSTUME_Head = 0;
    public const int COSTUME_Face = 1;
    public const int COSTUME_Body = 2;
    public const int COSTUME_Exhaust = 3;
    #endregion
}
/// <summary>
/// Per-player record for a PvP match; mPlotID defaults to -1 rather than to slot 0.
/// </summary>
public class KBEPVPPlayerInfo
{
    public long mDbid;
    public string mName;
    public int mLevel;
	public KBEServerCharacter mCharacter;
    public KBEServerMount mMount;
    public int mPoint;
    public KBEngine.Account mAccount;
    public int mAILevel;
    public int mPlotID = -1;
	public string headImg;
    public int gameLastWinCount;
}

/// <summary>
/// Base for server records that fill themselves from a string. The base ParseData does nothing, so
/// each subclass sets its own format.
/// </summary>
public class KBEServerBase
{
    public virtual void ParseData(string data)
    {

    }
}
public class KBEServerCharacter : KBEServerBase
{
    public BaseCharacterID baseCharacterID;
    public int level;
    public int currentMount;
    public ClothID currentCloth;
    public FaceAccessoryID currentFace;
    public HeadAccessoryID currentHead;
    public ExhaustAccessoryID currentExhaust;
    public bool isBattle;
    public bool isUnlock;
    public bool buyEnable;
    public List<int> level_skill;
    /// <summary>
    /// Expects at least ten comma-separated fields in this order: base character, level, mount,
    /// cloth, face, head and exhaust, then three flags where only "1" counts as true. A null string
    /// leaves every field unchanged. Fewer than ten fields throws IndexOutOfRangeException, and a
    /// non-numeric field throws FormatException.
    /// </summary>
    public override void ParseData(string iSaveDictionary)
    {
        base.ParseData(iSaveDictionary);
        if (iSaveDictionary != null)
        {
            string[] ss = iSaveDictionary.Split(',');
            baseCharacterID = (BaseCharacterID)Int32.Parse(ss[0]);
            level = Int32.Parse(ss[1]);
            currentMount = Int32.Parse(ss[2]);
            currentCloth = (ClothID)Int32.Parse(ss[3]);
            currentFace = (FaceAccessoryID)Int32.Parse(ss[4]);
            currentHead = (HeadAccessoryID)Int32.Parse(ss[5]);
            currentExhaust = (ExhaustAccessoryID)Int32.Parse(ss[6]);
            isBattle = ss[7] == "1";
            isUnlock = ss[8] == "1";
            buyEnable = ss[9] == "1";
            level_skill = new List<int>();
            // With more than ten fields, indices 10 to 15 are read as six skill levels, so such a
            // string needs at least sixteen fields. With exactly ten fields the defaults apply,
            // giving level_skill [1,1,1,1,0,0].
            if (ss.Length > 10)
            {
                for (int i = 10; i < 16; i++)
                {
                    level_skill.Add(int.Parse(ss[i]));
                }
            }
            else
            {
                for (int i = 0; i < 6; ++i)
                {
                    if (i < 4)
                    {
                        level_skill.Add(1);
                    }
                    else
                    {
                        level_skill.Add(0);
                    }
                }
            }

        }
    }
}
public class KBEServerMount : KBEServerBase
{
    public int id;
    public MOUNTID mountId;
    public int level;
    public int skillLevel = 1;
    /// <summary>
    /// Expects "id,mountId,level" with an optional fourth skill level. An empty string resets to no
    /// mount at level 1. The string must not be null, because Length is read first.
    /// </summary>
    public override void ParseData(string iSaveDictionary)
    {
        if (iSaveDictionary.Length > 0)
        {
            string[] ss = iSaveDictionary.Split(',');
            id = Int32.Parse(ss[0]);
            mountId = (MOUNTID)Int32.Parse(ss[1]);
            level = Int32.Parse(ss[2]);
            // When the fourth field is absent, skillLevel keeps its current value, which is 1
            // unless an earlier parse changed it.
            if (ss.Length > 3)
            {
                skillLevel = Int32.Parse(ss[3]);
            }
            ss = null;


        }
        else
        {
            id = 0;
            mountId = MOUNTID.None;
            level = 1;
            skillLevel = 1;
        }
    }
}
/// <summary>
/// Static table of room players indexed by slot number (plot), plus the local player's slot and the
/// room's player count.
/// </summary>
public class TmpServerPlayersManager
{

    public static List<ServerPlayerData> PlayerList = new List<ServerPlayerData>();

    public static int MePlot = 1;
    public static int RoomPlayerNum = 0;
    ///// <summary>
    ///// 存储四个位置对应的玩家数据
    ///// 通过房间存储，
    ///// </summary>
    public static void Init()
    {
        // Appends four empty slots, 0 to 3, to whatever the list already holds. UpdatePlayerList
        // calls it only while the list is empty, so the list stays at four entries.
        PlayerList.Capacity = 4;
        for (int i = 0; i < 4; i++)
        {
            ServerPlayerData data = new ServerPlayerData();
            PlayerList.Insert(i, data);
        }
    }
    /// <summary>
    /// Fills slot plot from a dictionary and creates the slots on first use. A plot of 4 or more is
    /// skipped, but plot must not be negative. If data is not a Dictionary&lt;string, object&gt;,
    /// RefreshServerData receives null.
    /// </summary>
    public static void UpdatePlayerList(int plot, object data)
    {
        if (PlayerList.Count == 0)
        {
            Init();
        }
        if (plot < PlayerList.Count)
        {
            PlayerList[plot].RefreshServerData(data as Dictionary<string, object>);
        }
    }
}

/// <summary>
/// One player's appearance and level snapshot, exchanged with the server as a dictionary.
/// </summary>
public class ServerPlayerData
{
    public long dbID;
    public string playerName = string.Empty;
    public int characterID;
    public int roleID;
    public int clothID;
    public int faceAccessoryID;
    public int headAccessoryID;
    public int mountID;
    public int playerLevel = 1;
    public int roleLevel;
    public int mountLevel;
    public int mountRank;
    public int exhaustAccessoryID;

    public int roomID;

    /// <summary>
    /// Fills the record from the local player's globals and account rather than from server data.
    /// dbID, mountRank and roomID are set to zero, and characterID is fixed at 1.
    /// </summary>
    public void RefreshData()
    {
        dbID = 0;
        characterID = 1;
        roleID = GlobalData.RoleTypeNum;
        clothID = GlobalData.DressIDArr[0];
        faceAccessoryID = GlobalData.DressIDArr[2];
        headAccessoryID = GlobalData.DressIDArr[1];
        exhaustAccessoryID = GlobalData.DressIDArr[3];
        mountID = GlobalData.PetType;
        playerLevel = AccountInformation.Instance.Level;
        playerName = AccountInformation.Instance.playerName;
        roleLevel = GlobalData.RoleLevel;
        // GlobalData.PetNum must be a valid index into the saved mountData.
        mountLevel = LoadingSaveData.GetInstance().mountData[GlobalData.PetNum].level;
        mountRank = 0;
        roomID = 0;
        return;
    }
    /// <summary>
    /// Reads every key that ToDic writes; a missing key throws KeyNotFoundException. The exhaust
    /// accessory travels under the key effectID.
    /// </summary>
    public void RefreshServerData(Dictionary<string, object> dic)
    {
        dbID = (long)Convert.ToInt64(dic["dbID"]);
        characterID = (int)Convert.ToInt32(dic["characterID"]);
        roleID = (int)Convert.ToInt32(dic["roleID"]);
        clothID = (int)Convert.ToInt32(dic["clothID"]);
        faceAccessoryID = (int)Convert.ToInt32(dic["faceAccessoryID"]);
        headAccessoryID = (int)Convert.ToInt32(dic["headAccessoryID"]);
        mountID = (int)Convert.ToInt32(dic["mountID"]);
        playerLevel = (int)Convert.ToInt32(dic["playerLevel"]);
        playerName = Convert.ToString(dic["playerName"]).FromUnicodeString();
        roleLevel = (int)Convert.ToInt32(dic["roleLevel"]);
        mountLevel = (int)Convert.ToInt32(dic["mountLevel"]);
        mountRank = (int)Convert.ToInt32(dic["mountRank"]);
        exhaustAccessoryID = (int)Convert.ToInt32(dic["effectID"]);
        roomID = (int)Convert.ToInt32(dic["roomID"]);
        return;
    }
    /// <summary>
    /// Writes the same fourteen keys that RefreshServerData reads, so feeding this result back
    /// restores the same values.
    /// </summary>
    public Dictionary<string, object> ToDic()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("dbID", dbID);
        dic.Add("characterID", characterID);
        dic.Add("roleID", roleID);
        dic.Add("clothID", clothID);
        dic.Add("faceAccessoryID", faceAccessoryID);
        dic.Add("headAccessoryID", headAccessoryID);
        dic.Add("mountID", mountID);
        dic.Add("playerLevel", playerLevel);
        dic.Add("playerName", playerName.ToUnicodeString());
        dic.Add("roleLevel", roleLevel);
        dic.Add("mountLevel", mountLevel);
        dic.Add("mountRank", mountRank);
        dic.Add("effectID", exhaustAccessoryID);
        dic.Add("roomID", roomID);

        return dic;
    }
    /// <summary>
    /// Logs the id fields up to headAccessoryID through Debuger and returns nothing. Calls made
    /// through an object reference still use object.ToString.
    /// </summary>
    public void ToString()
    {
        Debuger.Log("dbID : " + dbID + "characterid : " + characterID + ", roleID : " + roleID + ", clothID : " + clothID + ", faceAccessoryID : " + faceAccessoryID + ", headAccessoryID : " + headAccessoryID);
    }
}
