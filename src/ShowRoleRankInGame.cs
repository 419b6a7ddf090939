/*
 * Tracks the main player's live placing among the racers. When the game fires ReadyRun, a
 * coroutine waits one frame, builds a list of role entries from CharacterMessage's characters and
 * sorts it; later sorts run only over the tail of roles that have not finished. Whenever the
 * sorted order puts the main role at a new index, mainRoleRank is updated, which pushes a
 * one-based rank into TaskShowManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowRoleRankInGame : MonoBehaviour
{
	private Transform[] roleTrans;
#region
	private MyRole myRole;
	private List<MyRole> roleList;
	private int[] InitRank;
	private int RoleCount = 4;	
	private myComparer RoleComparer;
#endregion

	/**
	 *** 显示的偏差
	*/
	public Vector3 Offset;
	/**
	 *** 判断角色是否开始排序
	*/
	public bool isShowRankText = false;

#region
	public static ShowRoleRankInGame instance;

	private int rankIndex = 0;
	private int rankCount = 0;
	//主角的标识
	private int mainRoleIndex = 0;
	//主角相对于其他四个角色的rank值
	private int _mainRoleRank = 0;
	public int mainRoleRank
	{
		get{return _mainRoleRank;}
		set{
			_mainRoleRank = value;
			// TaskShowManager's rank is one-based, so index 0 becomes rank 1.
			TaskShowManager.instance.mainRoleRank = _mainRoleRank+1;						
		}
	}
	
	void Awake ()
	{
		instance = this;
	}
	
#endregion
	
	void Start ()
	{
		GameManager.intance.ReadyRun += ReadyRun;
	}
	
	void OnDestroy(){
		GameManager.intance.ReadyRun -= ReadyRun;
	}
	
	void ReadyRun(){
		StartCoroutine(InitRole());
	}
	public int offLineRank = 20;
	/**
	 *** 角色掉线，直接设置rank为最后
	*/
	public void RoleOffLine(Transform trans)
	{
		for(int i=0;i<roleTrans.Length;i++)
		{
			if(trans == roleTrans[i])
			{
				RoleSort();			
			}
		}
	}

	IEnumerator InitRole(){
		isShowRankText = false;
		yield return 1;
		
		RoleCount = CharacterMessage.intance.character.Count; 

	/**
	 *** 初始化角色列表，以及计算出每个角色和主角得分差值
	*/
		roleList = new List<MyRole>();
		roleTrans = new Transform[RoleCount];
		InitRank = new int[RoleCount];
		// rankIndex counts finished roles; only entries from it onward are re-sorted, so finishers
		// keep their slots.
		rankCount = RoleCount - rankIndex;
		for(int i=0;i<roleTrans.Length;i++)
		{
			roleTrans[i] = CharacterMessage.intance.character[i];
		}
		for(int i =0;i<roleTrans.Length;i++)
		{
			myRole.roleTrans = roleTrans[i];
			myRole.rankNum = i;
			InitRank[i] = i;
			if(myRole.roleTrans == CharacterAttributeOfMainPlayer.instance.mainPlayer)
			{
				mainRoleIndex = i;
				mainRoleRank = i;
			}
			roleList.Add(myRole);			
		}

		RoleComparer = new myComparer();
		RoleSort();
		
		for(int i=0;i<roleList.Count;i++)
		{
			InitRank[i] = roleList[i].rankNum;
		}
	}
	
	void Update ()
	{
		if(isShowRankText)
		{
			RoleSort();
		}
	}
	/**
	 *** 角色排序
	*/
	void RoleSort()
	{
		roleList.Sort(rankIndex,rankCount,RoleComparer);
		for(int i=0;i<roleList.Count;i++)
		{
			// InitRank caches the role id at each slot, so only changed slots are inspected; for
			// example, if the main role with id 2 moves into slot 0, mainRoleRank becomes 0.
			if(InitRank[i] != roleList[i].rankNum)
			{
				InitRank[i] = roleList[i].rankNum;
				if(mainRoleIndex == InitRank[i])
				{
					mainRoleRank = i;
				}
			}
		}
	}
	/**
	 *** 角色排序刷新
	*/
	public void RoleArriveFinish()
	{
		if( GlobalData.gameModeType != GameModeType.Guide )
		{
			if(rankIndex < roleList.Count-1)
			{
				rankIndex ++;
				rankCount = roleList.Count - rankIndex;
			}
		}
	}
}
