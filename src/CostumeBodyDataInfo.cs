using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CostumeBodyDataInfo :ScriptableObject
{
    /// <summary>
    /// 衣服身体的局部，服装中，大部分都是身体，只有极少的衣服是针对脸或者头
    /// </summary>
    public List<CostumeBodyData> costumeBodyData;
}
[Serializable]
public class CostumeBodyData
{
    [Header("衣服编号")]
    [SerializeField]
    public ClothID bodyAccessoryID;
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

    [Header("性别")]
    [SerializeField]
    //男性 == 0，女性 == 1，男女分开 == 2（女款为ClothID加F），通用 == 3
    public int sex;
    /// <summary>
    /// Field 0 is skipped. Fields 6 and 7 are ';' lists that should be the same length so that each
    /// type lines up with its value, and field 10 is sex (0 male only, 1 female only, 2 both with the
    /// female art named by the ClothID plus "F", 3 shared; see CostumeBaseData.Init).
    /// </summary>
    public CostumeBodyData(string str)
    {
        string[] strs = str.Split(new char[] { ',' });
        bodyAccessoryID = (ClothID)Enum.Parse(typeof(ClothID), strs[1]);

        name = strs[2];

        GetType = strs[3];

        currencyType = (CurrencyType)Enum.Parse(typeof(CurrencyType), strs[4]);
        currencyNumber = int.Parse(strs[5]);

        string[] attributeSplit = strs[6].Split(new char[] { ';' });
        string[] attributeValue = strs[7].Split(new char[] { ';' });
        attributeType = new List<AttributeBounsType>();
        attribute = new List<float>();
        for (int i = 0; i < attributeSplit.Length; i++)
        {
            attributeType.Add((AttributeBounsType)Enum.Parse(typeof(AttributeBounsType), attributeSplit[i]));
        }
        for (int i = 0; i < attributeValue.Length; i++)
        {
            attribute.Add(float.Parse(attributeValue[i]));
        }
        introduce = strs[8];

        attributeTypeStr = strs[9];
        sex = int.Parse(strs[10]);
    }
}
