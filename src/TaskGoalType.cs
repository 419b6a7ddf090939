/// <summary>
/// Where a task's "go" button leads.
/// </summary>
public enum TaskGoalType
{
    None,
    PVPLadder,
    PVPNormal,
    PVP,
    Level,
    Game,
    Character,
    Mount,
    Egg,
}
