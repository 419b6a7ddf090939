using System;
using System.Collections.Generic;

/// <summary>
/// 每日任务管理. Picks the day's task of each DailyTaskSaveData type (0 upgrades, 1 races with a
/// character, 2 mounts in races, 3 PVP, 4 ladder) and describes it: text, goal and reward. The
/// last id of InitDailyTaskID is the bonus box slot (type 5, id 0). Progress changes reach the
/// task panel through DailyEvent.
/// </summary>
public class DailyActiveManager
{
    public delegate void DateFresh(int type);

    /// <summary>
    /// Raised with the task type whose progress changed.
    /// </summary>
    public static event DateFresh DailyEvent;

    public static DailyActiveManager instance = new DailyActiveManager();

    private const int TaskTypeCount = 5;
    /// <summary>Task ids of a type, one column each in TaskBar.dailySpriteID.</summary>
    private const int TaskNumOfType = 3;
    private const int RoleType = 1;
    private const int MountType = 2;

    /// <summary>
    /// Role names by BaseCharacterID - 1, as the character screen shows them.
    /// </summary>
    private string[] roleNameArr = new string[] { "小智", "樱", "机器人", "孙悟空", "公主" };

    /// <summary>
    /// One daily task: its text ({0} is the character or mount its id names), goal, where its button leads and
    /// its reward.
    /// </summary>
    private class DailyTask
    {
        public string intro;
        public float target;
        public TaskGoalType goalType;
        public CurrencyType currency;
        public int num;

        public DailyTask(string intro, float target, TaskGoalType goalType, CurrencyType currency, int num)
        {
            this.intro = intro;
            this.target = target;
            this.goalType = goalType;
            this.currency = currency;
            this.num = num;
        }
    }

    /// <summary>
    /// The tasks by type (0 upgrades, 1 races with a character, 2 mounts in races, 3 PVP, 4 ladder) and id.
    /// </summary>
    private static readonly DailyTask[,] dailyTasks = new DailyTask[,]
    {
        {
            new DailyTask("升级任意角色1次", 1, TaskGoalType.Character, CurrencyType.Coin, 300),
            new DailyTask("升级任意坐骑1次", 1, TaskGoalType.Mount, CurrencyType.Coin, 300),
            new DailyTask("升级角色或坐骑3次", 3, TaskGoalType.Character, CurrencyType.Coin, 500),
        },
        {
            new DailyTask("使用{0}完成3场比赛", 3, TaskGoalType.Game, CurrencyType.Coin, 500),
            new DailyTask("使用{0}完成3场比赛", 3, TaskGoalType.Game, CurrencyType.Coin, 500),
            new DailyTask("使用{0}完成3场比赛", 3, TaskGoalType.Game, CurrencyType.Coin, 500),
        },
        {
            new DailyTask("在比赛中释放坐骑技能5次", 5, TaskGoalType.Game, CurrencyType.Coin, 500),
            new DailyTask("骑乘{0}完成3场比赛", 3, TaskGoalType.Game, CurrencyType.Coin, 500),
            new DailyTask("骑乘{0}完成3场比赛", 3, TaskGoalType.Game, CurrencyType.Coin, 500),
        },
        {
            new DailyTask("完成3场对战", 3, TaskGoalType.PVP, CurrencyType.Coin, 500),
            new DailyTask("在对战中累计击杀10次", 10, TaskGoalType.PVP, CurrencyType.Coin, 800),
            new DailyTask("在对战中获得1次第一名", 1, TaskGoalType.PVP, CurrencyType.Diamonds, 5),
        },
        {
            new DailyTask("在竞技场中获得1000金币", 1000, TaskGoalType.PVPLadder, CurrencyType.Coin, 800),
            new DailyTask("在竞技场中获得10钻石", 10, TaskGoalType.PVPLadder, CurrencyType.Diamonds, 5),
            new DailyTask("在竞技场中获得100积分", 100, TaskGoalType.PVPLadder, CurrencyType.Diamonds, 10),
        },
    };

