/// <summary>
/// 受阻状态. Sent between players as a number (Character casts it back), in the order the
/// receiving switch handles them; Null is the unhindered state.
/// </summary>
public enum HeartStyle
{
    Null = 0,
    Electric,
    Dizzy,
    Wool,
    Slid,
    GoBack,
    Bubble,
    Leafattack,
    Silentmagic,
    SuperSilent,
    Messfiled,
    Glue,
}
