/// <summary>
/// Indices of the PVP room's bottom buttons in TVCtrl_UI scene 6's btnArr.
/// </summary>
public enum TeamUIBtnIndex
{
    MatchPlayer = 0,
    CancelMatch,
    TeamFight,
    TeamLadderFight,
    WaitMatchPlayer,
}
