/// <summary>
/// 登录信息: the link to the current version of the game, opened by the "download new version"
/// popup (ErrorSignatureHint). Null until a link is known.
/// </summary>
public static class LoginSystem
{
    public static string downloadURL;
}
