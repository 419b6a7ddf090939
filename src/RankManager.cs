/*
 * Drives the ranking screen. It requests six rank lists from the server and receives them through
 * the RankSystem events hooked in OnEnable. Each list goes either to one of the scrollable rank
 * panels or to a pop-up window panel. PanelIndex chooses which rank panel is visible and refreshes
 * the credit and rank labels. In TV mode it hides some buttons and allocates the remote-control
 * navigation slots that each RankScollBase fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using SRDebugger.Services;
using SRF;
using Debugger = Debuger;
using KBEngine;

public class RankManager : SceneModuleMove
{
	public RankScollBase[] rankPanels;
	public RankScollBase[] windowPanels;
	/// <summary>
	/// SwitchPanel runs before the field is written, so it still gets the previous index to hide.
	/// </summary>
	public int PanelIndex
	{
		get{return panelIndex;}
		set
		{
			SwitchPanel(panelIndex,value);
			panelIndex = value;
		}
	}
	/// <summary>
	/// Only opens the chosen window. Nothing else is hidden, so closing is left to CloseWindowPanel
	/// or the window's own close button.
	/// </summary>
	public int WindowPanelIndex
	{
		get{return windowPanelIndex;}
		set
		{
			windowPanelIndex = value;
			OpenWindowPanel(windowPanelIndex);
		}
	}
	private int panelIndex = 0;
	private int windowPanelIndex = 0;
	
	public EasyFontTextMesh curRankText;
	public tk2dTextMesh myCreditText;
	public EasyFontTextMesh myLevelText;
	public EasyFontTextMesh nameText;
	public tk2dSprite headBG;
	public long dbidOfme;
	
	public static RankManager instance;
	

#region lifecycle
	private void Awake()
	{
		instance = this;
		//适配
		ScreenAdaptation ();
		dbidOfme = KBEMgr.Instance.GetDBID();
		nameText.text = AccountInformation.Instance.playerName;
		
		FreshData();
		// Eight integer placeholders give window panels 2 and 3 bars without waiting for server
		// data.
		List<object> noData = new List<object>();
		for (int i = 0; i < 8; i++) {
			noData.Add(i);
		}
		windowPanels[2].SetDataBase(noData);
		windowPanels[3].SetDataBase(noData);
		
		//TV顶部UI适配
		if(GlobalData.isTVMode)
		{
			StartCoroutine("WaitForCheckTV");
		}
	}
	/// <summary>
	/// A zero or positive offset scale leaves the layout alone. A negative one shrinks the screen
	/// by 0.12 per unit, e.g. -0.5 subtracts 0.06 from each scale axis.
	/// </summary>
	private void ScreenAdaptation()
	{
		float screenScale = UISceneManager.screenOffsetScale;
		if(screenScale > 0)
		{
			return;
		}
		else if(screenScale < 0)
		{
			screenScale = -screenScale;
			this.transform.localScale -= (Vector3.one * 0.12f * screenScale);
		}
	}
	
	private void OnEnable()
	{
		RankSystem.GetRankData += GetRankData;
		RankSystem.RankCallBack += GetRankCallBack;
	}
	
	private void OnDisable()
	{
		RankSystem.GetRankData -= GetRankData;
		RankSystem.RankCallBack -= GetRankCallBack;
	}
	
	private IEnumerator WaitForCheckTV()
	{
		transform.FindChild("LastWeekBtn").gameObject.SetActive(false);
		transform.FindChild("RankAwardBtn").gameObject.SetActive(false);
		transform.FindChild("awardIntroduce").gameObject.SetActive(true);
		transform.FindChild("Panel").SetLocalY(-0.04f);
		// After one frame, empty navigation slots are allocated, one per RankType up to
		// PlayerWeeklyAward. RankScollBase.CreateBtnLinkForTV fills slot (int)rankType.
		yield return 1;
		TVCtrl_UI.instance.scenesArr[7].btnArrs = new List<BtnLink>[System.Enum.GetValues(typeof(RankType)).Length];
	}
#endregion

#region interface
	/// <summary>
	/// When timeType is 0, the list goes to rankPanels[rankType + userType * 2], e.g. rankType 1
	/// with userType 1 lands in panel 3. Any other timeType goes to windowPanels[rankType],
	/// whatever the userType.
	/// </summary>
	private void GetRankData(int rankType,int userType,int timeType)
	{
		if(timeType == 0)
		{
			rankPanels[rankType + userType * 2].SetDataBase(RankSystem.rankData[rankType,userType,timeType]);
		}
		else
		{
			windowPanels[rankType].SetDataBase(RankSystem.rankData[rankType,userType,timeType]);
		}
	}
	
	/// <summary>
	/// Credit is read at PanelIndex % 2, so panels 0 and 2 share credit[0] and panels 1 and 3 share
	/// credit[1]. A rank of zero or below shows the placeholder text instead of a number.
	/// </summary>
	private void GetRankCallBack()
	{
		myLevelText.text = string.Format("LV.{0}",AccountInformation.Instance.Level);
		int rank = RankSystem.rank[PanelIndex];
		myCreditText.text = RankSystem.credit[PanelIndex % 2].ToString();
		
		if(rank <= 0)
		{
			curRankText.text = "无";
		}
		else
		{
			curRankText.text = rank.ToString();
		}

	}
#endregion

#region command
	public void ReqFreshData()
	{
		StartCoroutine("waitForFresh");
	}
	private IEnumerator waitForFresh()
	{
		NetworkConnection.HasNetHint(true);
		yield return new WaitForSeconds(0.3f);
		NetworkConnection.HasNetHint(false);
		FreshData();
	}
	/// <summary>
	/// After RankSystem.Init it requests four current lists (rankType 0/1 by userType 0/1) and two
	/// timeType 1 lists for userType 0. The replies arrive through GetRankData.
	/// </summary>
	private void FreshData()
	{
		RankSystem.Init();
		KBEMgr.Instance.reqGetRankData(0,0,0);
		KBEMgr.Instance.reqGetRankData(1,0,0);
		KBEMgr.Instance.reqGetRankData(0,1,0);
		KBEMgr.Instance.reqGetRankData(1,1,0);
		KBEMgr.Instance.reqGetRankData(0,0,1);
		KBEMgr.Instance.reqGetRankData(1,0,1);
	}
	private void SwitchPanel(int oldPanelIndex,int newPanelIndex)
	{
		if (oldPanelIndex >= 0 && oldPanelIndex < rankPanels.Length)
		{
			rankPanels[oldPanelIndex].scoll.gameObject.SetActive(false);
		}
		if (newPanelIndex >= 0 && newPanelIndex < rankPanels.Length)
		{
			rankPanels[newPanelIndex].scoll.gameObject.SetActive(true);
			myCreditText.text = RankSystem.credit[newPanelIndex % 2].ToString();
			int rank = RankSystem.rank[newPanelIndex];
			if(rank <= 0)
			{
				curRankText.text = "无";
			}
			else
			{
				curRankText.text = rank.ToString();
			}
		}
	}
	private void OpenWindowPanel(int windowPanelIndex)
	{
		if (windowPanelIndex >= 0 && windowPanelIndex < windowPanels.Length)
		{
			windowPanels[windowPanelIndex].scoll.gameObject.SetActive(true);
		}
	}
	public void CloseWindowPanel()
	{
		for (int i = 0; i < windowPanels.Length; i++) 
		{
			if(windowPanels[i].scoll.gameObject.activeSelf)
			{
				windowPanels[windowPanelIndex].scoll.gameObject.SetActive(false);
			}
		}
	}
#endregion
}
