/*
 * Runs the PVP room chat area: it swaps between tabbed chat panels, toggles the chat input box
 * against the message panel, and passes the send button on to ChatControl. In TV mode it also
 * links the remote-control navigation for the quick-word and quick-image buttons. Tab presses go
 * to ChatPanelManager by index. Setting panelIndex does the visual swap between the old and new
 * tab. Handlers are attached in OnEnable and removed in OnDisable, and the static instance lets
 * RoomControl close the chat box.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPRoomChatCtrl : MonoBehaviour {

	public tk2dUIItem[] changePanelBtns ;
	public Transform[] chatPanels ;

	private int _panelIndex;

	/// <summary>
	/// Panels are moved, not deactivated: the visible one sits at showPos and the others are pushed
	/// to hidePos, 20 units along x and 3 along z.
	/// </summary>
	Vector3 showPos = new Vector3(0 , -0.05f , 0) ;
	Vector3 hidePos = new Vector3(20 , -0.05f , 3) ;

	public tk2dUIItem sendBtn ;

	public tk2dUIItem chatMsgBtn ;
	public tk2dUIItem closeChatPanelBtn ;
	public tk2dUIItem closeChatPanelMaskBtn ;

	public Transform msgPanel ;
	public Transform chatPanel ;

	public static PVPRoomChatCtrl instance ;

	public int panelIndex
	{
		get{ return _panelIndex ; }
		set{
			// Only a real change triggers the swap. ChangePanelState runs before the field is
			// overwritten because it needs the old index to reset that tab.
			if(_panelIndex != value)
			{
				ChangePanelState( _panelIndex , value) ;
				_panelIndex = value ;
			}
		}
	}

	void Awake()
	{
		instance = this ;
	}

	void OnEnable()
	{
		for(int i = 0 ; i < changePanelBtns.Length ; i ++)
		{
			changePanelBtns[i].OnDownUIItem += ChangePanelBtnClick ;
		}

		sendBtn.OnClick += SendBtnClick ;

		chatMsgBtn.OnClick += ChatMsgBtnClick ;
		closeChatPanelBtn.OnClick += CloseChatPanelBtnClick ;
		closeChatPanelMaskBtn.OnClick += CloseChatPanelBtnClick ;
	}

	void OnDisable()
	{
		for(int i = 0 ; i < changePanelBtns.Length ; i ++)
		{
			changePanelBtns[i].OnDownUIItem -= ChangePanelBtnClick ;
		}

		sendBtn.OnClick -= SendBtnClick ;

		chatMsgBtn.OnClick -= ChatMsgBtnClick ;
		closeChatPanelBtn.OnClick -= CloseChatPanelBtnClick ;
		closeChatPanelMaskBtn.OnClick -= CloseChatPanelBtnClick ;
	}

	void Start()
	{
		if(GlobalData.isTVMode)
			CreateBtnLinkForTV() ;
	}

	//创建遥控器BTn链接
	void CreateBtnLinkForTV()
	{
		//快捷文字链接
		int tagNum = 13 ;
		List<tk2dUIItem> chatBtnList = ChatPanelManager.instance.quickChatCtrls[1].GetQuickWordList();
		
		for(int i=0;i<chatBtnList.Count;i++)
		{
			// Quick words fill btnArr slots from 13 upward in a vertical chain. Each one links up
			// and down to its neighbour when CheckValue accepts that index, and a word with no
			// next word links down to showQuickWordPanelBtn.
			TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum].keyBtn = chatBtnList[i] ;

			if(Util_zh.CheckValue(i-1 , 0 ,chatBtnList.Count ))
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum].upBtn = chatBtnList[i-1] ;
			}

			if(Util_zh.CheckValue(i+1 , 0 ,chatBtnList.Count ))
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum].downBtn = chatBtnList[i+1] ;
			}else{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum].downBtn = ChatPanelManager.instance.quickChatCtrls[1].showQuickWordPanelBtn ;
			}
		}
		
		TVCtrl_UI.instance.scenesArr[6].btnArr[11].upBtn = chatBtnList[chatBtnList.Count-1] ;

		//图片链接
		int tagNum2 = 21 ;
		List<tk2dUIItem> chatImgBtnList = ChatPanelManager.instance.quickChatCtrls[1].GetQuickImgList();
		for(int i=0 ; i<chatImgBtnList.Count ; i++)
		{
			// Quick images fill slots from 21 upward as a grid five wide: left and right are i-1
			// and i+1, up and down are i-5 and i+5, so item 7 has 2 above it and 12 below.
			TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum2].keyBtn = chatImgBtnList[i] ;

			if(Util_zh.CheckValue(i-1 , 0 ,chatImgBtnList.Count ))
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum2].leftBtn = chatImgBtnList[i-1] ;
			}

			if(Util_zh.CheckValue(i+1 , 0 ,chatImgBtnList.Count ))
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum2].rightBtn = chatImgBtnList[i+1] ;
			}

			if(Util_zh.CheckValue(i-5 , 0 ,chatImgBtnList.Count ))
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum2].upBtn = chatImgBtnList[i-5] ;
			}

			if(Util_zh.CheckValue(i+5 , 0 ,chatImgBtnList.Count ))
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum2].downBtn = chatImgBtnList[i+5] ;
			}

			// Items fewer than five from the end point down to showQuickImgPanelBtn instead; with
			// 12 images, items 8 to 11 do.
			if(chatImgBtnList.Count - i <5)
			{
				TVCtrl_UI.instance.scenesArr[6].btnArr[i+tagNum2].downBtn = ChatPanelManager.instance.quickChatCtrls[1].showQuickImgPanelBtn ;
			}
		}
		TVCtrl_UI.instance.scenesArr[6].btnArr[10].upBtn = chatImgBtnList[chatImgBtnList.Count-3] ;
	}
	//切换面板类型
	void ChangePanelBtnClick(tk2dUIItem btn)
	{
		for(int i = 0 ; i < changePanelBtns.Length ; i ++)
		{
			if(btn == changePanelBtns[i])
			{
				ChatPanelManager.instance.ChangePanel(i) ;
			}
		}
	}

	//切换聊天面板状态
	void ChangePanelState(int oldState , int newState)
	{
		changePanelBtns[oldState].GetComponent<tk2dSprite>().renderer.enabled = false ;
		// Tab icons are named from the ChatType value plus _0 when idle or _1 when selected, so
		// the sprite collection needs both names for each type.
		changePanelBtns[oldState].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite(((ChatType)oldState)+"_0") ;

		changePanelBtns[newState].GetComponent<tk2dSprite>().renderer.enabled = true ;
		changePanelBtns[newState].GetComponent<tk2dSprite>().SetSprite("menuBtnBG_"+newState) ;
		changePanelBtns[newState].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite(((ChatType)newState)+"_1") ;

		chatPanels[oldState].localPosition = hidePos ;
		chatPanels[newState].localPosition = showPos ;
	}

	//发送按钮
	void SendBtnClick()
	{
		ChatControl.instance.SendBtnClick(true);
	}

	//弹出聊天框
	public void ChatMsgBtnClick()
	{
		msgPanel.SetLocalX(20f);
		chatPanel.SetLocalX(0f);

		if(GlobalData.isTVMode)
			TVCtrl_UI.instance.SetCurBtn(ChatControl.instance.roomChatTextInput.selectionBtn) ;
	}

	//关闭聊天框
	public void CloseChatPanelBtnClick()
	{
		msgPanel.SetLocalX(0f);
		chatPanel.SetLocalX(20f);

		// Focus returns to the open button only when it was on the close button; focus anywhere
		// else is left alone.
		if(GlobalData.isTVMode && TVCtrl_UI.instance.curBtn == closeChatPanelBtn)
			TVCtrl_UI.instance.SetCurBtn(chatMsgBtn) ;
	}
}
