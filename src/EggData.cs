using System;

/// <summary>
/// 坐骑蛋, one egg in the player's nest.
/// </summary>
public class EggData
{
    /// <summary>Quality of the egg, an EggQuality value.</summary>
    public int quality;

    /// <summary>Hatching state shown by the egg item (EggItem.SetStateNum).</summary>
    public int state;

    /// <summary>When the egg finishes hatching. An egg still waiting has no end of its own: it would finish a
    /// full hatching time from now (MountSystemManager.HatchEndTime), which is what the egg page reads as it
    /// starts hatching the egg.</summary>
    public DateTime time
    {
        get { return state == 1 ? MountSystemManager.instance.HatchEndTime(quality) : endTime; }
        set { endTime = value; }
    }

    private DateTime endTime;
}
