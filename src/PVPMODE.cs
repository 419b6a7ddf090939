/// <summary>
/// PVP room mode: normal or ladder.
/// </summary>
public enum PVPMODE
{
    normal,
    ladder,
}
