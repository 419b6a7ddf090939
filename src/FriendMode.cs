/// <summary>
/// Friend panel tabs, as FriendPanelControl.CurPanelIndex: 好友面板, 好友请求面板, 好友添加面板.
/// </summary>
public enum FriendMode
{
    Friend = 0,
    Request = 1,
    Add = 2,
}
