/// <summary>
/// 任务类型: daily or growth.
/// </summary>
public enum TaskType
{
    Daily,
    Growth,
}
