/// <summary>
/// 自动更新. Checks at start whether a newer version of the game is out for the channel and, if so,
/// shows the update prompt (isOpen, which keeps the notice panel closed).
/// No update server is known to this client, so the check finds nothing and no prompt opens.
/// </summary>
public class AutoUpdateManager : MonoSingleton<AutoUpdateManager>
{
    /// <summary>Whether the update prompt is showing.</summary>
    public bool isOpen;

    public void CheckUpdate(string channelId)
    {
        isOpen = false;
        Debuger.Log("AutoUpdateManager: no update server for channel " + channelId + ", no update");
    }
}
