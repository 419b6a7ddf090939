using System.Collections.Generic;

/// <summary>
/// 每日任务配置, one daily task as DailyActiveManager.InitDailyTask describes it.
/// </summary>
public class TaskDailyData
{
    /// <summary>Where the task's "go" button leads.</summary>
    public TaskGoalType taskGoalType;

    public string taskIntro;

    /// <summary>Progress needed to complete the task.</summary>
    public float taskTarget;

    public List<TaskAward> awardList = new List<TaskAward>();
}
