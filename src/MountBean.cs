using System;

/// <summary>
/// 坐骑等级数据, one level row of a mount: how long a ride lasts and its boost, the values shown on
/// the pet page, the price of the next level and the mount's skill.
/// </summary>
[Serializable]
public class MountBean
{
    /// <summary>How long a ride lasts (seconds).</summary>
    public float lastTime;
    /// <summary>How long the ride's boost lasts (seconds).</summary>
    public float accelerateTime;
    /// <summary>Speed the ride adds.</summary>
    public float maxVelocity;

    /// <summary>Ride length shown on the pet page; -1 hides the row.</summary>
    public float lastTimePoint;
    /// <summary>Speed shown on the pet page; -1 hides the row.</summary>
    public float maxVelocityPoint;
    /// <summary>Boost length shown on the pet page; -1 hides the row.</summary>
    public float accelerateTimePoint;

    /// <summary>Currency of the upgrade price, a CurrencyType name ("Coin", "Diamonds").</summary>
    public string moneyKinds;
    public int price;

    public SkillName skillName;
    /// <summary>Highest skill level at this mount level.</summary>
    public int limitLevel;

    public MountBean(MountBean other)
    {
        lastTime = other.lastTime;
        accelerateTime = other.accelerateTime;
        maxVelocity = other.maxVelocity;
        lastTimePoint = other.lastTimePoint;
        maxVelocityPoint = other.maxVelocityPoint;
        accelerateTimePoint = other.accelerateTimePoint;
        moneyKinds = other.moneyKinds;
        price = other.price;
        skillName = other.skillName;
        limitLevel = other.limitLevel;
    }

    /// <summary>
    /// One table line of 11 comma fields: level (skipped), lastTime, accelerateTime, maxVelocity,
    /// lastTimePoint, maxVelocityPoint, accelerateTimePoint, moneyKinds, price, skillName (a
    /// SkillName name) and limitLevel.
    /// </summary>
    public MountBean(string str)
    {
        string[] strArr = str.Split(',');
        lastTime = Single.Parse(strArr[1]);
        accelerateTime = Single.Parse(strArr[2]);
        maxVelocity = Single.Parse(strArr[3]);
        lastTimePoint = Single.Parse(strArr[4]);
        maxVelocityPoint = Single.Parse(strArr[5]);
        accelerateTimePoint = Single.Parse(strArr[6]);
        moneyKinds = strArr[7];
        price = Int32.Parse(strArr[8]);
        skillName = (SkillName)Enum.Parse(typeof(SkillName), strArr[9]);
        limitLevel = Int32.Parse(strArr[10]);
    }
}