    /// <summary>
    /// The bonus box slot (type 5).
    /// </summary>
    private static readonly DailyTask boxTask = new DailyTask(string.Empty, 1, TaskGoalType.None, CurrencyType.Diamonds, 20);

    public static void OnTriggerDailyEvent(int type)
    {
        if (DailyEvent != null)
        {
            DailyEvent(type);
        }
    }

    /// <summary>
    /// One task id (0 to 2) for each of the five task types, then the bonus box id 0. The day of the
    /// year (from the server time) picks among the ids a type offers, so the tasks stay the same all
    /// day and change the next: e.g. day 40 picks upgrade task 40 % 3 = 1. Character and mount tasks
    /// only name characters and mounts the player owns (DailyTaskSaveData.taskRoles, taskMounts).
    /// </summary>
    public List<int> InitDailyTaskID()
    {
        int day = Util_zh.GetTimer(KBEMgr.Instance.NetTime).DayOfYear;
        List<int> taskIDs = new List<int>();
        for (int type = 0; type < TaskTypeCount; type++)
        {
            List<int> ids = new List<int>();
            for (int id = 0; id < TaskNumOfType; id++)
            {
                if (IsOwnTask(type, id))
                {
                    ids.Add(id);
                }
            }
            if (ids.Count == 0)
            {
                for (int id = 0; id < TaskNumOfType; id++)
                {
                    ids.Add(id);
                }
            }
            taskIDs.Add(ids[day % ids.Count]);
        }
        taskIDs.Add(0);
        return taskIDs;
    }

    private bool IsOwnTask(int type, int id)
    {
        if (type == RoleType)
        {
            RoleAttribute role;
            return LoadingSaveData.GetInstance().roleDynamicData.TryGetValue(DailyTaskSaveData.taskRoles[id], out role) && role.isUnlock;
        }
        if (type == MountType && id > 0)
        {
            List<MountData> mounts = LoadingSaveData.GetInstance().mountData;
            for (int i = 0; i < mounts.Count; i++)
            {
                if (mounts[i].mountId == DailyTaskSaveData.taskMounts[id])
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Text, goal and reward of the task id of a task type.
    /// </summary>
    public TaskDailyData InitDailyTask(int type, int id)
    {
        DailyTask task = type < TaskTypeCount ? dailyTasks[type, id] : boxTask;
        string name = string.Empty;
        if (type == RoleType)
        {
            name = GetRoleName((int)DailyTaskSaveData.taskRoles[id]);
        }
        else if (type == MountType && id > 0)
        {
            name = GetMountName((int)DailyTaskSaveData.taskMounts[id]);
        }
        TaskDailyData data = new TaskDailyData();
        data.taskIntro = string.Format(task.intro, name);
        data.taskTarget = task.target;
        data.taskGoalType = task.goalType;
        TaskAward award = new TaskAward();
        award.currency = task.currency;
        award.num = task.num;
        data.awardList.Add(award);
        return data;
    }

    /// <summary>
    /// Progress of the task id of a task type; -1 once its reward was claimed.
    /// </summary>
    public float ThisTaskSchedule(int type, int id)
    {
        int value;
        if (LoadingSaveData.GetInstance().dailyTaskSaveData.dailyTaskData[type].TryGetValue(id, out value))
        {
            return value;
        }
        return 0f;
    }

    private string GetRoleName(int id)
    {
        if (id >= 1 && id <= roleNameArr.Length)
        {
            return roleNameArr[id - 1];
        }
        return ((BaseCharacterID)id).ToString();
    }

    private string GetMountName(int id)
    {
        MountInfo info;
        if (LoadingResources.Instance.MountInfoData != null && LoadingResources.Instance.MountInfoData.TryGetValue((MOUNTID)id, out info) && info != null)
        {
            return info.Name;
        }
        return ((MOUNTID)id).ToString();
    }
}
