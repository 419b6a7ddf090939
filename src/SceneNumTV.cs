/// <summary>
/// TVCtrl_UI scene index of the friend panel (FriendPanelControl switches to scene 14).
/// </summary>
public enum SceneNumTV
{
    好友请求 = 14,
}
