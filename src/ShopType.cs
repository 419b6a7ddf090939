/// <summary>
/// 商城页: the value is the shop tab (0 diamonds, 1 coins, 2 energy).
/// </summary>
public enum ShopType
{
    Diamond = 0,
    Coin = 1,
    Manual = 2,
}
