/// <summary>
/// A level's main goal (CheckPointData.mainCompetitionType).
/// </summary>
public enum MainCompetitionType
{
    Ranking,
    RaceTime,
    StrikeKill,
    ScoreMatch,
}
