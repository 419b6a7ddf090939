/*
 * Forwards lottery events to LuckyDrawManager. The info event passes the state and the six award
 * lists through unchanged. The interval event stores two times in TargetTime and then notifies
 * listeners.
 */
using System;
using System.Collections.Generic;

public class KBELottery : KBEBase
{
    public KBELottery()
    {
    }

    public override void InstallEvents()
    {
        KBEngine.Event.registerOut("onLotteryInfo", this, "onLotteryInfo");
        KBEngine.Event.registerOut("onLotteryIntervalTime", this, "onLotteryIntervalTime");
    }

    public void onLotteryInfo(Int32 state, List<object> alowawards, List<object> amidawards,
         List<object> ahighawards, List<object> blowawards, List<object> bmidawards, List<object> bhighawards)
    {
        LuckyDrawManager.TriggerOnGetLotteryInfo(state, alowawards, amidawards, ahighawards, blowawards,
            bmidawards, bhighawards);
    }

    public void onLotteryIntervalTime(int lowTime, int highTime)
    {
        // Slot 0 holds the low time and slot 1 the high time; both are written before
        // TriggerOnFreshTargetTime so listeners read the new pair.
        LuckyDrawManager.TargetTime[0] = lowTime;
        LuckyDrawManager.TargetTime[1] = highTime;
        LuckyDrawManager.TriggerOnFreshTargetTime();
    }
}
