/*
 * Holds per-level role settings. RoleDataManager parses one comma-separated row into speeds,
 * upgrade costs, skill unlocks and bonuses. RoleID builds a list of them from an array of rows,
 * skipping the first. RoleDataInfo and RoleDataManagerInfo are ScriptableObject containers for
 * these lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 角色数据配置
/// </summary>
[Serializable]
public class RoleDataManager {
    [Header("速度")]
    [SerializeField]
    public float velocityFront;  // 速度
    public float velocity;  // 速度
    [Header("最大速度")] [SerializeField]
    public float maxVelocityFront; // 最大速度
    public float maxVelocity; // 最大速度

    [Header("升级物资")]
    public CurrencyType currencyName;  //消耗类型
    public Int32 currencyNumber; //消耗物资的数量

    /// <summary>
    /// Second upgrade cost; left at the enum default and 0 unless row column 7 has text.
    /// </summary>
    public CurrencyType _currencyName;  //消耗类型
    public Int32 _currencyNumber; //消耗物资的数量

    [Header("技能1")][SerializeField]
    public SkillName skillOneID = SkillName.Mine;          //获得技能名称
    public Int32 skillOneLevel = 1;  //技能等级

    [Header("技能2")][SerializeField]
    public SkillName skillTwoID = SkillName.Mine;          //获得技能名称
    public Int32 skillTwoLevel = 1;  //技能等级

    [Header("技能3")][SerializeField]
    public SkillName skillThreeID = SkillName.Mine;          //获得技能名称
    public Int32 skillThreeLevel = 1;  //技能等级

    [Header("技能4")][SerializeField]
    public SkillName skillFourID = SkillName.Mine;          //获得技能名称
    public Int32 skillFourLevel = 1;  //技能等级

    [Header("技能5")][SerializeField]
    public SkillName skillFiveID = SkillName.Mine;          //获得技能名称
    public Int32 skillFiveLevel = 1;  //技能等级

    [Header("技能6")][SerializeField]
    public SkillName skillSixID = SkillName.Mine;          //获得技能名称
    public Int32 skillSixLevel = 1;  //技能等级

    /// <summary>
    /// Parallel lists: entry k comes from columns 9 + 2k and 10 + 2k, six pairs in all.
    /// </summary>
    public List<SkillName> skillID = new List<SkillName>();
    public List<Int32> limitlevel = new List<Int32>();         //技能解锁等级

    [Header("经验加成")] [SerializeField]
    public Single expPlus; //经验加成

    [Header("金币加成")] [SerializeField]
    public Single goldBouns; //金币加成

    [Header("碎片获得概率")] [SerializeField]
    public Single pieceChance; //碎片获得概率

    [SerializeField][Header("减速减免")]
    public float decAvoidVelocityPlus; //减速减免

    [SerializeField][Header("无敌时间")]
    public float invincibleTimeFont;  //无敌时间
    public float invincibleTime;  //无敌时间

    [SerializeField][Header("召唤坐骑星星")]
    public float mountStarNeed;   //召唤坐骑星星所需数量

    [SerializeField][Header("复活时间")]
    public float reviveTimeFont;  //复活时间
    public float reviveTime;  //复活时间

    public RoleDataManager() { }

    public RoleDataManager(String str) {
        // Column 0 is never read and anything past column 27 is ignored; a row with fewer than 28
        // columns throws IndexOutOfRangeException, and bad text throws from Parse.
        String[] strArr = str.Split(',');
        velocityFront = Single.Parse(strArr[1]);
        velocity = Single.Parse( strArr[2]);
        maxVelocityFront = Single.Parse(strArr[3]);
        maxVelocity = Single.Parse(strArr[4]);

        currencyName = (CurrencyType)Enum.Parse(typeof(CurrencyType), strArr[5]);
        currencyNumber = Int32.Parse(strArr[6]);

        if(strArr[7] != String.Empty) {
            _currencyName = (CurrencyType)Enum.Parse(typeof(CurrencyType), strArr[7]);
            _currencyNumber = Int32.Parse(strArr[8]);
        }

        // Example: column 9 is odd and goes to skillID, column 10 to limitlevel, and so on until
        // column 20 gives the sixth level.
        for(Int32 index = 9; index < 21; ++index) {
            if(index % 2 == 1) {
                skillID.Add((SkillName)Enum.Parse(typeof(SkillName), strArr[index]));
            } else {
                limitlevel.Add(Int32.Parse(strArr[index]));
            }
        }

        expPlus = Single.Parse(strArr[21]); ;
        goldBouns = Single.Parse(strArr[22]);
        pieceChance = Single.Parse(strArr[23]);
        decAvoidVelocityPlus = Single.Parse(strArr[24]);
        // Only invincibleTime and reviveTime are parsed; the "Font" variants stay 0.
        invincibleTime = Single.Parse(strArr[25]);
        mountStarNeed = Single.Parse(strArr[26]);
        reviveTime = Single.Parse(strArr[27]);

    }



}


/// <summary>
/// 角色数据等级组
/// </summary>
[Serializable]
public class RoleID {
    [SerializeField]
    public List<RoleDataManager> roleData;          //角色数据

    public RoleID() {
        roleData = new List<RoleDataManager>();
    }

    public RoleID(String[] str) {
        roleData = new List<RoleDataManager>();
        // str[0] is skipped, so 4 rows give 3 managers with roleData[0] built from str[1]; an
        // empty array gives an empty list.
        for(int index = 0; index < str.Length - 1; ++index) {
            RoleDataManager manager = new RoleDataManager(str[index+1]);
            roleData.Add(manager);
        }
    }
}

/// <summary>
/// 角色系列
/// </summary>
[Serializable]
public class RoleDataInfo : ScriptableObject {
    public List<RoleDataManager> roleData;          //角色数据
}

/// <summary>
/// 角色数据管理器
/// </summary>
public class RoleDataManagerInfo : ScriptableObject {
    public List<RoleID> roleData;          //角色数据
}
