/*
 * A lazily created singleton whose CurrencyAdd applies a signed change to coin, diamonds or mount
 * golden pieces on AccountInformation. It refuses any change that would take the total below zero
 * and reports through its bool result whether the change was applied.
 */
using UnityEngine;

/// <summary>
/// 用来对货币进行加减
/// </summary>
public class CurrencyManager
{
    private static CurrencyManager mInstance;
    public CurrencyManager()
    {
    }
    public static bool hasInstance
    {
        get
        {
            return mInstance != null;
        }
    }
    public static CurrencyManager GetInstance()
    {
        if (!hasInstance)
        {
            mInstance = new CurrencyManager();
        }
        return mInstance;
    }

    /// <summary>
    /// 提供货币的加减
    /// </summary>
    public bool CurrencyAdd(CurrencyType currencyType, int currencyNumber)
    {
        bool result = false;
        switch (currencyType)
        {
            case CurrencyType.Coin:
                // currencyNumber is signed, and a spend larger than the balance is refused: 50
                // coins with -80 returns false. A gain always passes. The += goes through the Coin
                // setter, which sends a spend request; the cached balance changes later, through
                // svrCoin.
                if (AccountInformation.Instance.Coin >= -currencyNumber)
                {
                    result = true;
                    AccountInformation.Instance.Coin += currencyNumber;
                }
                break;
            case CurrencyType.Diamonds:
                if (AccountInformation.Instance.Diamond >= -currencyNumber)
                {
                    result = true;
                    AccountInformation.Instance.Diamond += currencyNumber;
                }
                break;
            case CurrencyType.MountGoldenPieces:
                if(AccountInformation.Instance.MountGoldenPieces >= -currencyNumber)
                {
                    result = true;
                    // The setter takes the change itself and adds it to the count.
                    AccountInformation.Instance.MountGoldenPieces = currencyNumber;
                }
                break;
        }
        // Any other currency type returns false and changes nothing.
        return result;
    }
}
