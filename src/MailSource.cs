/// <summary>
/// 邮件来源, the server's "reason" code of a mail.
/// </summary>
public enum MailSource
{
    sys = 0,  //系统
    frd = 1,  //好友
}
