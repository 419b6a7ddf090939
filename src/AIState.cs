using System;
/// <summary>
/// 人物情绪
/// </summary>
[Serializable]
public enum AIState
{
    /// <summary>
    /// Null is the default value, with no mood set.
    /// </summary>
    Null,
    /// <summary>
    /// 沉默情绪
    /// </summary>
    Silent,//沉默
    /// <summary>
    /// 活跃情绪
    /// </summary>
    Lively,//活跃
}
