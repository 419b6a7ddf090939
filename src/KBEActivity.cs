/*
 * Receives activity events from the engine and hands activity lists and per-activity state updates
 * to PrmDataSystem unchanged. The callbacks only fire once InstallEvents has run.
 */
using System;
using System.Collections.Generic;

public class KBEActivity : KBEBase
{
    public KBEActivity()
    {
    }

    public override void InstallEvents()
    {
        // Each event is bound to a method by its name as a string, so that string must match the
        // method name exactly.
        KBEngine.Event.registerOut("onActivityInfoReq", this, "onActivityInfoReq");
        KBEngine.Event.registerOut("onUpdateActivityData", this, "onUpdateActivityData");
        KBEngine.Event.registerOut("onActivitysInfo", this, "onActivitysInfo");
    }

    public void onActivityInfoReq(List<object> activitys)
    {
        PrmDataSystem.onActivityInfoReq(activitys);
    }

    public void onUpdateActivityData(Int64 activityID,int errorcode)
    {

    }

    public void onActivitysInfo(Int64 activityID, Int32 state, string userdata)
    {
        PrmDataSystem.ReceiveSvrFreshData(activityID, state, userdata);
    }
}
