/*
 * Answers skill-upgrade queries and performs upgrades for two kinds of skill: character skills,
 * addressed by character id and slot, and mount skills, addressed by mount index. A skill's name
 * depends on its owner's level, because the owner level selects the row of role or mount data that
 * names the skill in each slot. The skill's own level then selects the row of that skill's level
 * table. The tables are read once, when the instance is first constructed. ClearData drops the
 * instance, so the next GetInstance reads the tables again.
 */
using System.Collections.Generic;

/// <summary>
/// 技能等级
/// </summary>
public class Skill_LevelUp 
{
	private static Skill_LevelUp Instance;

	private Dictionary<SkillName , SkillData> skills;
	private Dictionary<SkillName , SkillStr> skillStrs;

	private Dictionary<BaseCharacterID , RoleAttribute> roles_save;
	private Dictionary<BaseCharacterID , RoleID> roles_get;

	private List<MountData> mounts;
	private Dictionary<MOUNTID , MountLevel> mount_get;

	private TomatoTools tomato;
    
	private Skill_LevelUp()
	{
        skills = Singleton<LoadingResources>.Instance.skillData;
        skillStrs = Singleton<LoadingResources>.Instance.skillIntroduceData;
        roles_save = LoadingSaveData.GetInstance().roleDynamicData;
        roles_get = Singleton<LoadingResources>.Instance.roleSaveData;
        mounts = LoadingSaveData.GetInstance().mountData;
        mount_get = Singleton<LoadingResources>.Instance.mountSaveData;

		tomato = new TomatoTools();
	}

    private static bool hasInstance { get { return !(Instance == null); } }

    /// <summary>
    /// 为Skill_LevelUp类的construction启动检索控件位置
    /// </summary>
    /// <returns>The p instance.</returns>
    public static Skill_LevelUp GetInstance()
    {
        if (!hasInstance)
        {
            Instance = new Skill_LevelUp();
        }
        return Instance;
    }

    public void ClearData()
    {
        Instance = null;
    }

	/// <summary>
	/// 等级提升
	/// </summary>
	public void OnLevelUp(BaseCharacterID baseCharacterID , int skillID)
    {
        // The cost is taken before the level is incremented, so the purchase reported is the one
        // stored on the current level's row.
        SkillAttribute tempSkillAttribute = GetCurrency(baseCharacterID , skillID);

        roles_save[baseCharacterID].level_skill[skillID]++;
        MonoSingleton<KBEMgr>.Instance.reqUpdateCharacterInfo((int)baseCharacterID - 1, roles_save[baseCharacterID].ConvertToSavedDictionary(), roles_save[baseCharacterID]);

        MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase("角色技能升级", 1, tempSkillAttribute.num_1);
	}

	public SkillAttribute GetCurrency(BaseCharacterID baseCharacterID , int skillID)
	{
		int level = GetSkillLevel(baseCharacterID , skillID);
		SkillName name = GetName(baseCharacterID , skillID);

        // An unlearned skill at level 0 is treated as level 1, so its cost comes from the first
        // row; the mount overload has no such clamp.
        if (level <= 0)
        {
            level = 1;
        }
        return skills[name].skilldata[level - 1];
    }

	public void OnLevelUp(int id)
    {
        // Here the purchase is reported before the level is incremented and saved, the reverse of
        // the order in the character overload.
        SkillAttribute tempSkillAttribute = GetCurrency(id);

        MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase("坐骑技能升级", 1, tempSkillAttribute.num_1);
        
        mounts[id].skillLevel++;

        MonoSingleton<KBEMgr>.Instance.reqUpdateMountInfo(id, mounts[id].ConvertToSavedDictionary(), mounts[id]);
	}

	public SkillAttribute GetCurrency(int id)
	{
		int level = GetSkillLevel (id);
		
		SkillName name = GetName (id);

		return skills [name].skilldata [level - 1];
	}

	public SkillName GetName(BaseCharacterID baseCharacterID , int skillID)
	{
		// Owner level is 1-based: a character at level 3 uses roleData[2], whose skillID array
		// maps each slot to a skill name.
		return roles_get[baseCharacterID].roleData[GetMasterLevel(baseCharacterID) - 1].skillID[skillID];
	}

	public SkillName GetName (int id)
	{
		return mount_get [mounts [id].mountId].mountLevel [GetMasterLevel (id) - 1].skillName;
	}

	public SkillStr GetWord(BaseCharacterID baseCharacterID , int skillID)
	{
        SkillStr name = skillStrs[GetName(baseCharacterID, skillID)];
        return name;
	}

