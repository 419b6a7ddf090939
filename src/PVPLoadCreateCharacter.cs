/*
 * Builds the PVP loading screen by moving pooled player objects from a storage transform onto up
 * to four room slots, one per listed player, each filled with that player's character data.
 * Progress messages from the PVPLoading event update the slot matching their DBID. A five-second
 * idle timer, reset by each message, raises the load-finished event once unless a progress of 100
 * arrives first. A player leaving sends that slot's object back to storage, and the local player
 * leaving empties every slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PVPLoadCreateCharacter : MonoBehaviour {

	public PVPLoadPlayerObj roomPlayerPrefab;

	/// <summary>
	/// Four objects created once in Awake; slot i always borrows tempStorages[i].
	/// </summary>
	private PVPLoadPlayerObj[] tempStorages = new PVPLoadPlayerObj[4];
	public Transform tempStoragePos;

	/// <summary>
	/// An entry is null while its slot is empty.
	/// </summary>
	private PVPLoadPlayerObj[] roomPlayerObjs = new PVPLoadPlayerObj[4];
	public Transform[] roomPlayerPos = new Transform[4];

	private int IndexOfme;
	private long dbidOfme;

	private bool isRoomOwner = false;

	//机器人的dbid列表，房主用于Create房间
	private List<long> robotDbid = new List<long>();

	//玩家的DBID列表，为了方便查找修改玩家的进度
	private List<long> playersDbid = new List<long>();

	public static PVPLoadCreateCharacter instance;

	private float countTick = 0;
	private float countTime = 5;
	/// <summary>
	/// Set once a progress of 100 arrives or the timeout fires; while set, Update raises nothing.
	/// </summary>
	private bool overTimeFlag = false;
    void Awake () { 
	    // Whichever instance wakes last is the one reachable through this field.
	    instance = this;
        ScreenAdaptation();
		//默认Spawn4个PVPLoadPlayerObj放到临时仓库里
		roomPlayerPrefab.CreatePool();

		dbidOfme = KBEMgr.Instance.GetDBID();
		

		if(KBEMgr.Instance.PVPSystem.MasterDBID == dbidOfme)
		{
			isRoomOwner = true;
		}

		// Storage objects must exist before LoadPlayer moves them into slots.
		CreatePlayerObjs ();

		LoadPlayer (KBEMgr.Instance.PVPSystem.GetPlayerInfoList());

		countTick = 0;
		overTimeFlag = false;
	}

    /// <summary>
    /// 屏幕适配
    /// </summary>
    private void ScreenAdaptation()
    {
        float screenOffsetScale = UISceneManager.screenOffsetScale;
    
        // The slot parent's scale changes by 0.1 per unit of offset and the grandparent rises:
        // with 0.5, scale gains 0.05 and it rises 0.1; with -0.5, scale loses 0.05 and it rises
        // 0.125.
        if (screenOffsetScale > 0f)
    {
        roomPlayerPos[0].parent.localScale = roomPlayerPos[0].parent.localScale + new Vector3(0.1f, 0.1f, 0) * screenOffsetScale;
        roomPlayerPos[0].parent.parent.localPosition += Vector3.up * 0.2f * screenOffsetScale;
    }
        else if (screenOffsetScale < 0f)
        {
            screenOffsetScale = -screenOffsetScale;
            roomPlayerPos[0].parent.localScale = roomPlayerPos[0].parent.localScale - new Vector3(0.1f, 0.1f, 0) * screenOffsetScale;
            roomPlayerPos[0].parent.parent.localPosition += Vector3.up * 0.25f * screenOffsetScale;
        }
    }
	//订阅完成房间加载事件
	void OnEnable()
	{
		PVPSystem.PVPLoading += GetPlayerProgress;
	}

	//取消订阅
	void OnDisable()
	{
		PVPSystem.PVPLoading -= GetPlayerProgress;
	}

	public bool GetRoomOwner()
	{
		return isRoomOwner;
	}

	public List<long> GetRobotDBID()
	{
		return robotDbid;
	}

	//new 四个OBJ放到临时仓库tempStorages里面
	void CreatePlayerObjs () {
		for (int i = 0; i < 4; i ++) {
			
			tempStorages[i] = roomPlayerPrefab.Spawn();
			tempStorages[i].name = "Player_"+i.ToString();
			tempStorages[i].transform.parent = tempStoragePos;
			tempStorages[i].transform.localPosition = Vector3.zero;
			tempStorages[i].transform.localEulerAngles = Vector3.zero;
			tempStorages[i].transform.localScale = Vector3.one;
		}
	}

	//将房间位置上的OBJ放回临时仓库
	void RecoveryPlayerObj (int index) {

		// A null entry makes onLeaveRoom skip this slot later; the object stays alive in storage.
		roomPlayerObjs[index] = null;
		tempStorages[index].transform.parent = tempStoragePos;
		tempStorages[index].transform.localPosition = Vector3.zero;
		tempStorages[index].transform.localEulerAngles = Vector3.zero;
		tempStorages[index].transform.localScale = Vector3.one;
	}

	void LoadPlayer (List<KBEPVPPlayerInfo> playersList) {

		int index = 0;


		for(int i = 0;i<playersList.Count;i++)
		{
			KBEPVPPlayerInfo dict = playersList[i];

			index = i;

			// Players beyond the fourth are skipped, since only four slots exist.
			if(index<4)
			{
				roomPlayerObjs[index] = tempStorages[index];
				roomPlayerObjs[index].transform.parent = roomPlayerPos[index];
				roomPlayerObjs[index].transform.localPosition = Vector3.zero;
				roomPlayerObjs[index].transform.localEulerAngles = Vector3.zero;
				roomPlayerObjs[index].transform.localScale = Vector3.one;
				roomPlayerObjs[index].roleID = (int)dict.mCharacter.baseCharacterID;
				roomPlayerObjs[index].clothID = (int)dict.mCharacter.currentCloth;
				roomPlayerObjs[index].faceAccessoryID = (int)dict.mCharacter.currentFace;
				roomPlayerObjs[index].headAccessoryID = (int)dict.mCharacter.currentHead;
				roomPlayerObjs[index].mountID = (int)dict.mMount.mountId;
				roomPlayerObjs[index].playerLevel = dict.mCharacter.level;
				roomPlayerObjs[index].playerName = dict.mName;
				roomPlayerObjs[index].DBID = dict.mDbid;
				roomPlayerObjs[index].pvpCredit = dict.mPoint;
                roomPlayerObjs[index].roomPlot = i;
                roomPlayerObjs[index].winCount = dict.gameLastWinCount;
				// DBIDs are added in slot order, so a DBID's position here equals its slot index,
				// which GetPlayerProgress relies on.
				playersDbid.Add(roomPlayerObjs[index].DBID);
			
				if(isRoomOwner)
				{
					// Only the room owner collects robots: negative DBIDs and DBIDs 1, 2 and 3.
					if(roomPlayerObjs[index].DBID<0 || roomPlayerObjs[index].DBID == 1 || roomPlayerObjs[index].DBID == 2 || roomPlayerObjs[index].DBID == 3)
					{
						robotDbid.Add(roomPlayerObjs[index].DBID);
					}
				}

				if(dbidOfme == roomPlayerObjs[index].DBID)
				{
					roomPlayerObjs[index].isPlayer = true;
					IndexOfme = index;
				}else{
					roomPlayerObjs[index].isPlayer = false;
				}
				roomPlayerObjs[index].InitPlayerInfo();
				roomPlayerPos [index].FindChild("BG").GetComponent<tk2dSprite>().SetSprite("CharacterBG_1");
			}
		}
	}

	public void onLeaveRoom(uint plot){
		// When the local player leaves, every occupied slot is emptied; otherwise only the named
		// slot.
		if(plot == IndexOfme)
		{
			for(int i = 0;i<roomPlayerObjs.Length;i++)
			{
				if(roomPlayerObjs[i] != null)
				{
					RecoveryPlayerObj(i);
					roomPlayerPos[i].FindChild("BG").GetComponent<tk2dSprite>().SetSprite("CharacterBG_0");
				}
			}

		}else{
			if(roomPlayerObjs[plot] != null)
			{
				RecoveryPlayerObj((int)plot);
				roomPlayerPos[plot].FindChild("BG").GetComponent<tk2dSprite>().SetSprite("CharacterBG_0");
			}
		}
			
	}

	//接收玩家的进度
	public void GetPlayerProgress (string progressStr) {
		countTick = 0;
		// Expects "dbid,progress", e.g. "1001,45" sets that player's slot progress to 45; unknown
		// DBIDs only reset the timer.
		string[] strs = progressStr.Split(',');

		long dbid = Int64.Parse(strs[0]);
		int progress = Int32.Parse(strs[1]);

		if(progress>=100)
		{
			overTimeFlag = true;
		}

		if(playersDbid.Contains(dbid))
		{
			roomPlayerObjs[playersDbid.IndexOf(dbid)].Progress = progress;
		}

	}

	void Update () {


		countTick += Time.deltaTime;
		// Fires at most once, and never if a progress of 100 arrived within five seconds of the
		// last message.
		if(countTick>=countTime && !overTimeFlag)
		{
            overTimeFlag = true;
            GlobalData.BackUI = true;
			PVPSystem.TriggerOnPVPLoadFinish();
		}
	}
	
}
