using System.Collections.Generic;

/// <summary>
/// 成长任务配置, one step of a growth task as GrowthTaskManager.InitGrowthTask describes it.
/// </summary>
public class GrowthTaskData
{
    /// <summary>Where the task's "go" button leads.</summary>
    public TaskGoalType taskGoalType;

    public string explain;

    /// <summary>Progress needed to complete this step.</summary>
    public float target;

    public List<TaskAward> awardList = new List<TaskAward>();
}
