/// <summary>
/// Which CharacterAnim a racer plays: normal, impact, skate or tied.
/// </summary>
public enum StateStyle
{
    Normal,
    Impact,
    Skate,
    Tied,
}
