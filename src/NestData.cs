using System;

/// <summary>
/// 蛋窝数据, the price of an egg of one quality and of hatching it at once
/// (LoadingResources.nestData, indexed by EggQuality).
/// </summary>
public class NestData
{
    /// <summary>Currency of both prices; its name is also the price sprite.</summary>
    public CurrencyType currency;

    /// <summary>Price of the egg.</summary>
    public int price;

    /// <summary>Price of hatching at once, per hour of hatching left.</summary>
    public int hatchPrice;

    /// <summary>
    /// One table line: quality (skipped), currency (a CurrencyType name or number), price and
    /// hatchPrice.
    /// </summary>
    public NestData(string str)
    {
        string[] strs = str.Split(',');
        currency = (CurrencyType)Enum.Parse(typeof(CurrencyType), strs[1]);
        price = int.Parse(strs[2]);
        hatchPrice = int.Parse(strs[3]);
    }
}
