/// <summary>
/// 货币类型. The numbers are the server's currency codes (skill upgrade prices are "1:100",
/// SvrEventReceiver pays with "0:1:" for coins and "0:2:" for diamonds); the names are parsed from
/// the tables and are tk2d sprite names.
/// </summary>
public enum CurrencyType
{
    Coin = 1,              //金币
    Diamonds = 2,          //钻石
    Physical = 3,          //体力
    MountGoldenPieces = 4, //坐骑金色碎片
}
