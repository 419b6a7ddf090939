/// <summary>
/// Chat panel tab; the value is the tab index (panel 1 is the room chat).
/// </summary>
public enum ChatPanelState
{
    WorldChat = 0,
    RoomChat = 1,
}
