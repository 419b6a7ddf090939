using System;
using System.Collections.Generic;

/// <summary>
/// 邮件数据, one mail as the server sends it (MailSystem fills it from the mail JSON).
/// </summary>
public class MailData
{
    public long mailID;

    /// <summary>System mail or a friend's mail.</summary>
    public MailSource mailSource;

    public string title;

    public string content;

    public string headImg;

    public string senderName;

    public DateTime startTime;

    public DateTime endTime;

    /// <summary>Database id of the friend who sent the mail.</summary>
    public long dbid;

    /// <summary>Server state of the mail; 2 means deleted.</summary>
    public int state;

    /// <summary>Attachments; empty for a mail without any.</summary>
    public List<Award> awardList = new List<Award>();
}