    public SkillStr GetWord(int id , int strLength)
    {
        SkillStr name = skillStrs[GetName(id)];
        return name;
    }

    /// <summary>
    /// 获取当前等级属性数据
    /// </summary>
    /// <returns>The word_ current data.</returns>
    public string[] GetWord_CurrentData(BaseCharacterID baseCharacterID , int skillID)
    {
		int level = GetSkillLevel(baseCharacterID , skillID);
		SkillName name = GetName(baseCharacterID , skillID);

        // Level 0 means the skill is not learned, so there is no current row and null is returned.
        if (level == 0)
        {
            return null;
        }

        return  skills[name].skilldata[level - 1].attribute_ui;
    }

    public string[] GetWord_CurrentData(int id)
    {
        int level = GetSkillLevel(id);

        SkillName name = GetName(id);

        return skills[name].skilldata[level - 1].attribute_ui;
    }

    /// <summary>
    /// 获取下一等级属性数据 
    /// </summary>
    /// <returns>The word_ next data.</returns>
	public string[] GetWord_NextData(BaseCharacterID baseCharacterID , int skillID)
    {
		int level = GetSkillLevel(baseCharacterID , skillID);
		SkillName name = GetName(baseCharacterID , skillID);

		// Because levels are 1-based, skilldata[level] is the next level's row. At level 2 with
		// five rows it returns skilldata[2], the level 3 data, and at level 5 it returns null.
		if(level < skills[name].skilldata.Count)
        {
            return  skills[name].skilldata[level].attribute_ui;
        }
        return null;
    }

    public string[] GetWord_NextData(int id)
    {
        int level = GetSkillLevel(id);

        SkillName name = GetName(id);

        if (level < skills[name].skilldata.Count)
        {
            return skills[name].skilldata[level].attribute_ui;
        }
        return null;
    }

    /// <summary>
    /// 该技能是否到达最大等级
    /// </summary>
    /// <returns><c>true</c>, if max level was ised, <c>false</c> otherwise.</returns>
	public bool IsMaxLevel(BaseCharacterID baseCharacterID , int skillID)
    {
		int level = GetSkillLevel(baseCharacterID , skillID);
		SkillName name = GetName(baseCharacterID , skillID);

		// A skill is at its maximum once its level reaches the number of rows in its table.
		if (level >= skills[name].skilldata.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsMaxLevel(int id)
    {
        int level = GetSkillLevel(id);

        SkillName name = GetName(id);

        if (level >= skills[name].skilldata.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 该技能是否可升级
    /// </summary>
    /// <returns><c>true</c>, if level up enable was related, <c>false</c> otherwise.</returns>
	public bool IsLevelUpEnable(BaseCharacterID baseCharacterID , int skillID)
    {
		int skillLevel = GetSkillLevel(baseCharacterID , skillID);
		int masterLevel = GetMasterLevel (baseCharacterID);
		int limitLevel = roles_get [baseCharacterID].roleData [masterLevel - 1].limitlevel [skillID];

		// The limit comes from the owner's current level row, so raising the owner's level can
		// lift the cap on a skill.
		if (skillLevel >= limitLevel)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public int GetLimitlevel(BaseCharacterID baseCharacterID, int skillID)
    {
        int skillLevel = GetSkillLevel(baseCharacterID, skillID);
        int masterLevel = GetMasterLevel(baseCharacterID);
        int limitLevel = roles_get[baseCharacterID].roleData[masterLevel - 1].limitlevel[skillID];
        return limitLevel;
    }

    public bool IsLevelUpEnable(int id)
    {
        int skillLevel = GetSkillLevel(id);
        int masterLevel = GetMasterLevel(id);
        // For mounts, the limit is a single value per mount level rather than one per slot.
        int limitLevel = mount_get[mounts[id].mountId].mountLevel[masterLevel - 1].limitLevel;

        if (skillLevel >= limitLevel)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

	private int GetMasterLevel(BaseCharacterID baseCharacterID) 
	{ 
		// This owner level is the character's own level, which drives GetName and the limit
		// lookups.
		return roles_save [baseCharacterID].level; 
	}

	private int GetMasterLevel (int id) 
	{ 
		return mounts [id].level;
	}

    public int GetSkillLevel(BaseCharacterID baseCharacterID , int skillID)
	{
		return roles_save [baseCharacterID].level_skill [skillID];
    }

    public int GetSkillLevel(int id)
	{
		return mounts [id].skillLevel;
    }
}
