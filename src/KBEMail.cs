/*
 * Routes mail events from the engine to MailSystem unchanged: a read result with its error code, a
 * newly received mail, and the full mail list.
 */
using System;
using System.Collections.Generic;

public class KBEMail : KBEBase
{
    public KBEMail()
    {
    }

    public override void InstallEvents()
    {
        KBEngine.Event.registerOut("onMailReadReq", this, "onMailReadReq");
        // The event name and the method name share the spelling onReveiveMailResp, and they must
        // stay matched for the binding to work.
        KBEngine.Event.registerOut("onReveiveMailResp", this, "onReveiveMailResp");
        KBEngine.Event.registerOut("onMailInfoReq", this, "onMailInfoReq");
    }

    public void onMailReadReq(Dictionary<string, object> mail, Int32 errorcode)
    {
        MailSystem.onMailReadReq(mail, errorcode);
    }

    public void onReveiveMailResp(Dictionary<string, object> mail)
    {
        MailSystem.onReveiveMailResp(mail);
    }

    public void onMailInfoReq(List<object> mails)
    {
        MailSystem.onMailInfoReq(mails);
    }
}
