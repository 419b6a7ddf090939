using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 尾气特效数据, one exhaust effect of the dressing room (LoadingResources.costumeExhaustData):
/// the costume fields plus where the effect sits behind the racer and whether it shows while
/// jumping.
/// </summary>
[Serializable]
public class CostumeExhaustData
{
    [Header("尾气编号")]
    [SerializeField]
    public ExhaustAccessoryID exhaustAccessoryID;
    [SerializeField]
    [Header("名称")]
    public string name;
    [SerializeField]
    [Header("获取来源")]
    public string GetType;

    [Header("购买货币种类")]
    [SerializeField]
    public CurrencyType currencyType;
    [Header("购买货币数目")]
    [SerializeField]
    public int currencyNumber;

    [SerializeField]
    [Header("加成属性种类")]
    public List<AttributeBounsType> attributeType;
    [Header("加成属性")]
    [SerializeField]
    public List<float> attribute;

    [SerializeField]
    [Header("介绍")]
    public string introduce;

    [Header("属性介绍")]
    [SerializeField]
    public string attributeTypeStr;

    [Header("初始位置")]
    [SerializeField]
    //尾气在RunSmoke下的局部位置
    public Vector3 inital_pos;

    [Header("跳跃时显示")]
    [SerializeField]
    public bool appear;

    /// <summary>
    /// One table line in the form of CostumeBodyData's: field 0 is skipped, field 1 is the
    /// ExhaustAccessoryID name (or number), fields 6 and 7 are ';' lists that line up type with
    /// value (an empty field gives an empty list), field 10 is inital_pos as "x;y;z" and field 11
    /// is appear (True/False).
    /// </summary>
    public CostumeExhaustData(string str)
    {
        string[] strs = str.Split(new char[] { ',' });
        exhaustAccessoryID = (ExhaustAccessoryID)Enum.Parse(typeof(ExhaustAccessoryID), strs[1]);

        name = strs[2];

        GetType = strs[3];

        currencyType = (CurrencyType)Enum.Parse(typeof(CurrencyType), strs[4]);
        currencyNumber = int.Parse(strs[5]);

        attributeType = new List<AttributeBounsType>();
        attribute = new List<float>();
        if (strs[6] != string.Empty)
        {
            string[] attributeSplit = strs[6].Split(new char[] { ';' });
            for (int i = 0; i < attributeSplit.Length; i++)
            {
                attributeType.Add((AttributeBounsType)Enum.Parse(typeof(AttributeBounsType), attributeSplit[i]));
            }
        }
        if (strs[7] != string.Empty)
        {
            string[] attributeValue = strs[7].Split(new char[] { ';' });
            for (int i = 0; i < attributeValue.Length; i++)
            {
                attribute.Add(float.Parse(attributeValue[i]));
            }
        }
        introduce = strs[8];

        attributeTypeStr = strs[9];

        string[] pos = strs[10].Split(new char[] { ';' });
        inital_pos = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
        appear = bool.Parse(strs[11]);
    }
}
