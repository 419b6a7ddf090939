/*
 * Builds the quick-phrase and quick-image buttons, shows or hides their scroll lists, and sends a
 * clicked entry as a short code through ChatControl.QuickChatSend. A code is ":/QW_" or ":/QI_"
 * plus a two-digit index, which ChatHintBar reads back using the static quickWordStr and
 * quickImgNum declared here. Buttons are spawned in Awake, and their click handlers are attached
 * only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickChatControl : MonoBehaviour 
{
	public EScene curScene;
	
	public tk2dUIItem quickWordPre;
	private tk2dUIItem quickWordObj;
	private List<tk2dUIItem> quickWordList;

	
	public Transform quickWordContent;
	
	public tk2dUIItem quickImgPre;
	private tk2dUIItem quickImgObj;
	private List<tk2dUIItem> quickImgList;
	public Transform quickImgContent;
	
	public tk2dUIScrollableArea quickWordScroll;
	public tk2dUIScrollableArea quickImgScroll;

	public tk2dUIItem showQuickWordPanelBtn;
	public tk2dUIItem showQuickImgPanelBtn;
	public tk2dUIItem closePanelBtn;

	/// <summary>
	/// Static so ChatHintBar can expand phrase codes; each phrase's position in the array is its
	/// index.
	/// </summary>
	public static string[] quickWordStr = {"加我为好友互相送礼吧" ,
		"我们一起玩游戏吧" ,
		"又是第一，谁来挑战我" ,
		"快点吧，我等到花儿也谢了" ,
		"不要走，决战到天明" ,
		"你是咯咯还是美眉" ,
		"稍等一下，我的好友还没来" ,
		"我先走了，下次再玩吧"};
	
	/// <summary>
	/// Sprites QImg_0 up to one below this count must exist, and the two-digit code limits the
	/// count to at most 100.
	/// </summary>
	public static int quickImgNum = 20;
	
	Vector3 quickWordLocalPos = new Vector3(-0.1f, 1.01f, -0.01f);
	Vector3 quickImgLocalPos = new Vector3(-1.15f, 0.7f, -0.01f);

	void Awake()
	{
		quickWordPre.CreatePool();
		quickWordList = new List<tk2dUIItem>();
		quickImgList = new List<tk2dUIItem>();
		for(int i= 0;i < quickWordStr.Length;i++)
		{
			quickWordObj = quickWordPre.Spawn();
			quickWordObj.transform.SetParent(quickWordContent);
			// Rows step down 0.25 from y 1.01, e.g. the fourth phrase (i 3) sits at y 0.26.
			quickWordLocalPos.y = 1.01f - 0.25f * i;
			quickWordObj.transform.localPosition = quickWordLocalPos;
			quickWordObj.transform.FindChild("Text").GetComponent<TextMesh>().text = (i +1) + ". " + quickWordStr[i];
			quickWordObj.name = "QWord_" + i;
			quickWordList.Add(quickWordObj);

		}
		
		for(int i= 0;i < quickImgNum;i++)
		{
			quickImgObj = quickImgPre.Spawn();
			quickImgObj.transform.SetParent(quickImgContent);
			// Five images per row: i 7 lands in column 2 at x 0.0 and in row 1 at y 0.23.
			quickImgLocalPos.x = -1.15f + 0.575f * (i%5);
			quickImgLocalPos.y = 0.7f - 0.47f * (i/5);
			quickImgObj.transform.localPosition = quickImgLocalPos;
			quickImgObj.transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite("QImg_" + i);
			quickImgObj.name = "QImg_" + i;
			quickImgList.Add(quickImgObj);
		}
	}
	public List<tk2dUIItem> GetQuickWordList()
	{
		return quickWordList;
	}
	public List<tk2dUIItem> GetQuickImgList()
	{
		return quickImgList;
	}

	
	void OnEnable()
	{
		// Awake fills these lists before the first OnEnable, so every spawned button is
		// subscribed.
		for(int i = 0;i < quickWordList.Count;i++)
		{
			quickWordList[i].OnClickUIItem += QuickWordsBtnClick;
		}
		
		for(int i = 0;i < quickImgList.Count;i++)
		{
			quickImgList[i].OnClickUIItem += QuickImgsBtnClick;
		}
		showQuickWordPanelBtn.OnClickUIItem += ShowQuickChatPanel;
		showQuickImgPanelBtn.OnClickUIItem += ShowQuickChatPanel;
		closePanelBtn.OnClick += CloseQuickChatPanel;
	}
	
	void OnDisable()
	{
		for(int i = 0;i < quickWordList.Count;i++)
		{
			quickWordList[i].OnClickUIItem -= QuickWordsBtnClick;
		}
		
		for(int i = 0;i < quickImgList.Count;i++)
		{
			quickImgList[i].OnClickUIItem -= QuickImgsBtnClick;
		}
		showQuickWordPanelBtn.OnClickUIItem -= ShowQuickChatPanel;
		showQuickImgPanelBtn.OnClickUIItem -= ShowQuickChatPanel;
		
		closePanelBtn.OnClick -= CloseQuickChatPanel;
	}
	
	void Start () 
	{
	
	}


	void QuickWordsBtnClick(tk2dUIItem btn)
	{
		for(int i = 0;i < quickWordList.Count;i++)
		{
			if(btn == quickWordList[i])
			{
				// The "00" format produces the fixed two digits that ChatHintBar parses with
				// Substring(5,2).
				ChatControl.instance.QuickChatSend(":/QW_" + i.ToString("00"));
				
				// Only the list is hidden here; in TV mode, focus returns to the button that opens
				// the list.
				quickWordScroll.gameObject.SetActive(false);
				if(GlobalData.isTVMode)
					TVCtrl_UI.instance.SetCurBtn(showQuickWordPanelBtn);
				return;
			}
		}
	}
	void QuickImgsBtnClick(tk2dUIItem btn)
	{
		
		for(int i = 0;i < quickImgList.Count;i++)
		{
			if(btn == quickImgList[i])
			{
				ChatControl.instance.QuickChatSend(":/QI_" + i.ToString("00"));
				
				quickImgScroll.gameObject.SetActive(false);
				if(GlobalData.isTVMode)
					TVCtrl_UI.instance.SetCurBtn(showQuickImgPanelBtn);
				return;
			}
		}
	}
	
	void ShowQuickChatPanel(tk2dUIItem btn)
	{
		// In friend state with no selected friend name, neither list opens.
		if(ChatControl.instance.chatState == ChatControl.ChatState.friend && ChatControl.instance.targetName == string.Empty)
		{
			UIHintManager.instance.CreateHint("请选择要对话的好友！");
			return;
		}
		
		if(btn == showQuickWordPanelBtn )
		{
			// Each button toggles its own list and always hides the other one; the close button
			// follows the toggled list, and the scroll is reset to Value 0.
			CheckQuickScroll(0, !quickWordScroll.gameObject.activeSelf);
			CheckQuickScroll(1, false);
			closePanelBtn .gameObject.SetActive(quickWordScroll.gameObject.activeSelf);

			quickWordScroll.Value = 0;
		}
		else if(btn == showQuickImgPanelBtn)
		{
			CheckQuickScroll(0, false);
			CheckQuickScroll(1, !quickImgScroll.gameObject.activeSelf);
			closePanelBtn .gameObject.SetActive(quickImgScroll.gameObject.activeSelf);
			quickImgScroll.Value = 0;
		}

	}

	/// <summary>
	/// Index 0 is the phrase list and 1 the image list, while other values do nothing; SetActive is
	/// called only when the state would change.
	/// </summary>
	void CheckQuickScroll(int index,bool isShow)
	{
		if(index == 0)
		{
			if(isShow)
			{
				if(!quickWordScroll.gameObject.activeSelf)
				{
					quickWordScroll.gameObject.SetActive(isShow);
				}
				
			}
			else//hide
			{
				if(quickWordScroll.gameObject.activeSelf)
					quickWordScroll.gameObject.SetActive(false);
			}
			
		}
		else if(index == 1)
		{
			
			if(isShow)
			{
				if(!quickImgScroll.gameObject.activeSelf)
				{
					quickImgScroll.gameObject.SetActive(isShow);
				}
				
			}
			else//hide
			{
				if(quickImgScroll.gameObject.activeSelf)
					quickImgScroll.gameObject.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// Also called by ChatPanelManager on every tab change and when the chat window closes.
	/// </summary>
	public void CloseQuickChatPanel()
	{
		CheckQuickScroll(0,false);
		CheckQuickScroll(1,false);
		
		if(closePanelBtn .gameObject.activeSelf)
			closePanelBtn .gameObject.SetActive(false);
	}
	
}
