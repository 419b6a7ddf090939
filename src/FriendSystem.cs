/*
 * Keeps the player's friend list and pending friend requests in static lists, filled from server
 * data that arrives as dictionaries keyed by field name, and raises static events so other code
 * can react. friendInfoList and friendDBIDList are parallel lists: FriendListAdd and
 * FriendListRemove change both together, so a dbID's index in one is its FriendData's index in the
 * other. Init clears all three lists and should run before onFriendListResp, which appends the
 * whole list without checking for duplicates and raises no events. The add, remove, status and
 * request handlers each update the lists and then fire their matching event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendSystem
{
    /// <summary>
    /// Entries keep their arrival order. friendBarIndex records a slot when each entry is added and
    /// is not renumbered when an earlier entry is removed.
    /// </summary>
    public static List<FriendData> friendInfoList = new List<FriendData>();
    /// <summary>
    /// Holds the dbIDs of friendInfoList in the same order and is used for Contains and IndexOf
    /// lookups, so both lists must be changed together.
    /// </summary>
    public static List<long> friendDBIDList = new List<long>();
    /// <summary>
    /// Holds one entry per dbID, because a repeat request for a dbID already here is not appended.
    /// </summary>
    public static List<FriendAddData> friendApplyList = new List<FriendAddData>();

    public delegate void OnApplyFriendReqEvent(FriendAddData applyData);
    public static event OnApplyFriendReqEvent ApplyFriendReq;

    public delegate void OnAddFriendEvent(FriendData friendData);
    public static event OnAddFriendEvent AddFriend;

    public delegate void OnDeleteFriendEvent(string playerName, long dbID);
    public static event OnDeleteFriendEvent DeleteFriend;

    public delegate void OnSearchFriendEvent(List<object> searchDataList);
    public static event OnSearchFriendEvent SearchFriend;

    public delegate void OnFriendStatusEvent(int friendIDX, int status, int offlineTime);
    public static event OnFriendStatusEvent FriendStatus;

    /// <summary>
    /// Each Trigger method null-checks its event, so raising it with no subscribers does nothing.
    /// </summary>
    public static void TriggerOnApplyFriendReq(FriendAddData applyData)
    {
        if (ApplyFriendReq != null)
        {
            ApplyFriendReq(applyData);
        }
    }

    public static void TriggerOnAddFriend(FriendData friendData)
    {
        if (AddFriend != null)
        {
            AddFriend(friendData);
        }
    }

    public static void TriggerOnDeleteFriend(string playerName, long dbID)
    {
        if (DeleteFriend != null)
        {
            DeleteFriend(playerName, dbID);
        }
    }

    public static void TriggerOnSearchFriend(List<object> searchDataList)
    {
        if (SearchFriend != null)
        {
            SearchFriend(searchDataList);
        }
    }

    public static void TriggerOnFriendStatus(int friendIDX, int status, int offlineTime)
    {
        if (FriendStatus != null)
        {
            FriendStatus(friendIDX, status, offlineTime);
        }
    }

    public static void Init()
    {
        friendInfoList.Clear();
        friendDBIDList.Clear();
        friendApplyList.Clear();
    }

    /// <summary>
    /// The Unix epoch in local time, recomputed at the start of each list response before giftTime
    /// seconds are added to it.
    /// </summary>
    private static System.DateTime dtStart;
    public static void onFriendListResp(List<object> friends)
    {
        dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        string _strName = null;
        Int64 _dbid = 0;
        int _level = 0;
        int _state = 0;
        int _offlineTime = 0;
        string _headImg = null;
        System.DateTime _dt = dtStart;

        for (int i = 0; i < friends.Count; ++i)
        {
            // name, dbid, level, state and giftTime are read by indexer and must be present.
            // offlineTime and headImg are optional and default to 0 and null.
            Dictionary<string, System.Object> playerInfo = friends[i] as Dictionary<string, System.Object>;
            FriendData infoData = new FriendData();
            // These are reset for each entry so that a friend missing an optional field does not
            // inherit the previous friend's value.
            _offlineTime = 0;
            _headImg = null;
            _strName = playerInfo["name"] as string;
            _dbid = System.Convert.ToInt64(playerInfo["dbid"]);
            _level = System.Convert.ToInt32(playerInfo["level"]);
            _state = System.Convert.ToInt32(playerInfo["state"]);
            if (playerInfo.ContainsKey("offlineTime"))
            {
                _offlineTime = System.Convert.ToInt32(playerInfo["offlineTime"]);
            }
            if (playerInfo.ContainsKey("headImg"))
            {
                _headImg = playerInfo["headImg"].ToString();
            }

            int time = System.Convert.ToInt32(playerInfo["giftTime"]);
            // For example, 90000 seconds is 25 hours after the local epoch, and the next line
            // keeps only that day's date and drops the extra hour.
            _dt = dtStart.AddSeconds(time);
            infoData.giftTime = new DateTime(_dt.Year, _dt.Month, _dt.Day);

            infoData.name = _strName;
            infoData.dbID = _dbid;
            infoData.level = _level;
            infoData.offlineTime = _offlineTime;
            infoData.state = _state;
            infoData.headImg = _headImg;
            // The slot follows the order of the response, starting at 0.
            infoData.friendBarIndex = i;

            // The entry is added without a duplicate check and without raising AddFriend.
            FriendListAdd(infoData);
        }
    }

    /// <summary>
    /// Both lists must change together so that their indexes stay aligned.
    /// </summary>
    public static void FriendListAdd(FriendData friendData)
    {
        friendInfoList.Add(friendData);
        friendDBIDList.Add(friendData.dbID);
    }

    public static void FriendListRemove(FriendData friendData)
    {
        // Removes by reference from one list and by dbID value from the other, and each removes
        // only its first match.
        friendInfoList.Remove(friendData);
        friendDBIDList.Remove(friendData.dbID);
    }

    public static void OnApplyFriendReq(object resp)
    {

        // name, dbid and level are required. headImg is optional and stays unset when it is
        // absent.
        Dictionary<string, System.Object> playerInfo = resp as Dictionary<string, System.Object>;
        FriendAddData applyData = new FriendAddData();
        applyData.name = playerInfo["name"] as string;
        applyData.dbID = System.Convert.ToInt64(playerInfo["dbid"]);
        applyData.level = System.Convert.ToInt32(playerInfo["level"]);

        if (playerInfo.ContainsKey("headImg"))
        {
            applyData.headImg = playerInfo["headImg"].ToString();
        }

        // If this dbID is already pending, the stored entry is kept, but the event still fires
        // with the newly parsed data.
        for (int i = 0; i < friendApplyList.Count; ++i)
        {
            if (applyData.dbID == friendApplyList[i].dbID)
            {
                TriggerOnApplyFriendReq(applyData);
                return;
            }
        }

        friendApplyList.Add(applyData);
        TriggerOnApplyFriendReq(applyData);
    }

    public static void onFriendListAddResp(List<object> friends)
    {
        dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        System.DateTime _dt = dtStart;

        for (int i = 0; i < friends.Count; ++i)
        {
            Dictionary<string, System.Object> playerInfo = friends[i] as Dictionary<string, System.Object>;
            FriendData infoData = new FriendData();
            string _strName = playerInfo["name"] as string;
            Int64 _dbid = System.Convert.ToInt64(playerInfo["dbid"]);
            int _level = System.Convert.ToInt32(playerInfo["level"]);
            int state = System.Convert.ToInt32(playerInfo["state"]);

            int time = System.Convert.ToInt32(playerInfo["giftTime"]);
            _dt = dtStart.AddSeconds(time);

            string _headImg = null;
            if (playerInfo.ContainsKey("headImg"))
            {
                _headImg = playerInfo["headImg"].ToString();
            }

            infoData.giftTime = new DateTime(_dt.Year, _dt.Month, _dt.Day);
            infoData.name = _strName;
            infoData.dbID = _dbid;
            infoData.level = _level;
            infoData.state = state;
            infoData.headImg = _headImg;
            // An appended friend takes the next slot after the current end of the list.
            infoData.friendBarIndex = friendInfoList.Count;

            // A friend already listed is skipped; the rest of the batch is still added.
            if (friendDBIDList.Contains(infoData.dbID))
            {
                continue;
            }
            FriendListAdd(infoData);
            // AddFriend fires after both lists are updated, so handlers can already find the new
            // dbID.
            TriggerOnAddFriend(infoData);
        }
    }

    /// <summary>
    /// An unknown dbID is ignored.
    /// </summary>
    public static void onFriendListRemoveResp(Int64 dbID)
    {
        if (friendDBIDList.Contains(dbID))
        {
            int index = friendDBIDList.IndexOf(dbID);
            // DeleteFriend fires before the removal, so handlers can still read the friend at this
            // index.
            TriggerOnDeleteFriend(friendInfoList[index].name, dbID);
            FriendListRemove(friendInfoList[index]);
        }
    }

    public static void onFriendStatus(Int64 dbid, int status, int offlineTime)
    {
        if (friendDBIDList.Contains(dbid))
        {
            int friendIDX = friendDBIDList.IndexOf(dbid);
            // Handlers get the list index and run before state and offlineTime are stored, so
            // friendInfoList still holds the old values while they run.
            TriggerOnFriendStatus(friendIDX, status, offlineTime);
            friendInfoList[friendIDX].state = status;
            friendInfoList[friendIDX].offlineTime = offlineTime;
        }
    }
}
