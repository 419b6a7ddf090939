using System;

/// <summary>
/// 任务奖励, one reward of a daily or growth task: the currency and its amount.
/// </summary>
[Serializable]
public class TaskAward
{
    public CurrencyType currency;

    public int num;
}
