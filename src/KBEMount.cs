/*
 * Receives mount, mount-egg and egg-shop events. Mount lists and egg strings are stored through
 * LoadingSaveData, while egg shop info is only logged.
 */
using System;
using System.Collections.Generic;

public class KBEMount : KBEBase
{
    public KBEMount()
    {
    }

    public override void InstallEvents()
    {
        KBEngine.Event.registerOut("onMountList", this, "onMountList");
        KBEngine.Event.registerOut("onMountEggsList", this, "onMountEggsList");
        KBEngine.Event.registerOut("onEggsShoppingInfo", this, "onEggsShoppingInfo");
    }

    public void onMountList(List<object> mounts)
    {
        // An empty list is ignored, so SetMount is called only with received mounts.
        if (mounts.Count != 0)
        {
            LoadingSaveData.GetInstance().SetMount(mounts);
        }
    }

    public void onMountEggsList(string eggs)
    {
        // The egg data arrives as a single string, and an empty string skips SetNest.
        if (eggs != string.Empty)
        {
            LoadingSaveData.GetInstance().SetNest(eggs);
        }
    }

    public void onEggsShoppingInfo(String eggsInfo)
    {
        UnityEngine.Debug.Log("onEggsShoppingInfo : " + eggsInfo);
    }
}
