/*
 * Static hub for chat traffic. Incoming friend and world messages become ChatItem records in
 * capped lists and are announced through ChatEvent. Room messages are not stored and are only
 * forwarded through RoomChatEvent. Outgoing text goes to KBEMgr.
 */
using System;
using System.Collections.Generic;

public class ChatItem
{

	public ChatType chatType;
	public string reqName;
	public long dbId;
	public string chatStr;
	public bool isRead;
}

public class ChatSystem
{

	public delegate void OnChatEvent(ChatType chatType, ChatItem chatItem);


	public delegate void OnRoomChatEvent(long dbid, string chatStr);


	public static List<ChatItem> friendChatList = new List<ChatItem>();
	public static List<ChatItem> worldChatList = new List<ChatItem>();
	public static bool hasUnReadMSGFrmFrd = false;
	/// <summary>
	/// Trimming runs before Add only while Count exceeds this, so a list peaks at 101 items: at
	/// 101, the next message removes one and then adds one.
	/// </summary>
	public const int chatItemUpperLimit = 100;

	public static event OnChatEvent ChatEvent;
	
	public static event OnRoomChatEvent RoomChatEvent;

	public static void TriggerOnChatEvent(ChatType chatType, ChatItem chatItem)
	{
		if(ChatEvent!=null)
		{
			ChatEvent(chatType, chatItem);
		}
	}

	public static void TriggerOnRoomChatEvent(long dbid, string chatStr)
	{
		if(RoomChatEvent!=null)
			RoomChatEvent(dbid, chatStr);
	}

	public static void onReceiveMessageFromFriend(Dictionary<string, object> note)
	{
		ChatItem tempItem = new ChatItem();
		tempItem.chatType = ChatType.FrdChat;
		// The note must contain name, dbid and text keys or the dictionary indexer throws; a name
		// or text value that is not a string becomes null through as.
		tempItem.reqName = note["name"] as string;
		tempItem.dbId = Convert.ToInt64(note["dbid"]);
		tempItem.chatStr = note["text"] as string;
		
		while(friendChatList.Count > chatItemUpperLimit)
		{
			friendChatList.RemoveAt(0);
		}
		
		friendChatList.Add(tempItem);
		
		TriggerOnChatEvent(ChatType.FrdChat, tempItem);
	}
	
	public static void onReceiveMessageFromRoom(long dbid, string chatStr)
	{
		TriggerOnRoomChatEvent(dbid, chatStr);
	}
	
	public static void onReceiveMessageFromWorld(long dbID, string reqName, string chatStr)
	{
		ChatItem tempItem = new ChatItem();
		tempItem.chatType = ChatType.WrdChat;
		tempItem.reqName = reqName;
		tempItem.dbId = dbID;
		tempItem.chatStr = chatStr;
		
		while(worldChatList.Count > chatItemUpperLimit)
		{
			worldChatList.RemoveAt(0);
		}
		
		worldChatList.Add(tempItem);
		
		TriggerOnChatEvent(ChatType.WrdChat, tempItem);
	}

	
	public static void reqFriendSendNote(Int64 dbid, string text)
	{
		MonoSingleton<KBEMgr>.Instance.reqFriendSendNote(dbid,text);
	}
	
	public static void reqRoomSendNote(Int64 roomOwnerDbid, string text)
	{
		// Room and world sends share reqSendMessage and differ by the first argument; world sends
		// pass 0 as the id.
		MonoSingleton<KBEMgr>.Instance.reqSendMessage(4, roomOwnerDbid, text);
	}
	
	public static void reqWorldSendNote(string text)
	{
		MonoSingleton<KBEMgr>.Instance.reqSendMessage(2, 0, text);
	}
	
}
