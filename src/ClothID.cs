/// <summary>
/// 服装ID. Costume ids come from the server and the level table as numbers; 1..9 are the shop
/// costumes (Viking is the first), and a costume with separate female art (sex code 2) also
/// needs its "<name>F" member (id + 10), which CostumeBaseData builds from ToString() and
/// Enum.Parse reads back. Every BaseCharacterID has its built-in costume "<BaseCharacterID>Base".
/// </summary>
public enum ClothID
{
    Viking = 1,
    VikingF = 11,

    DustBase = 101,
    NinjaBase = 102,
    ChipBase = 103,
    MonkeyKingBase = 104,
    PrincessBase = 105,
}
