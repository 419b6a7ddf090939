using System;
using UnityEngine;

/// <summary>
/// Client-side record of one friend as the friend list uses it.
/// </summary>
public class FriendData
{
    ///<summary>
    /// 好友名字
    ///</summary>
    public string name;

    ///<summary>
    ///好友dbid
    ///</summary>
    public long dbID;
    
    ///<summary>
    ///好友当前状态
    ///</summary>
    public int state;
    
    ///<summary>
    ///离线时间（离线才会计时）
    ///</summary>
    public int offlineTime;

    ///<summary>
    ///好友等级
    ///</summary>
    public int level;

    ///<summary>
    ///好友栏位序列号
    ///</summary>
    public int friendBarIndex;

    /// <summary>
    /// Time a gift was last sent to this friend.
    /// </summary>
    public DateTime giftTime;

    public string headImg;
}
