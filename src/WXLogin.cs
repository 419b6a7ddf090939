/// <summary>
/// 微信登录. The WeChat sign-in: LoginWithWeixin opens WeChat, whose answer comes back to
/// LORVOTEC.OnWXLoginResult as a code (an error code below, or the sign-in code), and
/// HandleWXLoginResult turns a sign-in code into the player's open id.
/// No WeChat is on this machine: LoginWithWeixin opens nothing and no answer comes by itself. A
/// sign-in code that a caller hands in is taken as the player's open id, with no name and sex 0.
/// </summary>
public class WXLogin
{
    /// <summary>No answer yet.</summary>
    public const string WXERRCOD_IDLE = "idle";
    /// <summary>The player closed WeChat without signing in.</summary>
    public const string WXERRCOD_USER_CANCEL = "-2";
    /// <summary>The player refused the sign-in.</summary>
    public const string WXERRCOD_AUTH_DENIED = "-4";

    public string mWXAppOpenID;
    public string mUserName;
    /// <summary>WeChat's sex code: 0 unknown, 1 male, 2 female (the values of Gender).</summary>
    public int mSex;

    public void LoginWithWeixin()
    {
        Debuger.Log("WXLogin: no WeChat on this device, nothing is opened");
    }

    /// <summary>
    /// Takes the sign-in code as the player's open id and then calls onSuccess.
    /// </summary>
    public void HandleWXLoginResult(string code, System.Action onSuccess)
    {
        if (string.IsNullOrEmpty(code))
        {
            Debuger.LogWarning("WXLogin: empty sign-in code");
            return;
        }
        mWXAppOpenID = code;
        mUserName = string.Empty;
        mSex = 0;
        if (onSuccess != null)
        {
            onSuccess();
        }
    }
}
