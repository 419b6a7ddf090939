/*
 * Sorts skill slots for CharacterAttribute_UI's bulk upgrade pricing: lowest current level first,
 * ties broken by slot index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 


internal class mySkillIndex : IComparer<UISkillIndex>
{

    public int Compare(UISkillIndex x, UISkillIndex y)
    {
        if (x.Level.CompareTo(y.Level) != 0)
        {
            return x.Level.CompareTo(y.Level);
        }
        else
        {
            return x.index.CompareTo(y.index);
        }

    }
}

internal class UISkillIndex
{
    public int index;
    public int Level
    {
        get
        {

           
            // Read live on every comparison for CharacterAttribute_UI.instance's shown character.
            return Skill_LevelUp.GetInstance().GetSkillLevel((BaseCharacterID)(CharacterAttribute_UI.instance.CurShowEleNum+1) , index );
           
        }

    }

}
