using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 配置表. The game's tables, read once on first use from the text files under Resources/Data with
/// the row parsers of their element classes. Reached as LoadingResources.Instance and as
/// Singleton&lt;LoadingResources&gt;.Instance.
/// A table file is plain UTF-8 text, one record a line, with no spaces around the commas. The tables
/// whose parser takes several lines (Role, Skill, Mount, CheckPoint) are split into blocks by a blank
/// line, and the first line of a block names its key.
/// </summary>
public class LoadingResources : Singleton<LoadingResources>
{
    /// <summary>
    /// 账号等级, keyed by the account level itself (AccountInformation.Level, from 1).
    /// File Data/AccountLevel: one AccountLevelData line a level.
    /// </summary>
    public Dictionary<int, AccountLevelData> accountLevelData;

    /// <summary>
    /// 关卡, the levels of each difficulty in file order (GlobalData.levelIndex indexes the list).
    /// File Data/CheckPoint: a block is the difficulty name, the level line and one line a computer
    /// racer; the level line is both the header and the skipped first line of CheckPointData.
    /// </summary>
    public Dictionary<LevelModeDifficultyType, List<CheckPointData>> checkPoint;

    /// <summary>服装, in file order (the shop slot order). File Data/CostumeBody.</summary>
    public Dictionary<ClothID, CostumeBodyData> costumeBodyData;

    /// <summary>帽子, in file order. File Data/CostumeHead.</summary>
    public Dictionary<HeadAccessoryID, CostumeHeadData> costumeHeadData;

    /// <summary>脸饰, in file order. File Data/CostumeFace.</summary>
    public Dictionary<FaceAccessoryID, CostumeFaceData> costumeFaceData;

    /// <summary>尾气, slot n is ExhaustAccessoryID n, so the file lists them from 1 in order. File Data/CostumeExhaust.</summary>
    public Dictionary<ExhaustAccessoryID, CostumeExhaustData> costumeExhaustData;

    /// <summary>
    /// 角色介绍. Nothing reads it (CharacterShow only keeps the reference), so it stays empty and has
    /// no file.
    /// </summary>
    public Dictionary<BaseCharacterID, List<string>> roleIntroduceData;

    /// <summary>
    /// 角色等级数据, roleData[level - 1] is a level's row.
    /// File Data/Role: a block is the BaseCharacterID name and one RoleDataManager line a level.
    /// </summary>
    public Dictionary<BaseCharacterID, RoleID> roleSaveData;

    /// <summary>
    /// 技能等级数据, skilldata[level - 1] is a level's row.
    /// File Data/Skill: a block is the SkillName, a line of column names, a line of column types
    /// and one SkillAttribute line a level.
    /// </summary>
    public Dictionary<SkillName, SkillData> skillData;

    /// <summary>技能说明, roles' and mounts' skills. File Data/SkillIntroduce: one SkillStr line a skill.</summary>
    public Dictionary<SkillName, SkillStr> skillIntroduceData;

    /// <summary>
    /// 坐骑等级数据, mountLevel[level - 1] is a level's row.
    /// File Data/Mount: a block is the MOUNTID (name or number) and one MountBean line a level.
    /// </summary>
    public Dictionary<MOUNTID, MountLevel> mountSaveData;

    /// <summary>坐骑信息. File Data/MountInfo: one MountInfo line a mount.</summary>
    public Dictionary<MOUNTID, MountInfo> MountInfoData;

    /// <summary>蛋窝价格, indexed by EggQuality. File Data/Nest: one NestData line a quality, in order.</summary>
    public List<NestData> nestData;

