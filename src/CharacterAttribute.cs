using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色属性: one racer's identity, looks, levels and the speeds that Character reads in its Start.
/// GameEnterInitialize (and GMCharacter) fill the identity fields, then call Init, which works out the
/// speeds from the role table, the mount row from the mount table and shows the name and outfit.
/// </summary>
public class CharacterAttribute : MonoBehaviour
{
    #region 身份
    /// <summary>
    /// 1 is the local player offline; computers count on from 2. In PVP it is the racer's plot.
    /// </summary>
    public int characterID;
    public long dbid;                       //服务器id，机器人为负数或1到3
    public int meplot;                      //PVP中的位置编号
    public string playerName;
    public int playerLevel;
    public int roleLevel;
    public BaseCharacterID roleID;          //玩家角色，电脑为0
    public NPCID npc;                       //关卡电脑，玩家为0
    #endregion

    #region 装扮
    public ClothID clothID;
    public FaceAccessoryID faceAccessoryID;
    public HeadAccessoryID headAccessoryID;
    public ExhaustAccessoryID exhaustAccessoryID;
    #endregion

    #region 坐骑
    public MOUNTID mountID;
    public int mountLevel;
    public int mountSkillLevel;
    /// <summary>
    /// The mount's row for mountLevel; null when the racer has no mount, which Character and the HUD
    /// read as "no pet".
    /// </summary>
    public MountBean mountBean;
    #endregion

    /// <summary>
    /// Six skill levels, one a slot; a level of 0 means the slot is not learned yet.
    /// </summary>
    public List<int> skillLevels;

    #region 速度（Character.Initial 读取）
    public float velocity;                          //恒定速度
    public float maxVelocity;                       //速度上限
    public float addAccelerateVelocity = 10f;       //加速时每秒增加的速度
    public float decAccelerateVelocity = 10f;       //减速时每秒减少的速度
    public float invincibleTime = 2f;               //复活后的无敌时间
    public float deathTime = 3f;                    //死亡到复活的时间
    public float accelerateBeltVelocity = 3f;       //加速带增加的速度
    public float decelerateBeltVelocity = 2f;       //减速带的目标速度
    public float decAvoidVelocityPlus = -1f;        //减速减免（百分比，-1为没有）
    #endregion

    #region 服装加成（TemporaryData.plus）
    public float attackSkill;       //攻击技能几率加成
    public float accerateSkill;     //加速技能几率加成
    public float decelerateSkill;   //减速技能几率加成
    public float dlbouns;           //减速减免加成
    public float rtbouns;           //复活时间减少
    public float ptbouns;           //无敌时间加成
    #endregion

    // The role table row the speeds came from; GetSkillChance reads its skill names and unlock levels.
    private RoleDataManager roleData;

    // A practice computer with no role row runs at its level row's speed plus this much headroom.
    private const float NPC_SPEED_ROOM = 4f;

    /// <summary>
    /// Works the racer's numbers out once its identity is set: speeds and times from the role table at
    /// roleLevel (or the level row of a practice computer), the costume bonuses on top, the mount row,
    /// six level-1 skills when none were given, then the name label and the outfit.
    /// </summary>
    public void Init()
    {
        // A level computer has no role, whatever role the racer prefab starts with.
        if (npc != 0)
        {
            roleID = BaseCharacterID.none;
        }
        roleData = null;
        if (roleID != 0)
        {
            RoleID roleTable = null;
            if (LoadingResources.Instance.roleSaveData != null && LoadingResources.Instance.roleSaveData.TryGetValue(roleID, out roleTable)
                && roleTable != null && roleTable.roleData.Count > 0)
            {
                // Levels past the table use its last row.
                int level = Mathf.Clamp(roleLevel, 1, roleTable.roleData.Count);
                roleData = roleTable.roleData[level - 1];
            }
            else
            {
                Debuger.LogWarning("CharacterAttribute: no role data for " + roleID);
            }
        }

        if (roleData != null)
        {
            velocity = roleData.velocity;
            maxVelocity = roleData.maxVelocity;
            decAvoidVelocityPlus = roleData.decAvoidVelocityPlus;
            invincibleTime = roleData.invincibleTime;
            deathTime = roleData.reviveTime;
        }
        else
        {
            LevelComputers lc = GetLevelComputer();
            if (lc != null)
            {
                velocity = lc.averageSpeed;
                maxVelocity = lc.averageSpeed + lc.rangeSpeed + NPC_SPEED_ROOM;
            }
            if (velocity <= 0)
            {
                velocity = 6f;
            }
            if (maxVelocity < velocity)
            {
                maxVelocity = velocity + NPC_SPEED_ROOM;
            }
        }

        // Costume bonuses: less slowdown, a shorter wait to revive and a longer shield after it.
        if (dlbouns != 0)
        {
            decAvoidVelocityPlus = Mathf.Max(decAvoidVelocityPlus, 0) + dlbouns;
        }
        deathTime = Mathf.Max(1f, deathTime - rtbouns);
        invincibleTime += ptbouns;

        mountBean = null;
        if (mountID != MOUNTID.None)
        {
            MountLevel mountTable = null;
            if (LoadingResources.Instance.mountSaveData != null && LoadingResources.Instance.mountSaveData.TryGetValue(mountID, out mountTable)
                && mountTable != null && mountTable.mountLevel.Count > 0)
            {
                int level = Mathf.Clamp(mountLevel, 1, mountTable.mountLevel.Count);
                mountBean = mountTable.mountLevel[level - 1];
            }
            else
            {
                Debuger.LogWarning("CharacterAttribute: no mount data for " + mountID);
            }
        }

        if (skillLevels == null || skillLevels.Count == 0)
        {
            skillLevels = new List<int>() { 1, 1, 1, 1, 1, 1 };
        }

        // The HUD's pet gauge length belongs to the local racer's role; the guide uses a fixed 42.
        if (CharacterAttributeOfMainPlayer.instance != null && CharacterAttributeOfMainPlayer.instance.mainPlayer == transform)
        {
            if (GlobalData.gameModeType == GameModeType.Guide)
            {
                CharacterAttributeOfMainPlayer.instance.starMountNeed = 42;
            }
            else if (roleData != null)
            {
                CharacterAttributeOfMainPlayer.instance.starMountNeed = (int)roleData.mountStarNeed;
            }
        }

        ShowName();
        ShowCostume();
        // A racer set up after its Start (a remote player joining the race) takes these numbers now.
        Character character = GetComponent<Character>();
        if (character != null && character.characterAttribute != null)
        {
            character.ReInitial();
        }
        Debuger.Log("CharacterAttribute Init " + playerName + " role:" + roleID + " npc:" + npc + " velocity:" + velocity + " max:" + maxVelocity);
    }

