/*
 * Switches the chat window between its channel tabs and slides it on and off screen. Tab buttons
 * feed ChangePanelBtnClick, which sets panelState. The setter restyles the tab buttons, brings the
 * matching panel forward in depth and pushes the index into ChatControl and PVPRoomChatCtrl, so
 * panel, button, ChatType and ChatState indices must line up. ShowPanel toggles scroll views, the
 * close mask and quick-chat controls, then tweens the window. In TV mode Start links buttons for
 * directional navigation, and each change asks ChatControl to recheck focus one frame later.
 */
using UnityEngine;
using System.Collections;

public class ChatPanelManager : MonoBehaviour {

	private ChatPanelState _panelState;

	public QuickChatControl[] quickChatCtrls;

	public Transform[] chatPanels;
	public tk2dUIItem[] changePanelBtns;

	public Transform InputArea;
	
	public tk2dUIItem switchPanelBtn;
	public float showOffPosX;
	public float showOnPosX;
	public bool isShowPanel;
	private float SlipOffsetX;
	private float SlipOffsetY;
	public GameObject BG;

	public tk2dUIItem closePanelMask;
	
	public static ChatPanelManager instance;

	private Vector3 showPos = new Vector3(-0.15f, -0.034f, 0f);
	private Vector3 hidePos = new Vector3(-0.15f, -0.034f, 3f);
	private float moveSpeed = 0.4f;
	
	public ChatPanelState panelState
	{
		get
		{
			return _panelState;
		}
		set
		{
			// ChangePanelState runs before the field is assigned because it needs the old index to
			// unstyle; on the first change that old index is the default 0.
			ChangePanelState((int)_panelState,(int)value);
			_panelState = value;
			
			PVPRoomChatCtrl.instance.panelIndex = (int)_panelState;
			
			// Both quick-chat controls are closed on every tab change, so quickChatCtrls needs at
			// least two entries.
			quickChatCtrls[0].CloseQuickChatPanel();
			quickChatCtrls[1].CloseQuickChatPanel();
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	void OnEnable()
	{
		for(int i =0;i < changePanelBtns.Length;i++)
		{
			changePanelBtns[i].OnDownUIItem += ChangePanelBtnClick;
		}
		
		switchPanelBtn.OnDown += ShowPanelBtnClickUp;
		closePanelMask.OnDown += ClosePanelMaskBtnClick;
	}
	
	void OnDisable()
	{
		for(int i =0;i < changePanelBtns.Length;i++)
		{
			changePanelBtns[i].OnDownUIItem -= ChangePanelBtnClick;
		}
		switchPanelBtn.OnDown -= ShowPanelBtnClickUp;
		closePanelMask.OnDown -= ClosePanelMaskBtnClick;
	}
	
	void Start () 
	{
		ShowPanel(isShowPanel);
		StartCoroutine("WaitForFresh");
		if(GlobalData.isTVMode)
			CreateBtnLinkForTV();
	}

	void CreateBtnLinkForTV()
	{
		// Quick word buttons fill TV slots 23 onward as a vertical chain; the last one leads down
		// to showQuickWordPanelBtn, and slot 20 leads up to the last word.
		int quickWordOffset = 23;
		
		var quickWordBtns = quickChatCtrls[0].GetQuickWordList();
		for(int i = 0;i < quickWordBtns .Count;i++)
		{
			TVCtrl_UI.instance.scenesArr[0].btnArr[i + quickWordOffset].keyBtn = quickWordBtns[i];
			
			if(i != 0)
				TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickWordOffset].upBtn = quickWordBtns[i-1];
			
			if(i != quickWordBtns .Count-1)
				TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickWordOffset].downBtn = quickWordBtns[i+1];
			else
				TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickWordOffset].downBtn = quickChatCtrls[0].showQuickWordPanelBtn;

		}
		
		TVCtrl_UI.instance.scenesArr[0].btnArr[20].upBtn = quickWordBtns[quickWordBtns.Count-1];
		
		// Quick image buttons fill slots 31 onward as a grid five wide: neighbors are i±1 sideways
		// and i±5 vertically, each kept only if Util_zh.CheckValue accepts it against 0 and Count.
		// The row is not checked, so left from index 5 targets index 4.
		int quickImgOffset = 31;
		
		var quickImgBtns = quickChatCtrls[0].GetQuickImgList();
		
		for(int i = 0;i < quickImgBtns.Count;i++)
		{
			TVCtrl_UI.instance.scenesArr[0].btnArr[i + quickImgOffset].keyBtn = quickImgBtns[i];
			//left 
			if(Util_zh.CheckValue(i - 1,0,quickImgBtns.Count))
					TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickImgOffset].leftBtn = quickImgBtns[i-1];

