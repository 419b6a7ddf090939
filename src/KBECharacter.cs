/*
 * Handles the character-list event: an empty list makes LoadingSaveData call
 * LoadingroleDynamicData with 0, and a non-empty list is stored through SetRole.
 */
using System.Collections.Generic;

public class KBECharacter : KBEBase
{
    public KBECharacter()
    {
    }

    public override void InstallEvents()
    {
        KBEngine.Event.registerOut("onCharacterList", this, "onCharacterList");
    }

    public void onCharacterList(List<object> characters)
    {
        if (characters.Count == 0)
        {
            LoadingSaveData.GetInstance().LoadingroleDynamicData(0);
        }
        else
        {
            LoadingSaveData.GetInstance().SetRole(characters);
        }
    }
}
