using System;

/// <summary>
/// 坐骑信息, the display data of one mount (LoadingResources.MountInfoData).
/// </summary>
public class MountInfo
{
    public MOUNTID mountID;

    /// <summary>The mount's shown name.</summary>
    public string Name;

    /// <summary>
    /// One table line: id (skipped), mountID (a MOUNTID name or number) and Name.
    /// </summary>
    public MountInfo(string str)
    {
        string[] strs = str.Split(',');
        mountID = (MOUNTID)Enum.Parse(typeof(MOUNTID), strs[1]);
        Name = strs[2];
    }
}
