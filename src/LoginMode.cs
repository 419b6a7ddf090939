/// <summary>
/// 登录方式: the channel SDK (渠道) or the game's own login.
/// </summary>
public enum LoginMode
{
    Qudao,  //渠道
    Other,
}
