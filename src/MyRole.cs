using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A racer in the in-race ranking: its transform and its starting slot. A struct, because
/// ShowRoleRankInGame fills one variable and adds a copy of it to the list for every racer.
/// </summary>
public struct MyRole
{
    public Transform roleTrans;

    public int rankNum;
}

/// <summary>
/// Orders racers for the ranking: the one furthest along the track (largest x) first. A racer
/// whose object is gone goes last; ties keep the starting order.
/// </summary>
public class myComparer : IComparer<MyRole>
{
    public int Compare(MyRole x, MyRole y)
    {
        bool xGone = x.roleTrans == null;
        bool yGone = y.roleTrans == null;
        if (xGone || yGone)
        {
            if (xGone && yGone)
            {
                return x.rankNum.CompareTo(y.rankNum);
            }
            return xGone ? 1 : -1;
        }
        int result = y.roleTrans.position.x.CompareTo(x.roleTrans.position.x);
        if (result != 0)
        {
            return result;
        }
        return x.rankNum.CompareTo(y.rankNum);
    }
}
