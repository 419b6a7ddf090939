using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 脸饰数据, one face accessory of the dressing room (LoadingResources.costumeFaceData).
/// </summary>
[Serializable]
public class CostumeFaceData
{
    [Header("脸饰编号")]
    [SerializeField]
    public FaceAccessoryID faceAccessoryID;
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

    /// <summary>
    /// One table line in the form of CostumeBodyData's: field 0 is skipped, field 1 is the
    /// FaceAccessoryID name (or number), fields 6 and 7 are ';' lists that line up type with value
    /// (an empty field gives an empty list).
    /// </summary>
    public CostumeFaceData(string str)
    {
        string[] strs = str.Split(new char[] { ',' });
        faceAccessoryID = (FaceAccessoryID)Enum.Parse(typeof(FaceAccessoryID), strs[1]);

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
    }
}
