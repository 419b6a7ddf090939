using System;
using System.Collections.Generic;

/// <summary>
/// 活动任务属性, one task row of a promotion page (PrmTaskBarMod.attribute).
/// </summary>
[Serializable]
public class PrmTaskAttribute
{
    public string taskName;

    /// <summary>Value that completes the task.</summary>
    public float targetValue;

    /// <summary>Value reached so far.</summary>
    public float curValue;

    /// <summary>Progress shown on the bar.</summary>
    public float progessValue;

    public PrmTaskState completeState;

    public List<Award> awardList = new List<Award>();
}
