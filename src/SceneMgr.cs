/// <summary>
/// TVCtrl_UI scene indices of the mail box and the request dialog.
/// </summary>
public enum SceneMgr
{
    MailBox = 12,
    ReqDialog = 16,
}