    /// <summary>
    /// 道具箱抽取技能: the slot (1 to 6) a prop box gives. Only learned slots that the role level has
    /// unlocked can come out; each weighs 1 plus the costume bonus of its kind (attack, speed-up or
    /// slow-down), so a bonus of 0.5 makes a slot half again as likely.
    /// </summary>
    public int GetSkillChance()
    {
        List<int> slots = new List<int>();
        List<float> weights = new List<float>();
        float total = 0;
        for (int i = 0; i < 6; i++)
        {
            if (skillLevels != null && i < skillLevels.Count && skillLevels[i] <= 0)
            {
                continue;
            }
            if (roleData != null && i < roleData.limitlevel.Count && roleLevel < roleData.limitlevel[i])
            {
                continue;
            }
            float weight = 1f;
            if (roleData != null && i < roleData.skillID.Count)
            {
                SkillName skill = roleData.skillID[i];
                SkillType types = SkillType.GetInstance();
                if (types.attackSkill.Contains(skill))
                {
                    weight += attackSkill;
                }
                if (types.accerateSkill.Contains(skill))
                {
                    weight += accerateSkill;
                }
                if (types.decelerateSkill.Contains(skill))
                {
                    weight += decelerateSkill;
                }
            }
            slots.Add(i + 1);
            weights.Add(Mathf.Max(weight, 0.01f));
            total += weights[weights.Count - 1];
        }
        if (slots.Count == 0)
        {
            return 1;
        }
        float pick = Random.Range(0f, total);
        for (int i = 0; i < slots.Count; i++)
        {
            if (pick < weights[i])
            {
                return slots[i];
            }
            pick -= weights[i];
        }
        return slots[slots.Count - 1];
    }

    /// <summary>
    /// The practice level row of a computer: computers are characterID 2 on, rows count from 0.
    /// </summary>
    private LevelComputers GetLevelComputer()
    {
        if (GlobalData.gameModeType != GameModeType.Practice || npc == 0)
        {
            return null;
        }
        List<CheckPointData> checkPoints = null;
        if (LoadingResources.Instance.checkPoint == null || !LoadingResources.Instance.checkPoint.TryGetValue(GlobalData.levelDifficulty, out checkPoints))
        {
            return null;
        }
        if (GlobalData.levelIndex < 0 || GlobalData.levelIndex >= checkPoints.Count)
        {
            return null;
        }
        List<LevelComputers> computers = checkPoints[GlobalData.levelIndex].levelComputers;
        int index = characterID - 2;
        if (computers == null || index < 0 || index >= computers.Count)
        {
            return null;
        }
        return computers[index];
    }

    /// <summary>
    /// 头顶名字: the TextMesh at People/DisplayName, when the racer has one.
    /// </summary>
    private void ShowName()
    {
        Transform people = transform.FindChild("People");
        if (people == null)
        {
            return;
        }
        Transform displayName = people.FindChild("DisplayName");
        if (displayName == null)
        {
            return;
        }
        TextMesh text = displayName.GetComponent<TextMesh>();
        if (text != null)
        {
            text.text = playerName;
        }
    }

    /// <summary>
    /// 换装: the role's body, clothes and accessories on the LWF animator.
    /// </summary>
    private void ShowCostume()
    {
        CharacterSpriteAnimationHelperLWF helper = GetComponent<CharacterSpriteAnimationHelperLWF>();
        if (helper == null)
        {
            helper = GetComponentInChildren<CharacterSpriteAnimationHelperLWF>();
        }
        if (helper == null || roleID == 0)
        {
            return;
        }
        helper.ReplaceCharacterBase(roleID);
        helper.ReplaceCharacterClothes(clothID, roleID);
        helper.ReplaceCharacterHeadAccessory(headAccessoryID);
        helper.ReplaceCharacterFaceAccessory(faceAccessoryID);
    }
}
