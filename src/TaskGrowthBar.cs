/// <summary>
/// Growth-task bar that adds nothing to TaskBar.
/// </summary>
public class TaskGrowthBar : TaskBar
{
}
