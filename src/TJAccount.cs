using System.Collections.Generic;

/// <summary>
/// 本地用户账号，如登陆账号等.
/// </summary>
public class TJAccount
{

  /// <summary>
  /// Sent by name ("Sys" or "Register"), because Init uses ToString().
  /// </summary>
  public enum TJAccountType
    {
        Sys=0,
        Register=1
        
    }
    /// <summary>
    /// 玩家账号，如果注册用户，那么可以为邮件或者手机号.
    /// </summary>
    public string Account;
    /// <summary>
    /// 账号类型，为注册或者系统
    /// </summary>
    public TJAccountType AccountType;
    /// <summary>
    /// 账号角色名称，如果没有则为匿名.
    /// </summary>
    public string AccountName;
    /// <summary>
    /// 账号当前等级.
    /// </summary>
    public string Level;

    private string Channel = "sys";

    private Dictionary<string, string> AccountInfo;
    #region API
    /// <summary>
    /// Values are captured on every call, so fields changed afterwards appear in later
    /// results.
    /// </summary>
    public string GetAccountInfo()
    {
        if (AccountInfo == null)
        {
            AccountInfo = new Dictionary<string, string>();
        }

        AccountInfo.Clear();

        if (AccountInfo.Count <= 0)
        {
            Init();
        }

        return MiniJSON.Json.Serialize(AccountInfo);
    }
    #endregion
    #region Method
    private void Init()
    {
        // Add throws on a duplicate key, so Init must only run on an empty dictionary.
        AccountInfo.Add("Account", Account);
        AccountInfo.Add("AccountType", AccountType.ToString());
        AccountInfo.Add("AccountName", AccountName);
        AccountInfo.Add("Level", Level);
        AccountInfo.Add("Channel", Channel);

    }
    #endregion
}
