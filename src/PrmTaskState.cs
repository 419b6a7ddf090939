/// <summary>
/// State of a promotion task bar.
/// </summary>
public enum PrmTaskState
{
    NotComplete,
    InProgress,
    CompleteNoGet,
    CompleteGot,
}
