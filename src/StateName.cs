/// <summary>
/// Racer state, one per Character_*State.
/// </summary>
public enum StateName
{
    ReadyState,
    RunState,
    JumpOnceState,
    JumpTwiceState,
    FallState,
    HeartState,
    DeathState,
}
