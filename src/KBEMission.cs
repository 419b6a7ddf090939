/*
 * On the finished-missions event, an empty list makes LoadingSaveData call
 * LoadingFristCheckPointDynamicData, and a non-empty list is passed to SetCheckLevel.
 */
using System.Collections.Generic;

public class KBEMission : KBEBase
{
    public KBEMission()
    {
    }

    public override void InstallEvents()
    {
        KBEngine.Event.registerOut("onFinishedMissions", this, "onFinishedMissions");
    }

    public void onFinishedMissions(List<object> missions)
    {
        if (missions.Count == 0)
        {
            LoadingSaveData.GetInstance().LoadingFristCheckPointDynamicData();
        }
        else
        {
            LoadingSaveData.GetInstance().SetCheckLevel(missions);
        }
    }
}
