/*
 * Stores the costume list from the engine through LoadingSaveData.SetCostume; an empty list is
 * ignored and nothing is stored.
 */
using System.Collections.Generic;

public class KBECostume : KBEBase
{
    public KBECostume()
    {
    }

    public override void InstallEvents()
    {
        KBEngine.Event.registerOut("onCostumeList", this, "onCostumeList");
    }

    public void onCostumeList(List<object> costumes)
    {
        if (costumes.Count != 0)
        {
            LoadingSaveData.GetInstance().SetCostume(costumes);
        }
    }
}