			//right
			if(Util_zh.CheckValue(i + 1,0,quickImgBtns.Count))	
					TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickImgOffset].rightBtn = quickImgBtns[i+1];

			//up
			if(Util_zh.CheckValue(i - 5,0,quickImgBtns.Count))
					TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickImgOffset].upBtn = quickImgBtns[i-5];

			//down
			if(Util_zh.CheckValue(i + 5,0,quickImgBtns.Count))
					TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickImgOffset].downBtn = quickImgBtns[i+5];

			// Items with fewer than five after them lead down to showQuickImgPanelBtn, replacing
			// any down neighbor; with 20 images these are indices 16 to 19.
			if(quickImgBtns.Count - i < 5)
				TVCtrl_UI.instance.scenesArr[0].btnArr[i+ quickImgOffset].downBtn = quickChatCtrls[0].showQuickImgPanelBtn;
		}
		// With 20 images, slot 21 leads up to image 17.
		TVCtrl_UI.instance.scenesArr[0].btnArr[21].upBtn = quickImgBtns[quickImgBtns.Count-3];

	}
	
	IEnumerator WaitForFresh()
	{
		// Yielding defers by one frame, so tab 2 is selected after this Start has returned.
		yield return 1;
		
		ChangePanel(2);
	}

	void ShowPanelBtnClickUp()
	{
		isShowPanel = !isShowPanel;
		ShowPanel(isShowPanel);
	}
	
	public void ChangePanel(int paneIndex)
	{
		ChangePanelBtnClick(changePanelBtns[paneIndex]);
	}

	void ChangePanelBtnClick(tk2dUIItem btn)
	{
		for(int i = 0;i < changePanelBtns.Length;i++)
		{
			if(btn == changePanelBtns[i])
			{
				// Tab 1 is refused with a hint unless the current scene is pvpRoom.
				if(UISceneManager.Instance.curScene != EScene.pvpRoom && i == 1)
				{
					UIHintManager.instance.CreateHint("未在房间中，不可进行房间对话！");
					return;
				}
				else
				{
					panelState = (ChatPanelState) i;
				}
			}
		}
	}

	void ChangePanelState(int oldState, int newState)
	{
		// Icon names come from the ChatType name cast from the index, with _0 for the idle icon
		// and _1 for the selected one.
		changePanelBtns[oldState].GetComponent<tk2dSprite>().renderer.enabled= false;
		changePanelBtns[oldState].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite((ChatType)oldState + "_0");
		
		changePanelBtns[newState].GetComponent<tk2dSprite>().renderer.enabled= true;
		changePanelBtns[newState].GetComponent<tk2dSprite>().SetSprite("menuBtnBG_" +newState);
		changePanelBtns[newState].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite((ChatType)newState + "_1");
		
		// Panels stay active; the unselected one is only pushed back to z 3, and the selected one
		// is placed at z 0.
		chatPanels[oldState].localPosition = hidePos;

		chatPanels[newState].localPosition = showPos;

		ChatControl.instance.chatState = (ChatControl.ChatState)newState;

		if(GlobalData.isTVMode)
			StartCoroutine("WaitForCheckTVBtn");
	}

	IEnumerator WaitForCheckTVBtn()
	{
		yield return 1;
		ChatControl.instance.CheckTVBtn();
	}

	public void ShowPanel(bool isShow)
	{
		if(isShow && FriendPanelControl.instance.isOpen)
			FriendPanelControl.instance.ClosePanel();
		isShowPanel = isShow;
		// This local shadows the showPos field; it starts at the hidden x and becomes showOnPosX
		// when opening, keeping the current y and z.
		Vector3 showPos = new Vector3(showOffPosX,transform.localPosition.y,transform.localPosition.z);
		// Scroll views 0-2 show with the open window and 3-5 with the closed one, so
		// ChatControl.scroll needs six entries.
		for(int i = 0;i < 6;i++)
		{
			if(i < 3)
			{
				ChatControl.instance.scroll[i].gameObject.SetActive(isShow);
			}
			else
			{
				ChatControl.instance.scroll[i].gameObject.SetActive(!isShow);
			}
		}
		
		ChatControl.instance.sendBtn.gameObject.SetActive(isShow);
		quickChatCtrls[0].showQuickImgPanelBtn.gameObject.SetActive(isShow);


		if(isShow)
		{
			showPos.x = showOnPosX;
			isShowPanel = true;
			closePanelMask.gameObject.SetActive(true);
			// The grandparent's z is -1 (-0.1 in TV mode) while open and 0 while closed, shifting
			// its depth against its siblings.
			Util_zh.SetLocalZ(transform.parent.parent,-1f);
			if(GlobalData.isTVMode)
				Util_zh.SetLocalZ(transform.parent.parent,-0.1f);
			switchPanelBtn.GetComponent<tk2dSprite>().SetSprite("showBtn_1");
			Util_zh.SetLocalX(quickChatCtrls[0].showQuickWordPanelBtn.transform,0.29f);
			Util_zh.SetLocalX(quickChatCtrls[0].quickWordScroll.transform,0f);
		}
		else
		{
			closePanelMask.gameObject.SetActive(false);
			Util_zh.SetLocalZ(transform.parent.parent,0);
			switchPanelBtn.GetComponent<tk2dSprite>().SetSprite("showBtn_0");
			Util_zh.SetLocalX(quickChatCtrls[0].showQuickWordPanelBtn.transform,0.7f);
			Util_zh.SetLocalX(quickChatCtrls[0].quickWordScroll.transform,1.5f);
			// Closing the window also closes the phrase and image lists of the first quick-chat
			// control.
			quickChatCtrls[0].CloseQuickChatPanel();
		}

		if(isShowPanel)
			ChatControl.instance.OpenPanel();

		Util_zh.DoTweenHandle(mITweenType.MoveTo,DG.Tweening.Ease.OutCirc,.3f,showPos,this.gameObject,true);

		if(GlobalData.isTVMode)
			StartCoroutine("WaitForCheckTVBtn");
	}
	
	private void ClosePanelMaskBtnClick()
	{
		ShowPanel(false);
	}

}
