/// <summary>
/// Build mode flag (ConstItem.GameModeType).
/// </summary>
public enum ModeType
{
    Release,
}
