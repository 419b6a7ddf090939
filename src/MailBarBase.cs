using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One bar of a mail list. The mail panel fills in the mail's title, time and attachments before
/// the bar starts; the bar subclass (SysMailBar) shows them.
/// </summary>
public class MailBarBase : MonoBehaviour
{
    /// <summary>Title text of the bar.</summary>
    public EasyFontTextMesh mailTitleText;

    /// <summary>Date text of the bar.</summary>
    public EasyFontTextMesh mailTimeText;

    /// <summary>The bar's button; the TV remote selects bars by it.</summary>
    public tk2dUIItem checkBtn;

    public string title;

    public DateTime startTime;

    public List<Award> awardList = new List<Award>();
}
