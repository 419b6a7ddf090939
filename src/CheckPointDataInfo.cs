/*
 * Describes stage setups loaded as a Unity asset. CheckPointData holds a stage's map, its main and
 * minor competition rules and its computer opponents. LevelComputers holds one opponent's looks,
 * levels and speed values, and Chance with ChanceNumber nests float lists. The string constructor
 * of CheckPointData parses the stage's own row and turns every later table row into a
 * LevelComputers, keeping the row order. The parameterless constructor only prepares the
 * per-opponent lists for building a stage in code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CheckPointDataInfo : ScriptableObject
{
    /// <summary>
    /// Edited in the Inspector; nothing in this class fills it.
    /// </summary>
    public List<CheckPointData> checkPointData;
}

[Serializable]
public class CheckPointData
{
    //地图具体信息
    #region 地图具体信息
    //地图上有啥？
    public List<string> mapBlock;
    //地图长度
    public float mapLength;

    #endregion
    //比赛内容
    #region 比赛内容
    //主要竞争
    public MainCompetitionType mainCompetitionType;
    //主要竞争使用的参数
    public List<float> mainCompetitionTypeCondition;
    //次要竞争
    public List<MinorCompetitionType> minorCompetitionType;
    //次要竞争参数
    public List<float> minorCompetitionTypeCondition;

    /// <summary>
    /// Filled only by the string constructor, in step with minorCompetitionType.
    /// </summary>
    public List<bool> isUpper;
    #endregion
    //玩家和电脑设定信息
    #region 玩家和电脑设定信息
    public int computerNumbers;
    /// <summary>
    /// 表示了所有的角色
    /// </summary>
    public List<BaseCharacterID> roleID;

    public List<NPCID> npc;
    public List<string> roleName;
    public List<ClothID> clothID;
    public List<FaceAccessoryID> faceAccessoryID;
    public List<HeadAccessoryID> headAccessoryID;
    public List<ExhaustAccessoryID> exhaustAccessoryID;
    public List<MOUNTID> mountID;
    public List<int> characterID;
    public List<int> roleLevel;
    public List<int> mountLevel;
    /// <summary>
    /// 平均速度
    /// </summary>
    public List<float> averageSpeed;
    public List<float> rangeSpeed;
    /// <summary>
    /// 掉落的距离
    /// </summary>
    public List<float> fallMeetDistance;
    public List<float> exceedMeetDistance;
    public List<Chance> chance;
    public List<int> playerLevel;
    public List<int> jumpLevel;
    public List<LevelComputers> levelComputers;
    #endregion
    /// <summary>
    /// Creates most lists empty but leaves isUpper, roleName, exhaustAccessoryID and levelComputers
    /// null, so code that fills a stage by hand must create those first.
    /// </summary>
    public CheckPointData()
    {
        //下面使用来在代码内部处理的
        mapBlock = new List<string>();

        mainCompetitionTypeCondition = new List<float>();

        minorCompetitionType = new List<MinorCompetitionType>();
        minorCompetitionTypeCondition = new List<float>();

        roleID = new List<BaseCharacterID>();

        npc = new List<NPCID>();
        clothID = new List<ClothID>();
        faceAccessoryID = new List<FaceAccessoryID>();
        headAccessoryID = new List<HeadAccessoryID>();
        mountID = new List<MOUNTID>();
        characterID = new List<int>();

        roleLevel = new List<int>();
        mountLevel = new List<int>();

        averageSpeed = new List<float>();
        rangeSpeed = new List<float>();
        fallMeetDistance = new List<float>();
        exceedMeetDistance = new List<float>();
        chance = new List<Chance>();

        playerLevel = new List<int>();
        jumpLevel = new List<int>();
    }
    /// <summary>
    /// The first row is mainCompetitionType,mapLength,blocks split by ';',computerNumbers, followed
    /// by triples of minor competition type, condition and isUpper. From index 4, i%3 gives 1 for the type, 2 for
    /// the condition and 0 for the flag.
    /// </summary>
    public CheckPointData(string str,string[]strs)
    {
        // str is the stage row and strs the whole table. Only the first-row fields, the minor rule
        // lists and levelComputers are set; mainCompetitionTypeCondition and the per-opponent
        // lists stay null.
        string[] firstStrs = str.Split(',');
        #region 地图信息
        //需要先解析第一行的信息
        mainCompetitionType = (MainCompetitionType)Enum.Parse(typeof(MainCompetitionType), firstStrs[0]);
        mapLength = float.Parse(firstStrs[1]);

        // "a;b;c" gives three blocks in order. An empty field still gives one empty block.
        string[] splitToSpaceArry = firstStrs[2].Split(';');
        mapBlock = new List<string>();
        for (int i = 0; i < splitToSpaceArry.Length; i++)
        {
            mapBlock.Add(splitToSpaceArry[i]);
        }
        #endregion
        #region 比赛内容
        //下面使用来在代码外定义的
        computerNumbers = int.Parse(firstStrs[3]);
        minorCompetitionTypeCondition = new List<float>();
        minorCompetitionType = new List<MinorCompetitionType>();
        isUpper = new List<bool>();
        // A row with 7 fields gives exactly one rule. An 8th field adds a type with no condition
        // or flag, leaving the lists unequal. The flag goes through bool.Parse, so it must read
        // "True" or "False".
        for (int i = 4; i < firstStrs.Length; i++)
        {
            if (i % 3 == 1)
            {
                minorCompetitionType.Add((MinorCompetitionType)Enum.Parse(typeof(MinorCompetitionType), firstStrs[i]));
            }
            else if (i % 3 == 2)
            {
                minorCompetitionTypeCondition.Add(float.Parse(firstStrs[i]));
            }else
            {
                isUpper.Add(bool.Parse(firstStrs[i]));
            }
        }
        #endregion

        levelComputers = new List<LevelComputers>();
        // The loop starts at 1, so strs[0] never becomes an opponent: five rows give four entries.
        // computerNumbers is not checked against this count.
        for (int i = 1; i < strs.Length; i++)
        {
            LevelComputers lc = new LevelComputers(strs[i]);
            levelComputers.Add(lc);
        }
    }
   
    /// <summary>
    /// Splits a comma list into a List&lt;T&gt;. Enum types go through Enum.Parse, which takes a
    /// member name or number; other types go through Convert.ChangeType. For example, "1,2" as int
    /// gives [1,2].
    /// </summary>
    private List<T> SetType<T>(string str)
    {
        List<T> list = new List<T>();
        string[] strs = str.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            if(typeof(T).IsEnum)
            {
                list.Add((T)Enum.Parse(typeof(T), strs[i]));
            }else
            {
                list.Add((T)Convert.ChangeType(strs[i], typeof(T)));
            }
            
        }
        return list;
    }

    
}
[Serializable]
public class LevelComputers
{
    public NPCID npc;
    /// <summary>
    /// 角色的名字
    /// </summary>
    public string roleName;
    public ClothID clothID;
    public FaceAccessoryID faceAccessoryID;
    public HeadAccessoryID headAccessoryID;
    public ExhaustAccessoryID exhaustAccessoryID;
    public MOUNTID mountID;
    public int roleLevel;
    public int mountLevel;
    public float averageSpeed;
    public float rangeSpeed;
    public float fallMeetDistance;
    public float exceedMeetDistance;
    public int playerLevel;
    public int jumpLevel;
    public LevelComputers()
    {
    }
    public LevelComputers(string str)
    {
        // The row needs at least 16 fields, and field 0 is skipped. npc and mountID parse by enum
        // name or number. The cloth and accessory IDs must be integers and are cast directly, so a
        // number with no defined member still becomes an enum value without error.
        string[] firstStrs = str.Split(',');
        //0和1都是id
        npc = (NPCID)Enum.Parse(typeof(NPCID), firstStrs[1]);
        roleName = firstStrs[2];
        clothID = (ClothID)(int.Parse(firstStrs[3]));
        faceAccessoryID = (FaceAccessoryID)(int.Parse(firstStrs[4]));
		headAccessoryID = (HeadAccessoryID)(int.Parse(firstStrs[5]));
        exhaustAccessoryID = (ExhaustAccessoryID)(int.Parse(firstStrs[6]));
		mountID = (MOUNTID)Enum.Parse(typeof(MOUNTID), firstStrs[7]);
		roleLevel = int.Parse(firstStrs[8]);
		mountLevel = int.Parse(firstStrs[9]);
		averageSpeed = float.Parse(firstStrs[10]);
		rangeSpeed = float.Parse(firstStrs[11]);
		fallMeetDistance = float.Parse(firstStrs[12]);
		exceedMeetDistance = float.Parse(firstStrs[13]);
		playerLevel = int.Parse(firstStrs[14]);
        jumpLevel = int.Parse(firstStrs[15]);
    }
}
/// <summary>
/// 策略，二维数组
/// </summary>
[Serializable]
public class Chance
{
    /// <summary>
    /// Each ChanceNumber is one row of floats, so chance[i].chance[j] reads row i, column j.
    /// </summary>
    public List<ChanceNumber> chance;
    public Chance()
    {
        chance = new List<ChanceNumber>();
    }
}
[Serializable]
public class ChanceNumber
{
    public List<float> chance;
    public ChanceNumber()
    {
        chance = new List<float>();
    }
}
