/// <summary>
/// 游戏事件: tells the racers when the connection to the server is lost.
/// </summary>
public static class GameControl
{
    public delegate void NetworkEvent();

    /// <summary>Raised when the connection to the server is lost.</summary>
    public static event NetworkEvent onDisableConnect;

    public static void OnTriggerOnDisableConnect()
    {
        if (onDisableConnect != null)
        {
            onDisableConnect();
        }
    }
}
