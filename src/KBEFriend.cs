/*
 * Receives friend events from the engine and passes them on. Add requests, list changes, online
 * status and search results go to FriendSystem. Notes from friends go to ChatSystem. Several send
 * and delete results are only logged.
 */
using System;
using System.Collections.Generic;

public class KBEFriend : KBEBase
{
    public KBEFriend()
    {
    }

    public override void InstallEvents()
    {
        // Each registration names its handler as a string, so the string and the method name must
        // stay identical.
        KBEngine.Event.registerOut("onFriendRecvBeAddResp", this, "onFriendRecvBeAddResp");
        KBEngine.Event.registerOut("onFriendAcceptResp", this, "onFriendAcceptResp");
        KBEngine.Event.registerOut("onFriendListResp", this, "onFriendListResp");
        KBEngine.Event.registerOut("onFriendDelResp", this, "onFriendDelResp");
        KBEngine.Event.registerOut("onFriendListRemoveResp", this, "onFriendListRemoveResp");
        KBEngine.Event.registerOut("onFriendListAddResp", this, "onFriendListAddResp");
        KBEngine.Event.registerOut("onFriendStatus", this, "onFriendStatus");
        KBEngine.Event.registerOut("onFriendStatusEx", this, "onFriendStatusEx");
        KBEngine.Event.registerOut("onFriendSendNoteResp", this, "onFriendSendNoteResp");
        KBEngine.Event.registerOut("onFriendRecvNoteResp", this, "onFriendRecvNoteResp");
        KBEngine.Event.registerOut("onFriendResearchReqResp", this, "onFriendResearchReqResp");
    }

    public void onFriendRecvBeAddResp(List<object> resp)
    {
        // Each pending add request is passed to OnApplyFriendReq on its own, in list order; an
        // empty list does nothing.
        for (int i = 0; i < resp.Count; i++)
        {
            FriendSystem.OnApplyFriendReq(resp[i]);
        }
    }

    public void onFriendAcceptResp(Int64 dbid, Int32 error)
    {

    }

    public void onFriendListResp(List<object> friends, Int32 error)
    {
        FriendSystem.onFriendListResp(friends);
    }

    public void onFriendDelResp(Int64 dbid, Int32 error)
    {
        Debuger.Log("onFriendDelResp error : " + error);
    }

    public void onFriendListRemoveResp(Int64 dbid)
    {
        Debuger.Log("Account.onFriendListRemoveResp dbid:" + dbid);

        FriendSystem.onFriendListRemoveResp(dbid);
    }

    public void onFriendListAddResp(List<object> friends, Int32 error)
    {
        Debuger.Log("Account.onFriendListAddResp error : " + error);
        // Only error 0 passes the added friends on to FriendSystem; any other code is logged and
        // the list is dropped.
        if (error == 0)
        {
            FriendSystem.onFriendListAddResp(friends);
        }
        else
        {
            Debuger.Log("Account.onFriendListAddResp error : " + error);
        }
    }

    public void onFriendStatus(Int64 dbid, Int32 state)
    {

    }

    public void onFriendStatusEx(Int64 dbid, Int32 state, Int32 offlineTime)
    {
        // The offline time from this variant is forwarded together with the id and state.
        FriendSystem.onFriendStatus(dbid, state, offlineTime);
    }

    public void onFriendRecvNoteResp(Dictionary<string, object> note)
    {
        // The note is serialized to JSON only for the log line; ChatSystem receives the dictionary
        // itself.
        Debuger.Log("onFriendRecvNoteResp note : " + MiniJSON.Json.Serialize(note));
        ChatSystem.onReceiveMessageFromFriend(note);
    }

    public void onFriendSendNoteResp(Int32 error)
    {
        Debuger.Log("onFriendSendNoteResp error : " + error);
    }

    public void onFriendResearchReqResp(List<object> items)
    {
        Debuger.Log("Account::onFriendResearchReqResp count : " + items.Count);
        // The search results are handed over as received; the count is logged first, so items must
        // not be null.
        FriendSystem.TriggerOnSearchFriend(items);
    }
}
