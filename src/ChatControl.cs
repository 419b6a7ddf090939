using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sends and shows chat. Tabs follow ChatType: 0 world, 1 room, 2 friend. scroll holds the
/// message lists: 0-2 the tabs of the open chat panel, 3-5 the same tabs in the closed panel and,
/// when the scene has them, 6-8 the tabs of the PVP room's chat panel. Every message of a tab goes
/// into each of its lists. World and room messages come back from the server to every member of
/// the channel, the sender too; a friend note goes only to the friend, so it is listed here as it
/// is sent. Room messages also pop up as a bubble over the sender in the room.
/// </summary>
public class ChatControl : MonoBehaviour
{
	public enum ChatState
	{
		world = 0,
		room = 1,
		friend = 2,
	}

	public ChatState chatState = ChatState.world;

	/// <summary>
	/// Friend that friend chat talks to; empty until one is chosen.
	/// </summary>
	public string targetName = string.Empty;
	private long targetDbid = 0;

	public UIScrollableArea_zh[] scroll;
	public Transform[] barContents;
	public ChatBar chatBarPre;

	public tk2dUIItem sendBtn;
	public UITextInput_zh chatTextInput;
	public UITextInput_zh roomChatTextInput;

	//房间聊天气泡
	public RoomChatBubble roomChatBubblePre;
	private Vector3 bubbleOffset = new Vector3(0, 1.6f, -0.5f);

	private bool isInRoom = false;

	private List<ChatBar>[] chatBarListArr;

	/// <summary>
	/// Height of one text line in local units for the Open, Close and Room layouts (ChatBarState
	/// order), and how many lines one page of each list shows.
	/// </summary>
	private float[] lineHeights = new float[] { 0.22f, 0.22f, 0.33f };
	private float[] pageLines = new float[] { 14f, 3f, 8f };
	private float initScollLength = 1.01f;

	public static ChatControl instance;

	void Awake()
	{
		instance = this;
		chatBarListArr = new List<ChatBar>[scroll.Length];
		for (int i = 0; i < chatBarListArr.Length; i++)
		{
			chatBarListArr[i] = new List<ChatBar>();
		}
	}

	void OnEnable()
	{
		ChatSystem.ChatEvent += ReceiveChat;
		ChatSystem.RoomChatEvent += ReceiveRoomChat;
		FriendManager.SelectFriend += SelectFriend;
		sendBtn.OnClick += SendBtnClickInPanel;
	}

	void OnDisable()
	{
		ChatSystem.ChatEvent -= ReceiveChat;
		ChatSystem.RoomChatEvent -= ReceiveRoomChat;
		FriendManager.SelectFriend -= SelectFriend;
		sendBtn.OnClick -= SendBtnClickInPanel;
	}

	public List<ChatBar> GetChatBarListArr(int tab)
	{
		return chatBarListArr[tab];
	}

#region 发送
	private void SendBtnClickInPanel()
	{
		SendBtnClick(false);
	}

	/// <summary>
	/// Sends the text of the chat panel's input, or of the room panel's input when isRoom, on the
	/// current tab's channel, and empties the input once it is sent.
	/// </summary>
	public void SendBtnClick(bool isRoom)
	{
		UITextInput_zh textInput = isRoom ? roomChatTextInput : chatTextInput;
		string chatStr = textInput.Text;
		if (chatStr == string.Empty)
		{
			UIHintManager.instance.CreateHint("发送内容不能为空哦！");
			return;
		}
		if (GlobalData.HasIllegalWord(chatStr))
		{
			UIHintManager.instance.CreateHint("检测到敏感词汇！");
			return;
		}
		if (SendChat(chatStr))
		{
			textInput.Text = string.Empty;
		}
	}

	/// <summary>
	/// Quick phrase or emoticon code, e.g. ":/QW_03", sent on the current tab's channel.
	/// </summary>
	public void QuickChatSend(string chatCode)
	{
		SendChat(chatCode);
	}

	/// <summary>
	/// Poke code ":/CC_" + receiver + animation + tap area, sent to the room; every member's bubble
	/// plays it.
	/// </summary>
	public void CharacterClickSend(string chatCode)
	{
		if (!isInRoom)
		{
			return;
		}
		ChatSystem.reqRoomSendNote(GetRoomOwnerDbid(), chatCode);
	}

