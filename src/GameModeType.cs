/// <summary>
/// 游戏模式. The default value is the normal networked PVP race (the online modes are the
/// default one and the ladder); TALK is the mode in which the interactive AI adapts its level.
/// </summary>
public enum GameModeType
{
    PVPNormal = 0,  //普通对战
    PVPLadder,      //天梯
    Practice,       //练习
    Guide,          //新手引导
    TALK,
}
