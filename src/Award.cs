using System;

/// <summary>
/// One reward: what it is and how much (for coins, diamonds and stamina the amount; for a mount,
/// costume or egg the item id, see AwardType).
/// </summary>
[Serializable]
public class Award
{
    public AwardType awardType;

    public int awardNum;
}
