/// <summary>
/// Layout of a chat bubble bar: the chat panel's open or closed list, or the PVP room.
/// </summary>
public enum ChatBarState
{
    Open,
    Close,
    Room,
}
