/// <summary>
/// Bonus kinds a costume grants, parsed by name from the costume table and used as the key of
/// TemporaryData.plus (gold, attack, accelerate and decelerate skills, and the DL/RT/PT bonuses).
/// </summary>
public enum AttributeBounsType
{
    GoldBouns,
    ATSCBouns,
    ASCBouns,
    DSCBouns,
    DLBouns,
    RTBouns,
    PTBouns,
}
