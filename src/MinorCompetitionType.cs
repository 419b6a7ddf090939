/// <summary>
/// A level's side goals, parsed by name from the level table.
/// </summary>
public enum MinorCompetitionType
{
    Rank,
    RaceTime,
    StrikeKill,
    Score,
    BeHit,
}
