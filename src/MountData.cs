using System;

/// <summary>
/// 坐骑存储数据, one mount the player owns. It travels to and from the server as
/// "id,mountId,level,skillLevel" (the form KBEServerMount reads).
/// </summary>
public class MountData
{
    /// <summary>Slot of the mount in the player's mount list.</summary>
    public int id;
    public MOUNTID mountId;
    public int level = 1;
    public int skillLevel = 1;

    public MountData()
    {
    }

    /// <summary>
    /// Reads the server string; the fourth field is optional and skillLevel stays 1 without it.
    /// </summary>
    public MountData(string iSaveDictionary)
    {
        if (!string.IsNullOrEmpty(iSaveDictionary))
        {
            string[] ss = iSaveDictionary.Split(',');
            id = Int32.Parse(ss[0]);
            mountId = (MOUNTID)Int32.Parse(ss[1]);
            level = Int32.Parse(ss[2]);
            if (ss.Length > 3)
            {
                skillLevel = Int32.Parse(ss[3]);
            }
        }
    }

    /// <summary>
    /// 把数据存储为字符串, in the form the string constructor reads.
    /// </summary>
    public string ConvertToSavedDictionary()
    {
        return id + "," + (int)mountId + "," + level + "," + skillLevel;
    }
}
