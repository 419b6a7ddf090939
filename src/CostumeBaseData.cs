/*
 * Holds one clothing entry with two names: ShowStr picks the art for the current character's
 * gender, and SaveStr names the item for ownership and bonuses. Regular entries take both names
 * from a CostumeBodyData, while a built-in base costume uses the character ID followed by "Base"
 * for every name.
 */
using UnityEngine;

public class CostumeBaseData
{
	public CostumeBodyData BaseInfo;
	public string ShowStr;
	public string SaveStr;	
	public bool IsLock;

	string FemaleStr;
    string MaleStr;
    //角色内置服装标识
	bool isCharacterCostume;
    /// <summary>
    /// With the default arguments the entry is regular; for a base costume info is ignored, and for
    /// example BaseCharacterID.Dust gives "DustBase" for all four names.
    /// </summary>
    public CostumeBaseData(CostumeBodyData info, bool characterCostumeFlag = false, BaseCharacterID characterID = BaseCharacterID.Dust)
    {
		if (!characterCostumeFlag) {
			BaseInfo = info;
			isCharacterCostume = false;
			Init ();
			ChangeCharacter (characterID);
		} else {
			/*** 角色内置服装 ***/
			isCharacterCostume = true;
			SaveStr = ShowStr = FemaleStr = MaleStr = characterID.ToString () + "Base";
		}
    }

	void Init(){
		// Sex codes: 0 is male only, 1 is female only, 2 uses separate art with an F suffix for
		// females, and 3 is shared. For codes 0 and 1, the other gender's name stays null, so
		// ShowStr can become null.
		switch (BaseInfo.sex)
		{
			case 0:
				FemaleStr = null;
				MaleStr = BaseInfo.bodyAccessoryID.ToString();
				break;
			case 1:
				FemaleStr = BaseInfo.bodyAccessoryID.ToString();
				MaleStr = null;
				break;
			case 2:
				MaleStr = BaseInfo.bodyAccessoryID.ToString();
				FemaleStr = BaseInfo.bodyAccessoryID.ToString() + "F";
				break;
			case 3:
				MaleStr = BaseInfo.bodyAccessoryID.ToString();
				FemaleStr = BaseInfo.bodyAccessoryID.ToString();
				break;
		} 	
		// SaveStr never depends on gender; only ShowStr changes with the character.
		SaveStr = BaseInfo.bodyAccessoryID.ToString();

	}

    /// <summary>
    /// Regular entries pick the female or male name for the given 1-based character ID; base
    /// entries rebuild all names from the new character.
    /// </summary>
    public void ChangeCharacter(BaseCharacterID characterID)
    {
        if (!isCharacterCostume)
        {
            bool isFemale = DressSceneManager.IsFemale((int)characterID);
            if (isFemale)
            {
                ShowStr = FemaleStr;
            }
            else
            {
                ShowStr = MaleStr;
            }

        }
        else
        {
            /*** 角色内置服装 ***/
			SaveStr = ShowStr = FemaleStr = MaleStr = characterID.ToString() + "Base";
        }
    }

	/// <summary>
	/// Formats the two names and the IsLock flag on one line.
	/// </summary>
	public string ToString(){
		return string.Format ("ShowStr : {0} , SaveStr : {1}, IsLock : {2}", ShowStr, SaveStr, IsLock);
	}
}
