using System;
using System.Collections.Generic;

/// <summary>
/// 成长任务管理. Each growth task is a chain of stages on one GrowThTaskType counter: chain i
/// counts growthTaskData[i], GrowthTaskIDs[i] is its current stage, and a stage is done when the
/// counter reaches the stage's target. Claiming the last stage freezes the counter at -1, which
/// marks the whole chain finished (a frozen counter is no longer updated by GrowthTaskSaveData).
/// </summary>
public class GrowthTaskManager
{
    public delegate void DateFresh(int type);

    /// <summary>
    /// Raised with the chain (counter type) whose counter changed.
    /// </summary>
    public static event DateFresh GrowthEvent;

    public static GrowthTaskManager instance = new GrowthTaskManager();

    /// <summary>
    /// Stage targets of each chain, indexed by GrowThTaskType.
    /// </summary>
    private int[][] stageTargets = new int[][]
    {
        new int[] { 5, 10, 15, 20, 30 },        //accountLevel
        new int[] { 2, 3, 4, 5 },               //unlockRoleNumber
        new int[] { 1, 2, 3, 5 },               //unlockMountNumber
        new int[] { 10, 50, 100, 300 },         //killNumber_PVP
        new int[] { 1, 10, 30, 100 },           //getFirst_PVP
        new int[] { 1, 10, 50, 100 },           //gameNumber_PVPLadder
        new int[] { 500, 1000, 2000, 3000 },    //getScore_PVPLadder
    };

    /// <summary>
    /// Task text of each chain; {0} is the stage target.
    /// </summary>
    private string[] explainArr = new string[]
    {
        "账号等级达到{0}级",
        "解锁{0}个角色",
        "拥有{0}个坐骑",
        "在对战中累计击杀{0}次",
        "在对战中累计获得{0}次第一名",
        "完成{0}场竞技场比赛",
        "竞技场积分达到{0}",
    };

    private TaskGoalType[] goalTypeArr = new TaskGoalType[]
    {
        TaskGoalType.PVP,
        TaskGoalType.Character,
        TaskGoalType.Egg,
        TaskGoalType.PVP,
        TaskGoalType.PVP,
        TaskGoalType.PVPLadder,
        TaskGoalType.PVPLadder,
    };

    public static void OnTriggerGrowthEvent(int counterType)
    {
        if (GrowthEvent != null)
        {
            GrowthEvent(counterType);
        }
    }

    public int GetGrowthTaskLength()
    {
        return Math.Min(stageTargets.Length, LoadingSaveData.GetInstance().growthTaskSaveData.GrowthTaskIDs.Count);
    }

    /// <summary>
    /// The list last handed out by GetGrowthTaskSchedule; ReceiveReward moves its stage too.
    /// </summary>
    private List<int> taskSchedule;

    /// <summary>
    /// A copy of the saved stage of every chain. The task panel keeps it and may change it for
    /// display; ReceiveReward writes the next stage into it as well as into the save.
    /// </summary>
    public List<int> GetGrowthTaskSchedule()
    {
        taskSchedule = new List<int>(LoadingSaveData.GetInstance().growthTaskSaveData.GrowthTaskIDs);
        return taskSchedule;
    }

    public bool IsFinish(int type)
    {
        GrowthTaskSaveData saveData = LoadingSaveData.GetInstance().growthTaskSaveData;
        return saveData.growthTaskData[type] < 0 || saveData.GrowthTaskIDs[type] >= stageTargets[type].Length;
    }

    /// <summary>
    /// Text, target and reward of a stage of a chain; a stage outside the chain is read as its
    /// nearest one. Stage s pays (s + 1) * 500 coins and (s + 1) * 5 diamonds.
    /// </summary>
    public GrowthTaskData InitGrowthTask(int type, int schedule)
    {
        int stage = Math.Max(0, Math.Min(schedule, stageTargets[type].Length - 1));
        GrowthTaskData data = new GrowthTaskData();
        data.target = stageTargets[type][stage];
        data.explain = string.Format(explainArr[type], stageTargets[type][stage]);
        data.taskGoalType = goalTypeArr[type];

        TaskAward coin = new TaskAward();
        coin.currency = CurrencyType.Coin;
        coin.num = (stage + 1) * 500;
        data.awardList.Add(coin);

        TaskAward diamond = new TaskAward();
        diamond.currency = CurrencyType.Diamonds;
        diamond.num = (stage + 1) * 5;
        data.awardList.Add(diamond);
        return data;
    }

    /// <summary>
    /// The chain's counter; -1 once the chain is finished.
    /// </summary>
    public float ThisTaskSchedule(int type)
    {
        return LoadingSaveData.GetInstance().growthTaskSaveData.growthTaskData[type];
    }

    /// <summary>
    /// Pays the stage's reward and moves the chain to its next stage; after the last stage the
    /// counter is frozen at -1. The new state is sent to the server.
    /// </summary>
    public void ReceiveReward(int type, int schedule)
    {
        GrowthTaskSaveData saveData = LoadingSaveData.GetInstance().growthTaskSaveData;
        GrowthTaskData data = InitGrowthTask(type, schedule);
        GetAwardManager.instance.ShowAward(data.awardList, true, TaskSceneManager.instance.TaskHeadBtns[1]);

        saveData.GrowthTaskIDs[type] = schedule + 1;
        if (taskSchedule != null && type < taskSchedule.Count)
        {
            taskSchedule[type] = schedule + 1;
        }
        if (saveData.GrowthTaskIDs[type] >= stageTargets[type].Length)
        {
            saveData.growthTaskData[type] = -1;
        }
        saveData.UploadData();
    }
}
