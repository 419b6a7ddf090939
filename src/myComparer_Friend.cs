/*
 * Orders friend bars by ascending state, then state-2 bars by descending offlineTime and all
 * others by ascending dbID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

class myComparer_Friend : IComparer<FriendBar>
{
    public int Compare(FriendBar x, FriendBar y)
    {
        if (x.getState().CompareTo(y.getState()) != 0) {
            return x.getState().CompareTo(y.getState());
        } else if(x.getState() == 2){
            return y.offlineTime.CompareTo(x.offlineTime);
        } else {
            return x.dbID.CompareTo(y.dbID);
        }
    }
}
