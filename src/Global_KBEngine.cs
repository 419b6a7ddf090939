/// <summary>
/// Numbers shared with the KBEngine server.
/// </summary>
public static class Global_KBEngine
{
    /// <summary>
    /// Room event ids of KBEMgr.reqTriggerRoomEvent, as KBEPVP.onTriggerRoomEvent handles them.
    /// </summary>
    public enum UserDefinedEventType
    {
        PlayerReady = 12,  //仿真控制器Ready Finish: every racer has joined this client's race, param is the dbid
        NetReady = 11,     //仿真控制器Ready, param is "plot,dbid"
    }
}
