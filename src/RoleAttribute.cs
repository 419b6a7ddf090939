using System;
using System.Collections.Generic;

/// <summary>
/// 角色存储数据, the saved state of one character. It travels to and from the server as one comma
/// string, "id,level,mount,cloth,face,head,exhaust,isBattle,isUnlock,buyEnable" plus six skill
/// levels, every enum as its number and every flag as 1 or 0 (the form KBEServerCharacter reads).
/// </summary>
[Serializable]
public class RoleAttribute
{
    public BaseCharacterID baseCharacterID;
    public int level;
    public int currentMount;
    public ClothID currentCloth;
    public FaceAccessoryID currentFace;
    public HeadAccessoryID currentHead;
    public ExhaustAccessoryID currentExhaust;
    public bool isBattle;
    public bool isUnlock;
    public bool buyEnable;
    /// <summary>Levels of the character's six skills.</summary>
    public List<int> level_skill;

    /// <summary>
    /// A level 1 character whose first four skills are at level 1 and last two not learnt, as
    /// the server string without skill fields gives.
    /// </summary>
    public RoleAttribute()
    {
        level = 1;
        level_skill = DefaultSkillLevels();
    }

    public RoleAttribute(RoleAttribute other)
    {
        baseCharacterID = other.baseCharacterID;
        level = other.level;
        currentMount = other.currentMount;
        currentCloth = other.currentCloth;
        currentFace = other.currentFace;
        currentHead = other.currentHead;
        currentExhaust = other.currentExhaust;
        isBattle = other.isBattle;
        isUnlock = other.isUnlock;
        buyEnable = other.buyEnable;
        level_skill = other.level_skill != null ? new List<int>(other.level_skill) : DefaultSkillLevels();
    }

    /// <summary>
    /// Reads the server string. It needs at least 10 fields; with more, fields 10 to 15 are the
    /// six skill levels. Flags are true only for "1". A null string gives the defaults.
    /// </summary>
    public RoleAttribute(string iSaveDictionary) : this()
    {
        if (iSaveDictionary != null)
        {
            string[] ss = iSaveDictionary.Split(',');
            baseCharacterID = (BaseCharacterID)Int32.Parse(ss[0]);
            level = Int32.Parse(ss[1]);
            currentMount = Int32.Parse(ss[2]);
            currentCloth = (ClothID)Int32.Parse(ss[3]);
            currentFace = (FaceAccessoryID)Int32.Parse(ss[4]);
            currentHead = (HeadAccessoryID)Int32.Parse(ss[5]);
            currentExhaust = (ExhaustAccessoryID)Int32.Parse(ss[6]);
            isBattle = ss[7] == "1";
            isUnlock = ss[8] == "1";
            buyEnable = ss[9] == "1";
            if (ss.Length > 10)
            {
                level_skill = new List<int>();
                for (int i = 10; i < 16; i++)
                {
                    level_skill.Add(Int32.Parse(ss[i]));
                }
            }
        }
    }

    /// <summary>
    /// 把数据存储为字符串, in the form the string constructor reads.
    /// </summary>
    public string ConvertToSavedDictionary()
    {
        List<string> fields = new List<string>();
        fields.Add(((int)baseCharacterID).ToString());
        fields.Add(level.ToString());
        fields.Add(currentMount.ToString());
        fields.Add(((int)currentCloth).ToString());
        fields.Add(((int)currentFace).ToString());
        fields.Add(((int)currentHead).ToString());
        fields.Add(((int)currentExhaust).ToString());
        fields.Add(isBattle ? "1" : "0");
        fields.Add(isUnlock ? "1" : "0");
        fields.Add(buyEnable ? "1" : "0");
        for (int i = 0; i < level_skill.Count; i++)
        {
            fields.Add(level_skill[i].ToString());
        }
        return string.Join(",", fields.ToArray());
    }

    private static List<int> DefaultSkillLevels()
    {
        return new List<int> { 1, 1, 1, 1, 0, 0 };
    }
}
