/*
 * Routes TV remote and keyboard presses during a match into the on-screen tk2d buttons. Update and
 * OnGUI both turn a key press into a TVKey and pass it to DirectionKeyClickDown. That method picks
 * a path by state: the new-player guide handler, the any-key start, cursor navigation over the
 * endBtnLink neighbour graph after OnEnd, or a simulated click on the in-game skill, pet and jump
 * buttons. FreshEndBtnLink builds that graph from the result bars, and SetCurBtn moves the cursor
 * sprite onto whichever button holds focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public enum TVKey
{
	left  = 0,    
	right   = 1,
	up   = 2,
	down   = 3,
	enter   = 4,
	back   = 5,
}
public class TVCtrl_Game : MonoBehaviour
{
	public TVKey inputKey;
	private tk2dUIItem leftBtn;
	private tk2dUIItem rightBtn;
	private tk2dUIItem upBtn;
	private tk2dUIItem downBtn;
	private tk2dUIItem enterBtn;
	private tk2dUIItem backBtn;
	
	/// <summary>
	/// When true, the next accepted key press only calls TaskShowManager.ReadyRun and clears the
	/// flag. It is set in Practice mode and during the initial guide.
	/// </summary>
	private bool isAnyKeyToStart;
	private bool isEndGame;
	public Transform TVCursorTrans;
	public static TVCtrl_Game instance;
	private tk2dUIItem curBtn;
	
	private bool isInitGuide;
	private bool isAddFriendGuide;
	private tk2dUIItem AddFriendEnterBtn;
	public SceneBtnArr endBtnLink;
	private bool isBacking;
	private bool acceptInput = true;
	/// <summary>
	/// Local offset from the focused button's origin that SetCurBtn tweens the cursor to.
	/// </summary>
	private Vector3 offsetPos = new Vector3(0.25f,-0.16f,-0.1f);
	
	public Transform YKQSprite;
	#region 结算结算结算结算结算结算结算
	public void SetAddFriendEnterBtn(tk2dUIItem btn)
	{
		AddFriendEnterBtn = btn;
	}
	void Awake ()
	{
		// Outside TV mode the object removes itself, so instance is only ever assigned in TV mode.
		if(!GlobalData.isTVMode)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	void Start ()
	{
		// downBtn is never assigned here, so during play a down press is dropped by
		// isCheckBtnActive.
		upBtn = CharacterMainPlayrtInputAndOutput.instance.petBtn;
		leftBtn = CharacterMainPlayrtInputAndOutput.instance.skillBtn;
		rightBtn = CharacterMainPlayrtInputAndOutput.instance._SkillBtn;
		enterBtn = CharacterMainPlayrtInputAndOutput.instance.jumpBtn;
		isAnyKeyToStart = GlobalData.gameModeType == GameModeType.Practice;
		// A guideStep of 0 or less runs the whole match in the initial guide. Steps 1 to 4 run the
		// add-friend guide, which keeps the cursor hidden.
		if(AccountInformation.Instance.guideStep <= 0)
		{
			isInitGuide = true;
			isAnyKeyToStart = true;
		}
		else if(AccountInformation.Instance.guideStep <= 4)
		{
			isAddFriendGuide = true;
			TVCursorTrans.renderer.enabled = false;
		}
		
		// Counts matches outside the initial guide that showed YKQSprite. Stored values 0 to 4
		// show it and store 1 to 5; from 5 on it stays hidden.
		int num = PlayerPrefs.GetInt("TVYKQ",0);
		if(GlobalData.isTVMode && !isInitGuide && num < 5)
		{
			YKQSprite.renderer.enabled = true;
			PlayerPrefs.SetInt("TVYKQ",++num);//显示5次
		}
	}
	
	/// <summary>
	/// After this, direction keys navigate endBtnLink instead of clicking play buttons. Stopping
	/// WaitForBack keeps a pending timer from touching the back-menu button on the result screen.
	/// </summary>
	public void OnEnd()
	{
		isEndGame = true;
		if(YKQSprite.renderer.enabled)
			YKQSprite.renderer.enabled = false;
		if(CameraMove_zh.Instance.backMenuBtn.gameObject.activeSelf)
		{
			StopCoroutine("WaitForBack");
			CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(false);
		}
	}
	// Update is called once per frame

	void Update ()
	{
		// The else-if chain handles at most one key per frame, in this priority order.
		if(Input.GetKeyDown(KeyCode.A)||Input.GetKeyDown(KeyCode.LeftArrow))
		{
			DirectionKeyClickDown(TVKey.left);
		}
		else if(Input.GetKeyDown(KeyCode.D)||Input.GetKeyDown(KeyCode.RightArrow))
		{
			DirectionKeyClickDown(TVKey.right);
		}
		else if(Input.GetKeyDown(KeyCode.W)||Input.GetKeyDown(KeyCode.UpArrow))
		{
			DirectionKeyClickDown(TVKey.up);
		}
		else if(Input.GetKeyDown(KeyCode.S)||Input.GetKeyDown(KeyCode.DownArrow))
		{
			DirectionKeyClickDown(TVKey.down);
		}
		else if(Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.Joystick1Button0)||Input.GetKeyDown(KeyCode.JoystickButton0)||Input.GetKeyDown(KeyCode.JoystickButton10))
		{
			DirectionKeyClickDown(TVKey.enter);
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			DirectionKeyClickDown(TVKey.back);
		}
	}
	
	void OnGUI()
	{
		if(acceptInput)
		{
			Event e = Event.current;
			
			if(e.isKey)
			{
		        if (e.type == EventType.keyDown)
		        {
		            // Raw numeric key codes are cast to KeyCode and mapped the same way as the
		            // keyboard keys in Update.
		            if (e.keyCode == (KeyCode)10 || e.keyCode == (KeyCode)23 || e.keyCode == (KeyCode)66 || e.keyCode == KeyCode.KeypadEnter)
		              	DirectionKeyClickDown(TVKey.enter);
		            else if (e.keyCode == (KeyCode)19)
					    DirectionKeyClickDown(TVKey.up);
		            else if (e.keyCode == (KeyCode)20)
		               	DirectionKeyClickDown(TVKey.down);
		            else if (e.keyCode == (KeyCode)21)
		               	DirectionKeyClickDown(TVKey.left);
		            else if (e.keyCode == (KeyCode)22)
					  	DirectionKeyClickDown(TVKey.right);
		            else if (e.keyCode == (KeyCode)4)
		              	DirectionKeyClickDown(TVKey.back);
		      	}
	     	}
		}
	}
	/// <summary>
	/// Result k owns two btnArr slots starting at index 2: its info button at 2+2k and its
	/// add-friend button at 3+2k, so three results fill slots 2 to 7. Slots 1 and 13 are fixed
	/// buttons outside this grid that the bottom of each column links to.
	/// </summary>
	public void FreshEndBtnLink(List<PVPPlayerResultBar> resultList)
	{
		int start = 2;
		int offset = 0;
		int num = resultList.Count;
		int round = 2;
		for(int i = 0;i < resultList.Count * round;i++)
		{
			if(i % round == 0)
			{
			
				endBtnLink.btnArr[start + i].keyBtn = resultList[i/round].infoBtn;
			}
			else if(i % round == 1)
			{
				
				endBtnLink.btnArr[start + i].keyBtn = resultList[i/round].addFriendBtn;
			}
		}
	
		// This pass reads neighbours' keyBtn, so it must run after the first pass has filled every
		// slot.
		for(int i = 0;i < resultList.Count * round;i++)
		{
			offset = i % round;
			if(offset == 0)
			{
				if(Util_zh.CheckValue(i - round,0,num * round))
				{
					endBtnLink.btnArr[start + i].upBtn = endBtnLink.btnArr[start + i - round].keyBtn;
				}
				if(Util_zh.CheckValue(i + round,0,num * round))
				{
					endBtnLink.btnArr[start + i].downBtn = endBtnLink.btnArr[start + i + round].keyBtn;
				}
				else
				{
					// The last row's info button leads down to slot 1, and slot 1 links back up
					// and left to it.
					endBtnLink.btnArr[start + i].downBtn = endBtnLink.btnArr[1].keyBtn;
					endBtnLink.btnArr[1].upBtn = endBtnLink.btnArr[start + i].keyBtn;
					endBtnLink.btnArr[1].leftBtn = endBtnLink.btnArr[start + i].keyBtn;
				}
				// An info button's right always leads to its own row's add-friend slot.
				endBtnLink.btnArr[start + i].rightBtn = endBtnLink.btnArr[start + i + 1].keyBtn;
			}
			else
			{
				// Going up from an add-friend button skips rows whose add button is hidden and
				// stops at the nearest shown one above. If none is set, it falls back to the info
				// button of the row directly above.
				if(Util_zh.CheckValue(i - round,0,num * round) && resultList[i/round].isShowAddBtn)
				{
					for(int j = i / round - 1;j >= 0;j--)
					{
						if(resultList[j].isShowAddBtn)
						{
							endBtnLink.btnArr[start + i].upBtn = resultList[j].addFriendBtn;
							break;
						}
					}
					if(endBtnLink.btnArr[start + i].upBtn == null)
					{
						endBtnLink.btnArr[start + i].upBtn = resultList[i / round - 1].infoBtn;
					}
				}
				if(Util_zh.CheckValue(i + round,0,num * round))
				{
					if(resultList[i/round].isShowAddBtn)
					{
						// Going down searches for the next row with a shown add button. If there
						// is none, it links to slot 13, and slot 13 links back up and right.
						for(int j = i / round + 1;j < resultList.Count;j++)
						{
							if(resultList[j].isShowAddBtn)
							{
								endBtnLink.btnArr[start + i].downBtn = resultList[j].addFriendBtn;
								break;
							}
						}
						if(endBtnLink.btnArr[start + i].downBtn == null)
						{
							endBtnLink.btnArr[start + i].downBtn = endBtnLink.btnArr[13].keyBtn;
							endBtnLink.btnArr[13].upBtn = endBtnLink.btnArr[start + i].keyBtn;
							endBtnLink.btnArr[13].rightBtn = endBtnLink.btnArr[start + i].keyBtn;
						}
					}
				}
				else
				{
					if(resultList[i/round].isShowAddBtn)
					{
					endBtnLink.btnArr[start + i].downBtn = endBtnLink.btnArr[13].keyBtn;
					endBtnLink.btnArr[13].upBtn = endBtnLink.btnArr[start + i].keyBtn;
					endBtnLink.btnArr[13].rightBtn = endBtnLink.btnArr[start + i].keyBtn;
					
					}
				}
				// An add-friend button's left always returns to its own row's info button.
				endBtnLink.btnArr[start + i].leftBtn = endBtnLink.btnArr[start + i - 1].keyBtn;
			}
		}
	}
	#endregion
	/// <summary>
	/// Reparents the cursor to the button and tweens it to offsetPos in that button's local space.
	/// Killing the running tween first stops rapid presses from stacking moves.
	/// </summary>
	public void SetCurBtn(tk2dUIItem btn)
	{
		if(btn != null)
		{
			if(!TVCursorTrans.renderer.enabled && !isAddFriendGuide)
				TVCursorTrans.renderer.enabled = true;
			
			curBtn = btn;
			TVCursorTrans.parent = btn.transform;
			TVCursorTrans.localScale = Vector3.one;
			Util_zh.DoTweenKill(TVCursorTrans.gameObject,false);
			Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutCubic,0.3f,offsetPos,TVCursorTrans.gameObject,true);
		}
	}
	/// <summary>
	/// Order matters here. The initial guide bypasses acceptInput, and the any-key start consumes
	/// the first accepted press whatever key it was.
	/// </summary>
	void DirectionKeyClickDown(TVKey dirKey)
	{
		//默认键盘事件 开始/ 结算
		
		if(isInitGuide)
		{
			InitGuideDirectionKeyClickDown(dirKey);
			return;
		}
		if(!acceptInput)return;
		
		if(isAnyKeyToStart)
		{
			TaskShowManager.instance.ReadyRun();
			isAnyKeyToStart = false;
			return;
		}
		
		if(isEndGame)
		{
			if(isAddFriendGuide)
			{
				AddFriendGuideDirectionKeyClickDown(dirKey);
				return;
			}
			if(curBtn == null)return;
			// Finds the entry whose keyBtn has focus and moves focus along the pressed direction's
			// link, but only if the target is active and enabled. Enter clicks the focused button,
			// and back does nothing here.
			for(int i = 0;i < endBtnLink.btnArr.Count;i++)
			{
				if(endBtnLink.btnArr[i] == null)continue;
				
				if(endBtnLink.btnArr[i].keyBtn == null)continue;
				if(curBtn == endBtnLink.btnArr[i].keyBtn)
				{
					if(dirKey == TVKey.left)
					{
						if(isCheckBtnActive(endBtnLink.btnArr[i].leftBtn))
							SetCurBtn(endBtnLink.btnArr[i].leftBtn);
					}
					else if(dirKey == TVKey.right)
					{
						if(isCheckBtnActive(endBtnLink.btnArr[i].rightBtn))
							SetCurBtn(endBtnLink.btnArr[i].rightBtn);
					}
					else if(dirKey == TVKey.up)
					{
						if(isCheckBtnActive(endBtnLink.btnArr[i].upBtn))
							SetCurBtn(endBtnLink.btnArr[i].upBtn);
					}
					else if(dirKey == TVKey.down)
					{
						if(isCheckBtnActive(endBtnLink.btnArr[i].downBtn))
							SetCurBtn(endBtnLink.btnArr[i].downBtn);
					}
					else if(dirKey == TVKey.enter)
					{
						if(curBtn.enabled && curBtn.gameObject.activeSelf)
							curBtn.SimulateClick();
					}
					return;
				}
			}
		}
		else
		{
			if(dirKey == TVKey.left)
			{
				if(isCheckBtnActive(leftBtn))
					leftBtn.SimulateClick();
			}
			else if(dirKey == TVKey.right)
			{
				if(isCheckBtnActive(rightBtn))
					rightBtn.SimulateClick();
			}
			else if(dirKey == TVKey.up)
			{
				if(isCheckBtnActive(upBtn))
					upBtn.SimulateClick();
			}
			else if(dirKey == TVKey.down)
			{
				if(isCheckBtnActive(downBtn))
					downBtn.SimulateClick();
			}
			else if(dirKey == TVKey.enter)
			{
				if(isCheckBtnActive(enterBtn))
					enterBtn.SimulateClick();
			}
			else if(dirKey == TVKey.back)
			{
				// The first back press shows the back-menu button for 3 seconds through
				// WaitForBack. A second press while it is visible quits, and isBacking then
				// ignores further back presses.
				if(isBacking)return;
				if(!CameraMove_zh.Instance.backMenuBtn.gameObject.activeSelf)
				{
					StopCoroutine("WaitForBack");
					StartCoroutine("WaitForBack");
				}
				else
				{
					isBacking = true;
					CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(false);
					CameraMove_zh.Instance.Quit();
				}
				
			}
		}
	}
	
	/// <summary>
	/// A button counts only if it is non-null, active in the hierarchy and enabled.
	/// </summary>
	bool isCheckBtnActive(tk2dUIItem btn)
	{
		return btn != null && btn.gameObject.activeInHierarchy && btn.enabled;
	}
	
	IEnumerator WaitForBack()
	{
		CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(true);
		yield return new WaitForSeconds(3.0f);
		CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(false);
	}
	/// <summary>
	/// Any key while the back-menu button shows quits. Left, right and up click the guide target
	/// only when the guide's next action matches that key. Enter starts the run the first time and
	/// advances the guide.
	/// </summary>
	void InitGuideDirectionKeyClickDown(TVKey dirKey)
	{
		//新用户教程
		if(CameraMove_zh.Instance.backMenuBtn.gameObject.activeSelf)
		{
			CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(false);
			CameraMove_zh.Instance.Quit();
		}
		if(dirKey == TVKey.left)
		{
			if(GuideInGameCtrl.Instance.GetTargetBtn().gameObject.activeSelf
				&& GuideInGameCtrl.Instance.nextAct == GuideInGameCtrl.ActType.SkillRelease_1)
			{
				GuideInGameCtrl.Instance.TargetBtnClick();
			}
		}
		else if(dirKey == TVKey.right)
		{
			if(GuideInGameCtrl.Instance.GetTargetBtn().gameObject.activeSelf
				&& GuideInGameCtrl.Instance.nextAct == GuideInGameCtrl.ActType.SkillRelease_2)
			{
				GuideInGameCtrl.Instance.TargetBtnClick();
			}
		}
		else if(dirKey == TVKey.up)
		{
			if(GuideInGameCtrl.Instance.GetTargetBtn().gameObject.activeSelf
				&& GuideInGameCtrl.Instance.nextAct == GuideInGameCtrl.ActType.PetRelease)
			{
				GuideInGameCtrl.Instance.TargetBtnClick();
			}
		}
		else if(dirKey == TVKey.down)
		{
			
		}
		else if(dirKey == TVKey.enter)
		{
			if(isAnyKeyToStart)
			{
				TaskShowManager.instance.ReadyRun();
				isAnyKeyToStart = false;
			}
				
			GuideInGameCtrl.Instance.CheckNextAct();
			
		}
		else if(dirKey == TVKey.back)
		{
			
		}
		
			
	}
	
	/// <summary>
	/// Below step 5 only enter clicks the guide target; otherwise any key does. Both paths need
	/// SetAddFriendEnterBtn to have been called first.
	/// </summary>
	void AddFriendGuideDirectionKeyClickDown(TVKey dirKey)
	{
		if(AccountInformation.Instance.guideStep < 5)
		{
			if(dirKey == TVKey.enter)
			{
				if(AddFriendEnterBtn != null)
					GuideInGameAddAiFriend.Instance.TargetBtnClick();
			}
		}
		else
		{
			if(AddFriendEnterBtn != null)
				GuideInGameAddAiFriend.Instance.TargetBtnClick();
		}
		
	}
}
