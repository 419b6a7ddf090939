/// <summary>
/// 脸饰ID. Ids come as numbers from the server and the level table (1..9 are shop items);
/// every BaseCharacterID has its base face "<BaseCharacterID>Base", found with Enum.Parse.
/// </summary>
public enum FaceAccessoryID
{
    none = 0,

    DustBase = 101,
    NinjaBase = 102,
    ChipBase = 103,
    MonkeyKingBase = 104,
    PrincessBase = 105,
}
