/*
 * Holds one account level's row: the exp needed, the gold bonus, the physical limit and optional
 * currency rewards. It is filled either by Unity serialization or by parsing a comma row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class AccountLevelData
{
    #region 属性
    [Header("账号等级")]
    [SerializeField]
    public int level;
    [Header("升级经验")]
    [SerializeField]
    public float exp;
    [SerializeField]
    [Header("金币加成")]
    public float glodBouns;
    [Header("体力上限")]
    [SerializeField]
    public int physicalLimit;
    [SerializeField]
    [Header("每个人物货币种类")]
    public List<CurrencyType> currencyTypes;

    [SerializeField]
    [Header("每个人物货币数目")]
    public List<int> currencyNumber;
    #endregion
    public AccountLevelData()
    {
    }
    public AccountLevelData(string str)
    {
        // Fields 0 to 3 are fixed. For example, "3,500,1.2,60,Coin,100" gives level 3, exp 500 and
        // one Coin reward of 100. With only four fields, both lists stay null.
        string[] firstSplit = str.Split(',');
        level = int.Parse(firstSplit[0]);
        exp = float.Parse(firstSplit[1]);
        glodBouns = float.Parse(firstSplit[2]);
        physicalLimit = int.Parse(firstSplit[3]);

        //currencyType以后都是成对出现的
        int length = firstSplit.Length;
        if (length <= 4)
        {
            return;
        }
        currencyTypes = new List<CurrencyType>();

        currencyNumber = new List<int>();
        for (int i = 4; i < length; i++)
        {
            // From index 4, even indices are types and odd indices are counts. A trailing unpaired
            // type leaves currencyTypes one entry longer than currencyNumber.
            if (i % 2 == 0)
            {
                currencyTypes.Add((CurrencyType)Enum.Parse(typeof(CurrencyType), firstSplit[i]));
            }
            else
            {
                currencyNumber.Add(int.Parse(firstSplit[i]));
            }
        }
    }
}