    public LoadingResources()
    {
        accountLevelData = new Dictionary<int, AccountLevelData>();
        foreach (string line in ReadLines("Data/AccountLevel"))
        {
            AccountLevelData data = new AccountLevelData(line);
            accountLevelData[data.level] = data;
        }

        checkPoint = new Dictionary<LevelModeDifficultyType, List<CheckPointData>>();
        foreach (string[] block in ReadBlocks("Data/CheckPoint"))
        {
            LevelModeDifficultyType difficulty = (LevelModeDifficultyType)Enum.Parse(typeof(LevelModeDifficultyType), block[0]);
            if (!checkPoint.ContainsKey(difficulty))
            {
                checkPoint.Add(difficulty, new List<CheckPointData>());
            }
            string[] lines = new string[block.Length - 1];
            Array.Copy(block, 1, lines, 0, lines.Length);
            checkPoint[difficulty].Add(new CheckPointData(lines[0], lines));
        }

        costumeBodyData = new Dictionary<ClothID, CostumeBodyData>();
        foreach (string line in ReadLines("Data/CostumeBody"))
        {
            CostumeBodyData data = new CostumeBodyData(line);
            costumeBodyData[data.bodyAccessoryID] = data;
        }

        costumeHeadData = new Dictionary<HeadAccessoryID, CostumeHeadData>();
        foreach (string line in ReadLines("Data/CostumeHead"))
        {
            CostumeHeadData data = new CostumeHeadData(line);
            costumeHeadData[data.headAccessoryID] = data;
        }

        costumeFaceData = new Dictionary<FaceAccessoryID, CostumeFaceData>();
        foreach (string line in ReadLines("Data/CostumeFace"))
        {
            CostumeFaceData data = new CostumeFaceData(line);
            costumeFaceData[data.faceAccessoryID] = data;
        }

        costumeExhaustData = new Dictionary<ExhaustAccessoryID, CostumeExhaustData>();
        foreach (string line in ReadLines("Data/CostumeExhaust"))
        {
            CostumeExhaustData data = new CostumeExhaustData(line);
            costumeExhaustData[data.exhaustAccessoryID] = data;
        }

        roleIntroduceData = new Dictionary<BaseCharacterID, List<string>>();

        roleSaveData = new Dictionary<BaseCharacterID, RoleID>();
        foreach (string[] block in ReadBlocks("Data/Role"))
        {
            roleSaveData[(BaseCharacterID)Enum.Parse(typeof(BaseCharacterID), block[0])] = new RoleID(block);
        }

        skillData = new Dictionary<SkillName, SkillData>();
        foreach (string[] block in ReadBlocks("Data/Skill"))
        {
            skillData[(SkillName)Enum.Parse(typeof(SkillName), block[0])] = new SkillData(block);
        }

        skillIntroduceData = new Dictionary<SkillName, SkillStr>();
        foreach (string line in ReadLines("Data/SkillIntroduce"))
        {
            SkillStr data = new SkillStr(line);
            skillIntroduceData[data.skillID] = data;
        }

        mountSaveData = new Dictionary<MOUNTID, MountLevel>();
        foreach (string[] block in ReadBlocks("Data/Mount"))
        {
            mountSaveData[(MOUNTID)Enum.Parse(typeof(MOUNTID), block[0])] = new MountLevel(block);
        }

        MountInfoData = new Dictionary<MOUNTID, MountInfo>();
        foreach (string line in ReadLines("Data/MountInfo"))
        {
            MountInfo data = new MountInfo(line);
            MountInfoData[data.mountID] = data;
        }

        nestData = new List<NestData>();
        foreach (string line in ReadLines("Data/Nest"))
        {
            nestData.Add(new NestData(line));
        }
    }

    /// <summary>
    /// The non-empty lines of a table file.
    /// </summary>
    private static List<string> ReadLines(string path)
    {
        List<string> lines = new List<string>();
        foreach (string[] block in ReadBlocks(path))
        {
            lines.AddRange(block);
        }
        return lines;
    }

    /// <summary>
    /// The blocks of a table file: runs of non-empty lines split by blank lines, with any '\r'
    /// removed (the row parsers trim nothing). A missing file is logged and gives no blocks.
    /// </summary>
    private static List<string[]> ReadBlocks(string path)
    {
        List<string[]> blocks = new List<string[]>();
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            Debuger.LogError("LoadingResources: no table " + path);
            return blocks;
        }
        List<string> block = new List<string>();
        foreach (string line in asset.text.Replace("\r", string.Empty).Split('\n'))
        {
            if (line != string.Empty)
            {
                block.Add(line);
            }
            else if (block.Count > 0)
            {
                blocks.Add(block.ToArray());
                block.Clear();
            }
        }
        if (block.Count > 0)
        {
            blocks.Add(block.ToArray());
        }
        return blocks;
    }
}
