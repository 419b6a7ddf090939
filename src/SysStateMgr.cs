/// <summary>
/// Stores one state for each SYSONOFF value in StateArr, indexed by its numeric value, and raises
/// UpdateSysState after each SetState call.
/// </summary>
public class SysStateMgr
{
	public delegate void OnUpdateSysStateEvent (SYSONOFF sysModel, int state);

	public static int[] StateArr = new int[6];
	public static event OnUpdateSysStateEvent UpdateSysState;

	//触发
	public static void TriggerOnSysState(SYSONOFF sysModel, int state)
	{
		if(UpdateSysState != null){
			UpdateSysState(sysModel, state);
		}
	}
	
	public static void SetState(SYSONOFF sysModel, int state)
	{
		StateArr[(int)sysModel] = state;
		TriggerOnSysState (sysModel, state);
	}
}