	private bool SendChat(string chatStr)
	{
		if (chatState == ChatState.world)
		{
			ChatSystem.reqWorldSendNote(chatStr);
		}
		else if (chatState == ChatState.room)
		{
			if (!isInRoom)
			{
				UIHintManager.instance.CreateHint("未在房间中，不可进行房间对话！");
				return false;
			}
			ChatSystem.reqRoomSendNote(GetRoomOwnerDbid(), chatStr);
		}
		else if (chatState == ChatState.friend)
		{
			if (targetName == string.Empty || targetDbid == 0)
			{
				UIHintManager.instance.CreateHint("请选择要对话的好友！");
				return false;
			}
			ChatSystem.reqFriendSendNote(targetDbid, chatStr);
			AddChatBar((int)ChatType.FrdChat, AccountInformation.Instance.playerName, chatStr, KBEMgr.Instance.GetDBID(), targetName);
		}
		return true;
	}

	private long GetRoomOwnerDbid()
	{
		long ownerDbid = RoomPlayerManager.instance.GetRoomOwnerDbid();
		if (ownerDbid == 0)
		{
			ownerDbid = KBEMgr.Instance.PVPSystem.MasterDBID;
		}
		return ownerDbid;
	}
#endregion

#region 接收
	private void ReceiveChat(ChatType chatType, ChatItem chatItem)
	{
		AddChatBar((int)chatType, chatItem.reqName, chatItem.chatStr, chatItem.dbId, null);

		// A friend's note while friend chat is not in view leaves the unread mark and a hint.
		if (chatType == ChatType.FrdChat && (!ChatPanelManager.instance.isShowPanel || chatState != ChatState.friend))
		{
			ChatSystem.hasUnReadMSGFrmFrd = true;
			MsgHintManager.instance.CreateMsg(chatItem.reqName + " 给您发来了新消息", chatItem.reqName);
		}
	}

	private void ReceiveRoomChat(long dbid, string chatStr)
	{
		if (!isInRoom)
		{
			return;
		}
		int plot = RoomPlayerManager.instance.GetPlotByDbid(dbid);
		ShowBubble(plot, chatStr);

		// Pokes only play in the bubble.
		if (!chatStr.StartsWith(":/CC_"))
		{
			AddChatBar((int)ChatType.RomChat, RoomPlayerManager.instance.GetRoomPlayerName(plot), chatStr, dbid, null);
		}
	}

	private void ShowBubble(int plot, string chatStr)
	{
		RoomChatBubble bubble = (RoomChatBubble)Instantiate(roomChatBubblePre);
		bubble.transform.SetParent(RoomPlayerManager.instance.roomPlayerPos[plot]);
		bubble.transform.localPosition = bubbleOffset;
		// The bubble opens by scaling y up to 1.
		bubble.transform.localScale = new Vector3(1, 0, 1);
		bubble.SetBubble(chatStr);
	}

	/// <summary>
	/// Adds one message to every list of the tab, dropping the oldest once a list holds
	/// ChatSystem.chatItemUpperLimit messages, and scrolls each list to the newest.
	/// </summary>
	private void AddChatBar(int tab, string senderName, string chatStr, long senderDbid, string receiverName)
	{
		ChatType barType = senderDbid == KBEMgr.Instance.GetDBID() ? ChatType.isMe : ChatType.isOtherPlayer;
		for (int listIndex = tab; listIndex < chatBarListArr.Length; listIndex += 3)
		{
			List<ChatBar> bars = chatBarListArr[listIndex];
			if (bars.Count >= ChatSystem.chatItemUpperLimit)
			{
				Destroy(bars[0].gameObject);
				bars.RemoveAt(0);
			}

			// Bars are made anew: ChatBar keeps its emoticon layout once set.
			ChatBar bar = (ChatBar)Instantiate(chatBarPre);
			bar.transform.SetParent(barContents[listIndex]);
			bar.transform.localScale = Vector3.one;
			bar.name = "ChatBar_" + bars.Count;
			bar.SetChar(senderName, chatStr, barType, senderDbid, (ChatBarState)(listIndex / 3), receiverName);
			bars.Add(bar);

			LayoutList(listIndex);
			scroll[listIndex].Value = 1;
		}
	}

