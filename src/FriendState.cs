/// <summary>
/// 好友状态. Sorted ascending by myComparer_Friend, so online friends come first; FriendBar.SetState
/// maps the server's codes (0 offline, 1 online, 2 in game) onto these.
/// </summary>
public enum FriendState
{
    Online = 0,
    InGame = 1,
    Offline = 2,
}
