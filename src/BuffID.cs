/// <summary>
/// Buffs and debuffs handled by BuffMgr.AddBuff / RemoveBuffID.
/// </summary>
public enum BuffID
{
    ADDSPEED,
    SUBSPEED,
    SHIELD,
    DISABLEJUMPONE,
    DISABLEJUMPTWO,
    DISABLESKILLONE,
    DISABLESKILLTWO,
    DECEMAGIC,
    MESSOPERATE,
    SUBNEGATIVE,
}
