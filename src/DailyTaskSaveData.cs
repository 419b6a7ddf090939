using System;
using System.Collections.Generic;

/// <summary>
/// 每日任务数据存储类, the player's daily task progress (LoadingSaveData.dailyTaskSaveData).
/// dailyTaskData[type][id] is the progress of task id of a task type; -1 marks a reward that was
/// claimed, and a claimed slot no longer counts. Each type has the ids 0 to 2, as many as the task
/// panel has pictures a type (TaskBar.dailySpriteID). The counters below each feed one slot:
///   type 0 upgrades: 0 roleUpgrade, 1 mountUpgrade, 2 roleOrMountUpgrade
///   type 1 races with a character: the id of the character in taskRoles (setUseRole_Game)
///   type 2 mounts in races: 0 mountSkill_Game, 1 and 2 the mount in taskMounts (setUseMount_Game)
///   type 3 PVP: 0 gameNumber_PVP, 1 killNumber_PVP, 2 getFirst_PVP
///   type 4 ladder: 0 getCoins_PVPLadder, 1 getDiamonds_PVPLadder, 2 getScores_PVPLadder
///   type 5 the bonus box: 0 completeTaskNumber (-1 once the box is opened)
/// It is saved as the types in order split by '/', each a ',' list of "id:value".
/// </summary>
public class DailyTaskSaveData
{
    private const int TypeCount = 6;
    private const int UpgradeType = 0;
    private const int RoleType = 1;
    private const int MountType = 2;
    private const int PVPType = 3;
    private const int LadderType = 4;
    private const int BoxType = 5;

    /// <summary>The character that the task of each id of type 1 names.</summary>
    public static readonly BaseCharacterID[] taskRoles = { BaseCharacterID.Dust, BaseCharacterID.Ninja, BaseCharacterID.Chip };

    /// <summary>The mount that the task of ids 1 and 2 of type 2 names (id 0 is the mount skill task).</summary>
    public static readonly MOUNTID[] taskMounts = { MOUNTID.None, MOUNTID.Alpaca, MOUNTID.Bear };

    public Dictionary<int, Dictionary<int, int>> dailyTaskData = new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// A fresh day: every slot of every type at 0.
    /// </summary>
    public DailyTaskSaveData()
    {
        for (int type = 0; type < TypeCount; type++)
        {
            dailyTaskData.Add(type, new Dictionary<int, int>());
            for (int id = 0; id < (type == BoxType ? 1 : 3); id++)
            {
                dailyTaskData[type].Add(id, 0);
            }
        }
    }

    /// <summary>
    /// Reads the saved string (see the class summary), e.g. "0:1,1:0,2:-1/1:0,2:3/0:0/0:0/0:0/0:2";
    /// slots the string does not name stay 0.
    /// </summary>
    public DailyTaskSaveData(string iSaveDictionary) : this()
    {
        if (!string.IsNullOrEmpty(iSaveDictionary))
        {
            string[] types = iSaveDictionary.Split('/');
            for (int type = 0; type < types.Length && type < TypeCount; type++)
            {
                if (types[type] == string.Empty)
                {
                    continue;
                }
                string[] slots = types[type].Split(',');
                for (int i = 0; i < slots.Length; i++)
                {
                    string[] idValue = slots[i].Split(':');
                    dailyTaskData[type][int.Parse(idValue[0])] = int.Parse(idValue[1]);
                }
            }
        }
    }

    public int completeTaskNumber
    {
        get { return GetSlot(BoxType, 0); }
        set { dailyTaskData[BoxType][0] = value; }
    }

    public int roleUpgrade
    {
        get { return GetSlot(UpgradeType, 0); }
        set { SetSlot(UpgradeType, 0, value); }
    }

    public int mountUpgrade
    {
        get { return GetSlot(UpgradeType, 1); }
        set { SetSlot(UpgradeType, 1, value); }
    }

    public int roleOrMountUpgrade
    {
        get { return GetSlot(UpgradeType, 2); }
        set { SetSlot(UpgradeType, 2, value); }
    }

    /// <summary>Times the mount skill was used in races.</summary>
    public int mountSkill_Game
    {
        get { return GetSlot(MountType, 0); }
        set { SetSlot(MountType, 0, value); }
    }

    public int gameNumber_PVP
    {
        get { return GetSlot(PVPType, 0); }
        set { SetSlot(PVPType, 0, value); }
    }

    public int killNumber_PVP
    {
        get { return GetSlot(PVPType, 1); }
        set { SetSlot(PVPType, 1, value); }
    }

    public int getFirst_PVP
    {
        get { return GetSlot(PVPType, 2); }
        set { SetSlot(PVPType, 2, value); }
    }

    public int getCoins_PVPLadder
    {
        get { return GetSlot(LadderType, 0); }
        set { SetSlot(LadderType, 0, value); }
    }

    public int getDiamonds_PVPLadder
    {
        get { return GetSlot(LadderType, 1); }
        set { SetSlot(LadderType, 1, value); }
    }

    public int getScores_PVPLadder
    {
        get { return GetSlot(LadderType, 2); }
        set { SetSlot(LadderType, 2, value); }
    }

    /// <summary>Counts one finished race with the given character, if a task names it (taskRoles).</summary>
    public void setUseRole_Game(BaseCharacterID roleID)
    {
        int id = Array.IndexOf(taskRoles, roleID);
        if (id >= 0)
        {
            SetSlot(RoleType, id, GetSlot(RoleType, id) + 1);
        }
    }

    /// <summary>Counts one finished race with the given mount, if a task names it (taskMounts).</summary>
    public void setUseMount_Game(MOUNTID mountID)
    {
        int id = Array.IndexOf(taskMounts, mountID);
        if (id > 0)
        {
            SetSlot(MountType, id, GetSlot(MountType, id) + 1);
        }
    }

    /// <summary>
    /// Sends the progress to the server as task info 0 (the daily half of onTaskInfo).
    /// </summary>
    public void UploadData()
    {
        MonoSingleton<KBEMgr>.Instance.reqUpdateTaskInfo(0, ConvertToSavedDictionary());
    }

    /// <summary>
    /// 把数据存储为字符串, in the form the string constructor reads.
    /// </summary>
    public string ConvertToSavedDictionary()
    {
        List<string> types = new List<string>();
        for (int type = 0; type < TypeCount; type++)
        {
            List<string> slots = new List<string>();
            foreach (KeyValuePair<int, int> slot in dailyTaskData[type])
            {
                slots.Add(slot.Key + ":" + slot.Value);
            }
            types.Add(string.Join(",", slots.ToArray()));
        }
        return string.Join("/", types.ToArray());
    }

    private int GetSlot(int type, int id)
    {
        int value;
        if (dailyTaskData[type].TryGetValue(id, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// A claimed slot (negative) keeps its mark; any other takes the value, the task panel hears
    /// of the change (DailyActiveManager.DailyEvent) and the progress is uploaded.
    /// </summary>
    private void SetSlot(int type, int id, int value)
    {
        if (GetSlot(type, id) < 0)
        {
            return;
        }
        dailyTaskData[type][id] = value;
        DailyActiveManager.OnTriggerDailyEvent(type);
        UploadData();
    }
}
