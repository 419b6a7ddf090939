/*
 * Builds the race lineup when the scene loads. Awake clones four racers 20 units left of the
 * origin and, depending on the game mode, turns one into the locally controlled player and others
 * into computer or networked racers, each on a start slot. Practice and guide modes are set up
 * locally. In the two PVP modes the local player takes its server plot, the room master also
 * builds the robots, and remote players arrive one at a time through OnJoinGame. Each PVP racer
 * adds its plot to current_polt, and CheckAllReady sends PlayerReady events once that list matches
 * the room's player count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using KBEngine;

public class GameEnterInitialize : MonoBehaviour
{
	// define variable positionInitial
	public Vector3[] positionInitial;

	/// <summary>
	/// Prefab cloned four times in Awake; every racer in the scene is one of those clones.
	/// </summary>
	public CharacterAttribute gamePlayer;
	/// <summary>
	/// Marker object that MainPlayerInitial reparents above the local player's 'People' child.
	/// </summary>
	public GameObject jiantou;
	public GameObject NewPlayer;
	// define list baseCharacterID
	private List<BaseCharacterID> baseCharacterID = new List<BaseCharacterID>();
	// define list current_polt
	private List<int> current_polt = new List<int>();
	// define number number/computer/gamers
	private int numberComputerGamers;
	// define list character
	private List<CharacterAttribute> character = new List<CharacterAttribute>();
	// define list gamer/position
	private List<Vector3> gamerPosition;
	// define variable tomato/tools
	private TomatoTools tomatoTools;
	// define list check/point/data
	private List<CheckPointData> checkPointData;

	/// <summary>
	/// Set in Awake to the most recently created instance.
	/// </summary>
	public static GameEnterInitialize instance;
	public int ServerPlayerNum;
	// define variable guide/npc/i/ds
	private BaseCharacterID[] guideNpcIDs = {BaseCharacterID.Ninja,BaseCharacterID.Dust,BaseCharacterID.Chip};
	// define variable guide/npc/cloth/i/ds
	private ClothID[] guideNpcClothIDs = {ClothID.NinjaBase,ClothID.DustBase,ClothID.ChipBase};
	/// <summary>
	/// Display names for the guide NPCs. ComputerPlayerInitial reads this array, guideNpcIDs and
	/// guideNpcClothIDs at the same index id - 1, so the three arrays must keep the same length and
	/// order.
	/// </summary>
	private string[] guideNpcNames = {"眉清目秀的你", "冠军选手", "火力全开"};

	void Awake ()
	{
		instance = this;
		// The flag is cleared before CameraMove_zh.Instance.Quit runs, so a later load of this
		// scene only repeats the call if the flag is set again.
		if (GlobalData.BackUI)
		{
			GlobalData.BackUI = false;
			CameraMove_zh.Instance.Quit();
		}
		//add init tomato/tools
		tomatoTools = new TomatoTools();

		//add init gamer position
		gamerPosition = new List<Vector3>();

		//add init check point data
		checkPointData = LoadingResources.Instance.checkPoint[GlobalData.levelDifficulty];

		//arrange computer number
		switch (GlobalData.gameModeType)
		{
			case GameModeType.Practice:
				// Practice counts the level's computers plus one for the local player. For
				// example, computerNumbers 2 gives 3 racers: the local player and two NPCs.
				numberComputerGamers = checkPointData[GlobalData.levelIndex].computerNumbers + 1;
				break;
			case GameModeType.PVPNormal:
				// PVP uses the room player count held by TmpServerPlayersManager.
				numberComputerGamers = TmpServerPlayersManager.RoomPlayerNum;
				break;
			case GameModeType.PVPLadder:
				//天梯模式的比赛个数暂时和普通的是一致的
				numberComputerGamers = TmpServerPlayersManager.RoomPlayerNum;
				break;
			case GameModeType.Guide:
				// Guide mode always races four: the local player and the three guide NPCs.
				numberComputerGamers = 4;
				break;
		}

		// Fills the role pool with consecutive enum values starting at 1, one per racer; for
		// example, 3 racers give values 1, 2 and 3. MainPlayerInitial and ComputerPlayerInitial
		// remove roles from this pool so computers take roles that are not yet used.
		for (int i = 0; i < numberComputerGamers; i++)
		{
			this.baseCharacterID.Add((BaseCharacterID)(i+1));
		}
		// Always clones four racers and copies four start slots, whatever the racer count.
		// positionInitial therefore needs at least four entries, and character[i] pairs with slot
		// i. Clones that are not placed stay where they were spawned.
		for(int i = 0; i < 4; ++i)
		{
			//define variable game/player/character
			this.gamerPosition.Add(this.positionInitial[i]);
			CharacterAttribute _gamePlayer = Instantiate(this.gamePlayer, Vector3.left * 20, Quaternion.identity) as CharacterAttribute;
			character.Add(_gamePlayer);
		}
		if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
		{
			// The local account's record gives its plot, which selects both its character instance
			// and its start slot.
			KBEPVPPlayerInfo player = KBEMgr.Instance.PVPSystem.GetPlayerInfoByDbid(KBEMgr.Instance.GetDBID());
			int plotID = player.mPlotID;
			Debuger.Log("plotID:" + plotID);
			CharacterAttribute mainPlayer = character[plotID];
			mainPlayer.meplot = plotID;
			mainPlayer.dbid = player.mDbid;
			// Each racer is nudged 0.03 units forward per plot number, so plot 2 sits 0.06 units
			// ahead of its slot. Robots and joining players get the same offset.
			mainPlayer.transform.position = this.gamerPosition[plotID] + Vector3.forward * 0.03f * (float)plotID;
			// Links the local KBEngine player entity to this character's GameObject, then stores
			// the entity on the PVP record for the same DBID.
			KBEMgr.Instance.Player.renderObj = mainPlayer.gameObject;
			KBEMgr.Instance.PVPSystem.GetPlayerInfoByDbid(KBEMgr.Instance.GetDBID()).mAccount = KBEMgr.Instance.Player;
			//set the master plot
			KBEMgr.Instance.PVPSystem.MasterPlot = plotID;
			//set MainPlayer
			MainPlayerInitial(mainPlayer);
			//add plotID to list
			this.current_polt.Add(plotID);
			// Robots are placed by a coroutine that spaces them 0.1 seconds apart; remote humans
			// are placed later by OnJoinGame.
			StartCoroutine("AddRobot");
		}
		else
		{
			// player/set/position
			for (int i = 0; i < numberComputerGamers; i++)
			{
				// Outside the guide, a slot index is drawn from the remaining slots and RemoveAt
				// takes that slot out, so no two racers share one. The bound shrinks by one per
				// iteration, in step with the list.
				int gamerNumber = tomatoTools.GetIntRandom(0, numberComputerGamers - i);
				CharacterAttribute computerPlayer = character[i];
				//guide mode uses fixed positions
				if (GlobalData.gameModeType == GameModeType.Guide)
				{
					// Guide racers get a fixed layout: the local player (i = 0) takes slot 3, then
					// the guide NPCs take slots 1, 0 and 2.
					if (i == 0)
						computerPlayer.transform.position = this.gamerPosition[3];
					else if (i == 1)
						computerPlayer.transform.position = this.gamerPosition[1];
					else if (i == 2)
						computerPlayer.transform.position = this.gamerPosition[0];
					else if (i == 3)
						computerPlayer.transform.position = this.gamerPosition[2];
				}
				//other modes take a random free position
				else
				{
					computerPlayer.transform.position = this.gamerPosition[gamerNumber];
					this.gamerPosition.RemoveAt(gamerNumber);
				}

				// arrange the main player
				if (i == 0)
				{
					// The first racer placed is always the local player. The rest become computers
					// whose id is their loop index, which ComputerPlayerInitial turns into id - 1
					// lookups.
					MainPlayerInitial(computerPlayer);
				}
				else
				{
					ComputerPlayerInitial(computerPlayer, i);
				}
			}
		}
	}

	/// <summary>
	/// Only the room master places robots. Each robot's record supplies its plot, and the robot is
	/// positioned, added to current_polt and initialised like a remote player, 0.1 seconds apart.
	/// Every client then waits one frame and calls CheckAllReady; the local plot is already in
	/// current_polt from Awake.
	/// </summary>
	IEnumerator AddRobot()
	{
		if (KBEMgr.Instance.PVPSystem.IsMaster())
		{
			List<KBEPVPPlayerInfo> mRobots = KBEMgr.Instance.PVPSystem.GetRobotInfo();
			for (int i = 0; i < mRobots.Count; i++)
			{
				KBEPVPPlayerInfo info = mRobots[i];
				int plot = info.mPlotID;
				Debuger.Log("AddRobot plot : " + plot);
				CharacterAttribute gamerPlayer = character[plot];
				gamerPlayer.transform.position = this.gamerPosition[plot] + Vector3.forward * 0.03f * (float)plot;
				gamerPlayer.dbid = info.mDbid;
				Debug.Log("AddRobot dbid : " + info.mDbid);
				gamerPlayer.meplot = plot;
				current_polt.Add(plot);
				ServerPlayerInitial(gamerPlayer, plot, info);
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield return null;
		CheckAllReady();
	}

	void CheckAllReady()
	{
		// Ready is reported only when the number of plots placed equals the server's player count.
		// For example, with four members and three placed nothing is sent, and the next OnJoinGame
		// call checks again. The master also sends PlayerReady on behalf of every robot, passing
		// each robot's DBID as the string argument.
		if (current_polt.Count == KBEMgr.Instance.PVPSystem.mPlayers.Count)
		{
			KBEMgr.Instance.reqTriggerRoomEvent((int)Global_KBEngine.UserDefinedEventType.PlayerReady, -1, 0, "" + KBEMgr.Instance.GetDBID(), -1);
			if (KBEMgr.Instance.PVPSystem.IsMaster())
			{
				List<KBEPVPPlayerInfo> robotInfo = KBEMgr.Instance.PVPSystem.GetRobotInfo();
				for (int i = 0; i < robotInfo.Count; i++)
				{
					KBEMgr.Instance.reqTriggerRoomEvent((int)Global_KBEngine.UserDefinedEventType.PlayerReady, -1, 0, "" + robotInfo[i].mDbid, -1);
				}
			}
		}
	}

	/// <summary>
	/// Runs after Awake, so all racers exist before skills and prefabs load and before the StartRun
	/// handler is attached.
	/// </summary>
	void Start ()
	{
		//load skills
		PrefabNeeds.LoadingSkill();

		//loading prefabs
		LoadingPrefabs();

		//subscript the event
		GameManager.intance.StartRun += StartRun;

		if (GlobalData.isAutoTest)
		{
			AutoCtrl.Instance.SetScene(2);
		}
		if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
		{
			StartCoroutine("NotifyNetReady");
		}
	}

	IEnumerator NotifyNetReady()
	{
		// Yielding a plain value waits one frame. The local player then sends NetReady with the
		// text 'plot,dbid'; for example, plot 2 gives a string starting with '2,'. The master
		// repeats this for each robot 0.1 seconds apart, passing 0 instead of -1 as the second
		// argument.
		yield return 1;
		KBEPVPPlayerInfo info = KBEMgr.Instance.PVPSystem.GetPlayerInfoByDbid(KBEMgr.Instance.GetDBID());
		int plotID = info.mPlotID;
		KBEMgr.Instance.reqTriggerRoomEvent((int)Global_KBEngine.UserDefinedEventType.NetReady, -1, 0, plotID + "," + info.mDbid, -1);
		if (KBEMgr.Instance.PVPSystem.IsMaster())
		{
			//robot send net ready message
			List<KBEPVPPlayerInfo> mRobots = KBEMgr.Instance.PVPSystem.GetRobotInfo();
			for (int i = 0; i < mRobots.Count; i++)
			{
				KBEPVPPlayerInfo rinfo = mRobots[i];
				int plot = rinfo.mPlotID;
				KBEMgr.Instance.reqTriggerRoomEvent((int)Global_KBEngine.UserDefinedEventType.NetReady, 0, 0, plot + "," + rinfo.mDbid, -1);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	void StartRun()
	{
		// Runs once when the race starts: it removes this object's KBEngine out-event
		// registrations and unsubscribes itself from StartRun.
		KBEngine.Event.deregisterOut(this);
		GameManager.intance.StartRun -= StartRun;
	}

	public void onLeaveRoom(uint plot)
	{
	}

	public void OnJoinGame(Account account, int id)
	{
		// id is a plot number. It selects the server record, the character instance and the start
		// slot for a remote racer.
		Debuger.Log("OnJoinGame : id " + id);
		KBEPVPPlayerInfo player_other = KBEMgr.Instance.PVPSystem.GetPlayerInfoByPlot(id);
		CharacterAttribute otherPlayer = character[id];
		otherPlayer.transform.position = this.gamerPosition[id] + Vector3.forward * 0.03f * (float)id;
		// Only records with a positive DBID other than 1, 2 and 3 receive the account's render
		// object. ServerPlayerInitial treats a negative DBID, or 1 to 3, as a robot.
		if (player_other.mDbid > 0 && player_other.mDbid != 1 && player_other.mDbid !=2 && player_other.mDbid !=3)
		{
			account.renderObj = otherPlayer.gameObject;
		}
		otherPlayer.dbid = player_other.mDbid;
		otherPlayer.meplot = player_other.mPlotID;
		if (id != player_other.mPlotID)
		{
			// A mismatch is only logged; setup continues and uses the record's plot as the
			// character id.
			Debuger.LogError("id is not equal plotID");
		}
		//count code use time
		Util_zh.CodeCountTimeStart();
		ServerPlayerInitial(otherPlayer, player_other.mPlotID, player_other);
		Util_zh.CodeCountTimeEnd();
		//add this plot to list
		this.current_polt.Add(id);
		CheckAllReady();
	}

	// define function main/player/initial
	private void MainPlayerInitial(CharacterAttribute mainPlayer)
	{
		// set parent main/player/transform for jiantou
		this.GetComponent<CharacterAttributeOfMainPlayer>().mainPlayer = mainPlayer.transform;
		// Shared setup for the local racer in every mode. It links the racer to this object's
		// main-player, camera and character-message components, adds the local control component,
		// then fills in the racer's profile.
		this.jiantou.transform.parent = mainPlayer.transform.FindChild("People");
		this.jiantou.transform.localPosition = new Vector3(0.1f, 5, 0);
		this.jiantou.transform.localScale = Vector3.one;
		Camera.main.GetComponent<CameraMove_zh>().SetCharacter(mainPlayer.transform);
		this.gameObject.GetComponent<CharacterMessage>().character.Add(mainPlayer.transform);
		mainPlayer.gameObject.AddComponent<CharacterControlOfMianPlayer>();
		// Outside the guide, the profile comes from the saved selection. DressIDArr holds cloth at
		// 0, head at 1, face at 2 and exhaust at 3. The chosen role is removed from the pool so
		// computers pick other roles.
		if (GlobalData.gameModeType != GameModeType.Guide) {
			mainPlayer.characterID = 1;
			mainPlayer.roleID = (BaseCharacterID)GlobalData.RoleTypeNum;
			this.baseCharacterID.Remove(mainPlayer.roleID);
			mainPlayer.clothID = (ClothID)GlobalData.DressIDArr [0];
			mainPlayer.faceAccessoryID = (FaceAccessoryID)GlobalData.DressIDArr [2];
			mainPlayer.headAccessoryID = (HeadAccessoryID)GlobalData.DressIDArr [1];
			mainPlayer.exhaustAccessoryID = (ExhaustAccessoryID)GlobalData.DressIDArr [3];
			mainPlayer.playerLevel = AccountInformation.Instance.Level;
			mainPlayer.playerName = AccountInformation.Instance.playerName;
			mainPlayer.roleLevel = GlobalData.RoleLevel;
			mainPlayer.mountID = (MOUNTID)GlobalData.PetType;
			// Mount levels are read from save data only when a mount is equipped; with
			// MOUNTID.None they keep their current values.
			if (mainPlayer.mountID != MOUNTID.None) {
				mainPlayer.mountLevel = LoadingSaveData.GetInstance().mountData [GlobalData.PetNum].level;
				mainPlayer.mountSkillLevel = LoadingSaveData.GetInstance().mountData [GlobalData.PetNum].skillLevel;
			}
			// Skill and attribute bonuses come from TemporaryData's plus table, one entry per
			// bonus type.
			mainPlayer.attackSkill = TemporaryData.GetInstance().plus[AttributeBounsType.ATSCBouns];
			mainPlayer.accerateSkill = TemporaryData.GetInstance().plus[AttributeBounsType.ASCBouns];
			mainPlayer.decelerateSkill = TemporaryData.GetInstance().plus[AttributeBounsType.DSCBouns];
			mainPlayer.dlbouns = TemporaryData.GetInstance().plus[AttributeBounsType.DLBouns];
			mainPlayer.rtbouns = TemporaryData.GetInstance().plus[AttributeBounsType.RTBouns];
			mainPlayer.ptbouns = TemporaryData.GetInstance().plus[AttributeBounsType.PTBouns];
			mainPlayer.skillLevels = LoadingSaveData.GetInstance().roleDynamicData[mainPlayer.roleID].level_skill;
		
			// Hides the local player's own name label.
			mainPlayer.transform.FindChild("People").FindChild("DisplayName").gameObject.SetActive(false);
			if (GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
			{
				mainPlayer.gameObject.GetComponent<Character>().isPlayer = true;
				// In PVP, characterID becomes the plot, overriding the 1 set above. This matches
				// the ids ServerPlayerInitial gives remote racers.
				mainPlayer.characterID = mainPlayer.meplot;
				mainPlayer.Init();
			}
			else
			{
				mainPlayer.Init();
				// Practice mode parents a Player-type guide trigger to the racer after Init.
				GameObject guideCharacter = Instantiate(Resources.Load("Guide/GuideInGameTrigger")) as GameObject;
				GuideInGameTrigger t = guideCharacter.GetComponent<GuideInGameTrigger>();
				t.type = GuideInGameTrigger.GuideCharacterType.Player;
				t.transform.parent = mainPlayer.transform;
			}
			if (GlobalData.isAutoTest || GlobalData.isAITest)
			{
				// In test runs, AI drives the local racer at level 4.
				mainPlayer.gameObject.AddComponent<AIInteractiveType>().AILevel = 4;
			}
		}
		else
		{
			mainPlayer.characterID = 1;
			// The guide always uses the Dust role with base cloth, no accessories and level 1
			// stats, and it removes Dust from the role pool.
			mainPlayer.roleID = BaseCharacterID.Dust;
			this.baseCharacterID.Remove(mainPlayer.roleID);
			mainPlayer.clothID = ClothID.DustBase;
			mainPlayer.faceAccessoryID = FaceAccessoryID.none;
			mainPlayer.headAccessoryID = HeadAccessoryID.none;
			mainPlayer.exhaustAccessoryID = ExhaustAccessoryID.None;
			//引导现在只用小黄
			mainPlayer.mountID = MOUNTID.Car;
			mainPlayer.playerLevel = 1;
			mainPlayer.playerName = AccountInformation.Instance.playerName;
			mainPlayer.roleLevel = 1;
			mainPlayer.mountLevel = 1;
			mainPlayer.skillLevels = LoadingSaveData.GetInstance().roleDynamicData[mainPlayer.roleID].level_skill;
			mainPlayer.Init();

			GameObject guideMainPlayer = Instantiate(Resources.Load("Guide/GuideInGameTrigger")) as GameObject;
			GuideInGameTrigger gm = guideMainPlayer.GetComponent<GuideInGameTrigger>();
			gm.type = GuideInGameTrigger.GuideCharacterType.Player;
			gm.transform.parent = mainPlayer.transform;
		}
		// Renames the GameObject to the display name in both branches.
		mainPlayer.gameObject.name = mainPlayer.playerName;
	}

	private void ServerPlayerInitial(CharacterAttribute serverPlayer, int id, KBEPVPPlayerInfo data)
	{
		// Builds a networked racer from its server record; id is the plot and becomes characterID.
		this.gameObject.GetComponent<CharacterMessage>().character.Add(serverPlayer.transform);
		serverPlayer.roleID = data.mCharacter.baseCharacterID;
		serverPlayer.clothID = data.mCharacter.currentCloth;
		serverPlayer.faceAccessoryID = data.mCharacter.currentFace;
		serverPlayer.headAccessoryID = data.mCharacter.currentHead;
		serverPlayer.exhaustAccessoryID = data.mCharacter.currentExhaust;
		serverPlayer.mountID = data.mMount.mountId;
		
		// Role level is capped per role at 30 + 10 × (roleID − 1). For example, roleID 2 gives a
		// cap of 40, so a server level of 45 becomes 40 while 35 stays 35.
		serverPlayer.roleLevel = Mathf.Min(data.mCharacter.level, 30 + 10 * ((int)serverPlayer.roleID - 1));
		serverPlayer.mountLevel = data.mMount.level;
		// The server's mount skill level is stored one lower here.
		serverPlayer.mountSkillLevel = data.mMount.skillLevel - 1;
		serverPlayer.playerName = data.mName;
		serverPlayer.characterID = id;
		serverPlayer.skillLevels = data.mCharacter.level_skill;
		serverPlayer.Init();
		
		// A negative DBID, or 1, 2 or 3, marks a robot. Robots are inserted into the robot list at
		// the index PVPSystem gives for that DBID, and List.Insert requires that index to be no
		// greater than the list's current count. Only the master runs robot AI, at the
		// server-assigned level. Other clients, and every human racer, get the server-player
		// control component.
		if (data.mDbid < 0 || data.mDbid == 1 || data.mDbid == 2 || data.mDbid == 3 )
		{
			CharacterMessage.intance.robot.Insert(KBEMgr.Instance.PVPSystem.GetRobotIndex(data.mDbid), serverPlayer.transform);
			if (KBEMgr.Instance.PVPSystem.IsMaster())
			{
				serverPlayer.gameObject.AddComponent<AIInteractiveType>().AILevel = (int)data.mAILevel;
			}
			else
			{
				serverPlayer.gameObject.AddComponent<CharacterControlOfServerPlayer>();
			}
		}
		else
		{
			serverPlayer.gameObject.AddComponent<CharacterControlOfServerPlayer>();
		}
	}

	// define function computer/player/initial
	private void ComputerPlayerInitial(CharacterAttribute ComputerPlayer, int id)
	{
		// Sets up a locally driven opponent. id runs from 1 to the racer count minus one, and
		// characterID becomes id + 1 in both branches.
		this.gameObject.GetComponent<CharacterMessage>().character.Add(ComputerPlayer.transform);
		if (GlobalData.gameModeType == GameModeType.Guide)
		{
			// Guide opponents use guide AI registered with GuideInGameCtrl and a trigger whose
			// type is the id cast to the trigger enum. Their role, name and cloth come from index
			// id - 1 of the guide arrays, so id 1 gives Ninja.
			GuideAIControl g = ComputerPlayer.gameObject.AddComponent<GuideAIControl>();
			GuideInGameCtrl.Instance.AddAI(g);

			GameObject guideComputerPlayer = Instantiate(Resources.Load("Guide/GuideInGameTrigger")) as GameObject;
			GuideInGameTrigger guide = guideComputerPlayer.GetComponent<GuideInGameTrigger>();
			guide.type = (GuideInGameTrigger.GuideCharacterType)id;
			guide.transform.parent = ComputerPlayer.transform;
			ComputerPlayer.roleID = this.guideNpcIDs [id - 1];
			ComputerPlayer.playerName = this.guideNpcNames [id - 1];
			ComputerPlayer.clothID = this.guideNpcClothIDs [id - 1];
			// Removes one role from the pool so it shrinks in step, even though the role used here
			// comes from guideNpcIDs.
			this.baseCharacterID.RemoveAt(0);
			ComputerPlayer.faceAccessoryID = FaceAccessoryID.none;
			ComputerPlayer.headAccessoryID = HeadAccessoryID.none;
			ComputerPlayer.exhaustAccessoryID = ExhaustAccessoryID.None;
			ComputerPlayer.roleLevel = 1;
			ComputerPlayer.mountID = MOUNTID.Dragon;
			ComputerPlayer.mountLevel = 20;
			ComputerPlayer.mountSkillLevel = 1;
			ComputerPlayer.characterID = id + 1;
		} else {
			//arrange computer location
			if (GlobalData.gameModeType == GameModeType.Practice) {
				NPCControl nc = ComputerPlayer.gameObject.AddComponent<NPCControl> ();
				// Practice opponents copy the level's levelComputers entry at id - 1, so that
				// array needs at least computerNumbers entries. Only npc is set here, not roleID.
				ComputerPlayer.npc = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].npc;
				ComputerPlayer.clothID = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].clothID;
				ComputerPlayer.faceAccessoryID = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].faceAccessoryID;
				ComputerPlayer.headAccessoryID = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].headAccessoryID;
				ComputerPlayer.exhaustAccessoryID = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].exhaustAccessoryID;
				ComputerPlayer.mountID = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].mountID;					
				ComputerPlayer.roleLevel = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].roleLevel;
				ComputerPlayer.playerName = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].roleName;
				ComputerPlayer.mountLevel = this.checkPointData [GlobalData.levelIndex].levelComputers [id - 1].mountLevel;
				ComputerPlayer.mountSkillLevel = 10;
			} else {
				// In the remaining modes the opponent takes the first unused role. Random.Range
				// with integer bounds excludes the upper bound, so cosmetic ids fall in 1 to 9 and
				// JumpLevel in 3 to 9.
				AIDifficultType characterConTrolOfAI = ComputerPlayer.gameObject.AddComponent<AIDifficultType> ();
				characterConTrolOfAI.AISkillLevel = 10;
				characterConTrolOfAI.JumpLevel = Random.Range (3, 10);
				ComputerPlayer.roleID = this.baseCharacterID [0];
				this.baseCharacterID.RemoveAt(0);
				ComputerPlayer.clothID = (ClothID)Random.Range(1, 10);
				ComputerPlayer.faceAccessoryID = (FaceAccessoryID)Random.Range(1, 10);
				ComputerPlayer.headAccessoryID = (HeadAccessoryID)Random.Range(1, 10);
				ComputerPlayer.exhaustAccessoryID = (ExhaustAccessoryID)Random.Range(1, 10);
				ComputerPlayer.mountID = MOUNTID.Bear;
				ComputerPlayer.roleLevel = GlobalData.RoleLevel;
				// Dust and Ninja opponents are held to role level 30 even when the player's level
				// is higher; for example, RoleLevel 34 becomes 30.
				if (ComputerPlayer.roleID == BaseCharacterID.Dust || ComputerPlayer.roleID == BaseCharacterID.Ninja)
				{
					if (GlobalData.RoleLevel >= 30)
					{
						ComputerPlayer.roleLevel = 30;
					}
				}
				ComputerPlayer.mountLevel = GlobalData.PetLevel;
				ComputerPlayer.mountSkillLevel = 10;
				// The name is the 1-based id as text, so id 2 gives the name '3'.
				ComputerPlayer.playerName = (id + 1).ToString();
			}
			ComputerPlayer.characterID = id + 1;
		}
		ComputerPlayer.gameObject.name = ComputerPlayer.playerName;
		// Init runs after all fields are set, in every branch.
		ComputerPlayer.Init();
	}

	// arrange the loadingPrefabs
	private void LoadingPrefabs()
	{
		//load the prefab for mainPlayer
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/MasterBall/MasterBall", "prefabs");
		// Called once from Start after PrefabNeeds.LoadingSkill. Each call passes a resource path
		// and the same 'prefabs' group to AssembleModel.SpawnInitial. The calls are grouped by the
		// Dust, Ninja and Chip skill folders, then shared effects and thrown items.
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/MasterBall/MasterBallEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/Electrode/Electrode", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/Electrode/ElectrodeEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/Leafattack/Leafattack", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/Leafattack/LeafEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Dust/Kaqiu/KaqiuBombEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Shuriken/Shuriken", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Shuriken/ShurikenShadow", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Decemagic/Decemagic", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Silentmagic/SilentmagicEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Arrowmagic/Arrow", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Arrowmagic/ArrowEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Ninja/Arrowmagic/ArrowmagicRoll", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Messfiled/Messfiled", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Messfiled/MessfiledEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Doublegear/Doublegear", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Doublegear/DoublegearShadow", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Machinegun/MachinegunBullet", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Machinegun/FirelockExp", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Hotfire/HotfireMEffect", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Hotfire/HotfireMissile", "prefabs");
		AssembleModel.Instance.SpawnInitial ("Prefab/Chip/Hotfire/HotfireBullet", "prefabs");

		AssembleModel.Instance.SpawnInitial ("Prefab/Common/PodunEffect", "prefabs");     

		AssembleModel.Instance.SpawnInitial ("Effect/Blood2", "prefabs");     
		AssembleModel.Instance.SpawnInitial ("Effect/Blood3", "prefabs");     
		AssembleModel.Instance.SpawnInitial ("Effect/Blood4", "prefabs");       
		//抛出道具
		AssembleModel.Instance.SpawnInitial ("Prefab/BadEgg", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/Bullet", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/Fist", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/Totem", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/GoldenCudgel", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/Bubble", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/Mine", "prefabs");       
		AssembleModel.Instance.SpawnInitial ("Prefab/Bomb", "prefabs");       

		AssembleModel.Instance.SpawnInitial ("CarSheel/CarSheel", "prefabs");        
		AssembleModel.Instance.SpawnInitial ("Effect/Flash_Hit75", "prefabs");        

		// 生成道具的 特效
		AssembleModel.Instance.SpawnInitial ("PropBoxParticle", "prefabs");
		AssembleModel.Instance.SpawnInitial ("PropStarParticle", "prefabs");
		AssembleModel.Instance.SpawnInitial ("JumpAnim", "prefabs");

		AssembleModel.Instance.SpawnInitial ("Prefab/BoomerangShadow", "prefabs");
	}
}
