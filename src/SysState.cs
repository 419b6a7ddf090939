/// <summary>
/// State of a system in SysStateMgr.StateArr: 0 open, 1 closed.
/// </summary>
public enum SysState
{
    Open = 0,
}
