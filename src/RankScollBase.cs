/*
 * Shows a ranking list in a scroll area while creating at most baseBarNum bar objects. SetDataBase
 * replaces the data, and FreshBar then sizes the content, destroys the old bars and spawns new
 * ones from the pooled prefab. As the user scrolls, RankBarMove shifts a bar by a whole block of
 * baseBarNum rows and reloads its entry, so a few bars cycle through the whole list. In TV mode it
 * then links the bars into the remote-control navigation table at the slot given by rankType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Values are cast to int and used as slot indices in the TV navigation table, so their order
/// matters.
/// </summary>
public enum RankType
{
	playerLadder,
	playerWeekly,
	friendLadder,
	friendWeekly,
	lastWeekPlayerLadder,
	lastWeekPlayerWeekly,
	lastWeekFriendLadder,
	lastWeekFriendWeekly,
	PlayerLadderAward,
	PlayerWeeklyAward
}

public class RankScollBase : MonoBehaviour 
{
	public RankType rankType;
	/// <summary>
	/// Layout defaults are the first bar position, the row step, the scroll length of one screen,
	/// the rows visible per screen and the bar count. WindowRankScroll overrides some of them per
	/// rankType.
	/// </summary>
	protected Vector3 initPos = Vector3.up * 1.44f;
	protected Vector3 offset = Vector3.down * 0.775F;
	protected float initScollLength = 1.01f;
	protected float singlePanelLine = 4.9f;
	protected int baseBarNum = 7;

	private List<object> dataBase;
	private List<RankBar> RankBarList = new List<RankBar>();
	
	public UIScrollableArea_zh scoll;
	public Transform barContent;
	private Vector3 tmpPos;
	public RankBar rankBarPre;
	private RankBar rankBarTmp;

	public Transform upTrigger;
	public Transform downTrigger;

	public List<RankBar> GetRankBarList()
	{
		return RankBarList;
	}
	
	public int GetDataBaseCount()
	{
		return dataBase.Count;
	}

	/// <summary>
	/// Takes a position in the bar list and scrolls to the data row that bar currently shows.
	/// </summary>
	public void moveToValue(int index)
	{
		StopCoroutine("movetovalue");
		StartCoroutine("movetovalue",RankBarList[index].posIndex);
	}

	/// <summary>
	/// Only lists of more than four entries animate. The target is index / (count - 1), e.g. row 5
	/// of 11 gives 0.5. It is reached in six frame steps, the first staying at the current value
	/// and each later one covering a fifth of the distance.
	/// </summary>
	private IEnumerator movetovalue(int index)
	{
		float cur = scoll.Value;      //当前值
		float tar = 1f;				  //目标值
		float offset = 0f;		      //偏移值
		
		if(dataBase.Count > 4)
		{
			tar = 1f/(dataBase.Count-1f) * index;
			offset = tar - cur;
			int length = 6;
			for(int i = 0; i < length;i++)
			{
				scoll.Value = cur + offset * i/(length-1);
				yield return 1;
			}
		}
	}

#region lifecycle
	private void Awake()
	{
	}
	
	/// <summary>
	/// The prefab's pool has to exist before FreshBar calls Spawn.
	/// </summary>
	private void Start ()
	{
		rankBarPre.CreatePool();
	}
	
	public void SetDataBase(List<object> data)
	{
		dataBase = data;
		FreshBar();
	}
	
	private void FreshBar()
	{
		// Up to singlePanelLine entries fit one screen, and each extra row adds one row step. For
		// example, 10 entries with the defaults give (10 - 4.9) * 0.775 + 1.01 + 0.1 ≈ 5.06.
		if(dataBase.Count <= singlePanelLine)
		{
			scoll.ContentLength = initScollLength;
		}
		else
		{
			scoll.ContentLength = (dataBase.Count - singlePanelLine) * -offset.y + initScollLength + 0.1f;
		}
		// The view resets to the top, matching the new bars placed from row 0 downward.
		scoll.Value = 0;
		if(RankBarList != null)
		{
			for(int i=0;i<RankBarList.Count;i++)
			{
				GameObject.Destroy(RankBarList[i].gameObject);
			}
			RankBarList.Clear();
		}

		// One bar per entry, at most baseBarNum of them.
		for(int i = 0; i < baseBarNum && i < dataBase.Count; i++)
		{
			rankBarTmp = rankBarPre.Spawn();
			tmpPos = initPos + offset * i;
			rankBarTmp.transform.SetParent(barContent);
			rankBarTmp.transform.localPosition = tmpPos;
			rankBarTmp.transform.localScale = Vector3.one;
			rankBarTmp.SetData(dataBase[i]);
			rankBarTmp.posIndex = i;
			rankBarTmp.name = "RankBar_" + i;
			rankBarTmp.initIndex = i;
			rankBarTmp.scroll = this;
			RankBarList.Add(rankBarTmp);
		}
		
		//当前场景是TV模式时
		if(GlobalData.isTVMode)
		{
			StartCoroutine("WaitForTV");
		}
	}
	
	/// <summary>
	/// Waits two frames so that RankManager's one-frame TV setup has allocated the navigation array
	/// before this panel writes its slot.
	/// </summary>
	private IEnumerator WaitForTV()
	{
		yield return 1;
		yield return 1;
		CreateBtnLinkForTV();
		HandleBtnLinkForTV();
	}
	
	private void CreateBtnLinkForTV()
	{
		int index = (int)rankType;
		TVCtrl_UI.instance.scenesArr[7].btnArrs[index] = new List<BtnLink>();
		for(int i = 0; i < RankBarList.Count; i++)
		{
			BtnLink linkTmp = new BtnLink();
			TVCtrl_UI.instance.scenesArr[7].btnArrs[index].Add(linkTmp);
		}
	}
	
	/// <summary>
	/// Up and down link neighbouring bars. With more data than bars the ends wrap: with seven bars,
	/// the first bar's up goes to bar 6 and the last bar's down goes to bar 0. Left links go to two
	/// side buttons chosen by rankType.
	/// </summary>
	private void HandleBtnLinkForTV()
	{
		int length = RankBarList.Count;
		int index = (int)rankType;
		for(int i = 0; i < length; i++)
		{
			TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].keyBtn = RankBarList[i].infoBtn;
		}
		
		tk2dUIItem leftBtn = null;
		tk2dUIItem rightBtn = null;
		if(rankType == RankType.playerLadder)
		{
			leftBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[1].keyBtn;
			rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[0].keyBtn;
		}
		else if(rankType == RankType.playerWeekly)
		{
			leftBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[2].keyBtn;
			rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[0].keyBtn;
		}
		else if(rankType == RankType.friendLadder)
		{
			leftBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[4].keyBtn;
			rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[3].keyBtn;
		}
		else if(rankType == RankType.friendWeekly)
		{
			leftBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[5].keyBtn;
			rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArr[3].keyBtn;
		}
		
		for(int i = 0; i < length; i++)
		{
			if(Util_zh.CheckValue(i-1,0,length))
			{
				TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].upBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i-1].keyBtn;
			}
			else if(dataBase.Count > baseBarNum)
			{
				TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].upBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i+baseBarNum-1].keyBtn;
			}
			if(Util_zh.CheckValue(i+1,0,length))
			{
				TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].downBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i+1].keyBtn;
			}
			else if(dataBase.Count > baseBarNum)
			{
				TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].downBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i-baseBarNum+1].keyBtn;
			}
			TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].leftBtn = leftBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArrs[index][i].leftBtn2 = rightBtn;
		}
		// The side buttons' right link goes to this panel's first bar. Ladder panels write
		// rightBtn and weekly panels rightBtn2; player panels use buttons 0-2 and friend panels
		// buttons 3-5.
		if(rankType == RankType.playerLadder)
		{
			TVCtrl_UI.instance.scenesArr[7].btnArr[0].rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[1].rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[2].rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
		}
		else if(rankType == RankType.playerWeekly)
		{
			TVCtrl_UI.instance.scenesArr[7].btnArr[0].rightBtn2 = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[1].rightBtn2 = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[2].rightBtn2 = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
		}
		else if(rankType == RankType.friendLadder)
		{
			TVCtrl_UI.instance.scenesArr[7].btnArr[3].rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[4].rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[5].rightBtn = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
		}
		else if(rankType == RankType.friendWeekly)
		{
			TVCtrl_UI.instance.scenesArr[7].btnArr[3].rightBtn2 = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[4].rightBtn2 = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
			TVCtrl_UI.instance.scenesArr[7].btnArr[5].rightBtn2 = TVCtrl_UI.instance.scenesArr[7].btnArrs[index][0].keyBtn;
		}
	}
	
	/// <summary>
	/// Up moves a bar forward by baseBarNum rows and down moves it back by the same amount. A move
	/// that would leave the data is ignored. For example, with seven bars and at least ten entries,
	/// a bar at row 2 moved up shows row 9 at y 1.44 - 9 * 0.775 = -5.535.
	/// </summary>
	public void RankBarMove(bool isTouchUp,int index)
	{
		if(isTouchUp)
		{
			if(RankBarList[index].posIndex + baseBarNum >= dataBase.Count)
			{
				return;
			}
			else
			{
				RankBarList[index].posIndex += baseBarNum;
			}
		}
		else
		{
			if(RankBarList[index].posIndex - baseBarNum < 0)
			{
				return;
			}
			else
			{
				RankBarList[index].posIndex -= baseBarNum;
			}
		}
		
		RankBarList[index].SetData(dataBase[RankBarList[index].posIndex]);
		tmpPos = initPos + offset * RankBarList[index].posIndex;
		RankBarList[index].transform.localPosition = tmpPos;
	}
#endregion
}
