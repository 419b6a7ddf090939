/// <summary>
/// 关卡难度, the key of LoadingResources.checkPoint.
/// </summary>
public enum LevelModeDifficultyType
{
    Common = 0,
}