	/// <summary>
	/// Stacks the bars from the top, each as many lines tall as its text, and sets the scroll
	/// length to the part beyond one page, e.g. 20 open-panel lines give (20 - 14) * 0.22 + 1.01.
	/// </summary>
	private void LayoutList(int listIndex)
	{
		List<ChatBar> bars = chatBarListArr[listIndex];
		int layout = listIndex / 3;
		float lines = 0;
		for (int i = 0; i < bars.Count; i++)
		{
			bars[i].transform.localPosition = new Vector3(0, -lines * lineHeights[layout], 0);
			lines += bars[i].GetLine();
		}
		if (lines > pageLines[layout])
		{
			scroll[listIndex].ContentLength = (lines - pageLines[layout]) * lineHeights[layout] + initScollLength;
		}
		else
		{
			scroll[listIndex].ContentLength = initScollLength;
		}
	}

	private void ClearList(int listIndex)
	{
		List<ChatBar> bars = chatBarListArr[listIndex];
		for (int i = 0; i < bars.Count; i++)
		{
			Destroy(bars[i].gameObject);
		}
		bars.Clear();
		scroll[listIndex].ContentLength = initScollLength;
		scroll[listIndex].Value = 0;
	}
#endregion

#region 面板
	/// <summary>
	/// Chooses the friend to talk to (friend list, player card, a friend's message) and opens
	/// friend chat.
	/// </summary>
	private void SelectFriend(long friendDBID, string receiverName)
	{
		targetDbid = friendDBID;
		targetName = receiverName;
		chatTextInput.emptyDisplayText = "对 " + receiverName + " 说：";
		chatTextInput.emptyDisplayLabel.text = chatTextInput.emptyDisplayText;
		ChatPanelManager.instance.ShowPanel(true);
		ChatPanelManager.instance.ChangePanel((int)ChatState.friend);
	}

	/// <summary>
	/// The chat panel was opened: the current tab's list shows its newest message, and friend
	/// chat in view clears the unread mark.
	/// </summary>
	public void OpenPanel()
	{
		scroll[(int)chatState].Value = 1;
		if (chatState == ChatState.friend)
		{
			ChatSystem.hasUnReadMSGFrmFrd = false;
		}
	}

	/// <summary>
	/// Entering a PVP room turns room chat on; leaving it clears the room's messages.
	/// </summary>
	public void EnterOrLeaveRoom(bool isEnter)
	{
		isInRoom = isEnter;
		if (!isEnter)
		{
			for (int listIndex = (int)ChatState.room; listIndex < chatBarListArr.Length; listIndex += 3)
			{
				ClearList(listIndex);
			}
		}
	}

	public void moveToValue(int index)
	{
		StopCoroutine("movetovalue");
		StartCoroutine("movetovalue", index);
	}

	/// <summary>
	/// Scrolls the list in view in six frames to index / (count - 1).
	/// </summary>
	private IEnumerator movetovalue(int index)
	{
		int listIndex = ChatPanelManager.instance.isShowPanel ? (int)chatState : 3 + (int)chatState;
		int count = chatBarListArr[listIndex].Count;
		if (count > 1)
		{
			float cur = scroll[listIndex].Value;
			float tar = 1f / (count - 1f) * index;
			float offset = tar - cur;
			int length = 6;
			for (int i = 0; i < length; i++)
			{
				scroll[listIndex].Value = cur + offset * i / (length - 1);
				yield return 1;
			}
		}
	}

	/// <summary>
	/// TV remote: links the bars of the list in view one under another, the last leading down to
	/// the input, and puts the cursor on the input while the panel is open.
	/// </summary>
	public void CheckTVBtn()
	{
		int listIndex = ChatPanelManager.instance.isShowPanel ? (int)chatState : 3 + (int)chatState;
		List<ChatBar> bars = chatBarListArr[listIndex];
		List<BtnLink> links = new List<BtnLink>();
		for (int i = 0; i < bars.Count; i++)
		{
			BtnLink link = new BtnLink();
			link.keyBtn = bars[i].infoBtn;
			if (i > 0)
			{
				link.upBtn = bars[i - 1].infoBtn;
				links[i - 1].downBtn = link.keyBtn;
			}
			links.Add(link);
		}
		if (links.Count > 0)
		{
			links[links.Count - 1].downBtn = chatTextInput.selectionBtn;
		}
		TVCtrl_UI.instance.scenesArr[0].btnArrs = new List<BtnLink>[] { links };

		if (ChatPanelManager.instance.isShowPanel)
		{
			TVCtrl_UI.instance.SetCurBtn(chatTextInput.selectionBtn);
		}
	}
#endregion
}
