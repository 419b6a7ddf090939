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

    /// <summary>When the egg finishes hatching.</summary>
    public DateTime time;
}
