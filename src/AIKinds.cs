/// <summary>
/// AI的种类
/// </summary>
public enum AIKinds
{
    /// <summary>
    /// None is the default value, with no AI kind chosen.
    /// </summary>
    None,
    /// <summary>
    /// 模式
    /// </summary>
    Normal,
    /// <summary>
    /// 互动模式
    /// </summary>
    Interactive,
    /// <summary>
    /// 困难模式
    /// </summary>
    Difficult
}
