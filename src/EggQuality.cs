/// <summary>
/// 坐骑蛋品质, 0-based (award numbers are 1-based). Level_C is the cheapest egg, Level_A the best;
/// the value indexes the nest data and the egg sprites ("egg_s_" + value).
/// </summary>
public enum EggQuality
{
    Level_C = 0,
    Level_B = 1,
    Level_A = 2,
}
