using System;
using System.Collections.Generic;

/// <summary>
/// 坐骑等级组, every level row of one mount; mountLevel[level - 1] is the row of a level.
/// </summary>
[Serializable]
public class MountLevel
{
    public List<MountBean> mountLevel;

    public MountLevel()
    {
        mountLevel = new List<MountBean>();
    }

    /// <summary>
    /// The first string is skipped, so mountLevel[0] comes from str[1] (as RoleID reads its rows).
    /// </summary>
    public MountLevel(String[] str)
    {
        mountLevel = new List<MountBean>();
        for (int index = 0; index < str.Length - 1; ++index)
        {
            mountLevel.Add(new MountBean(str[index + 1]));
        }
    }
}
