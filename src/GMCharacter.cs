/*
 * Drives a test scene for one character. On Start it sends nine UI buttons to a single click
 * handler, preloads effect prefabs through AssembleModel, sets up the camera and resources, and
 * registers a RoleAttribute built from the inspector fields under roleID. The create button spawns
 * the main role from rolePrefab, and the other-role button spawns up to three extra copies spread
 * along x. The six skill buttons and the C key instantiate a skill prefab picked from skillObj by
 * slot and roleID. Skills are cast from roleObj, so CreateRole must run before any skill is
 * released.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class GMCharacter : MonoBehaviour 
{
	public GameObject otherPrefab;
	public GameObject rolePrefab;
	/// <summary>
	/// Main role made by CreateRole and used as the caster in ReleaseSkill; CreateOtherRole never
	/// replaces it.
	/// </summary>
	public GameObject roleObj;
	/// <summary>
	/// Both create methods overwrite these two, so they refer to the most recently spawned role,
	/// which is not always roleObj.
	/// </summary>
	public Character roleCharacter;
	public CharacterAttribute roleCharacterAttr;
	/// <summary>
	/// These values are copied into each spawned role's CharacterAttribute and into the
	/// RoleAttribute that Start registers.
	/// </summary>
	public BaseCharacterID roleID;
	public ClothID clothID;
	public FaceAccessoryID faceAccessoryID;
	public HeadAccessoryID headAccessoryID;
	public ExhaustAccessoryID exhaustAccessoryID;
	public MOUNTID mountID;
	public int playerLevel;
	public string playerName;
	public int roleLevel;
	public int mountLevel;
	public int characterID;
	/// <summary>
	/// Shared by reference: the RoleAttribute and every spawned role get this same list object, so
	/// a change to it is seen by all of them.
	/// </summary>
	public List<int> skillLevels = new List<int>();

	public Button createButton;
	public Button startButton;
	public Button createRoleButton;
	public Button skill1Button;
	public Button skill2Button;
	public Button skill3Button;
	public Button skill4Button;
	public Button skill5Button;
	public Button skill6Button;

	/// <summary>
	/// Skill prefabs stored in blocks of six per role ID; ReleaseSkill shows the index formula.
	/// </summary>
	public GameObject[] skillObj;

	/// <summary>
	/// Counts other-role button presses and keeps rising past the cap that CreateOtherRole
	/// enforces.
	/// </summary>
	private int OtherRoleCount;

	// Use this for initialization
	void Start () 
	{
		// Runs first so the button handlers are in place before anything else happens.
		InitUI();
		LoadingPrefabs();

        PrefabNeeds.LoadingSkill();

		// The camera script is added to the main camera, then given that same camera's tk2dCamera
		// component.
		Camera.main.gameObject.AddComponent<CameraMove_zh>();
		CameraMove_zh.Instance.mainCamera = Camera.main.gameObject.GetComponent<tk2dCamera>();

		ResourceLoading.GetInstance ().Setup ();

		Instantiate (otherPrefab);

		OtherRoleCount = 0;

		// Mirrors the inspector values; currentMount stores the mount as its integer enum value.
		RoleAttribute roleAttri = new RoleAttribute();
		roleAttri.baseCharacterID = roleID;
		roleAttri.currentCloth = clothID;
		roleAttri.currentFace = faceAccessoryID;
		roleAttri.currentHead = headAccessoryID;
		roleAttri.currentExhaust = exhaustAccessoryID;
		roleAttri.currentMount = (int)mountID;
		roleAttri.level = roleLevel;
		roleAttri.level_skill = skillLevels;

		// Registered in the save data's role table under roleID.
		LoadingSaveData.GetInstance ().roleDynamicData.Add (roleID, roleAttri);
	}

	void Update()
	{
		// Keyboard shortcut for the fourth skill slot, the same slot skill4Button uses.
		if (Input.GetKeyDown(KeyCode.C)) {
			ReleaseSkill(3);
		}
	}

	//载入特效
	void LoadingPrefabs()
	{
		// Each call passes an asset path and the group name "prefabs" to SpawnInitial; the paths
		// are grouped by folder.
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/MasterBall/MasterBall", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/MasterBall/MasterBallEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/Electrode/Electrode", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/Electrode/ElectrodeEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/Leafattack/Leafattack", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/Leafattack/LeafEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Dust/Kaqiu/KaqiuBombEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Shuriken/Shuriken", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Shuriken/ShurikenShadow", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Decemagic/Decemagic", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Silentmagic/SilentmagicEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Arrowmagic/Arrow", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Arrowmagic/ArrowEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Ninja/Arrowmagic/ArrowmagicRoll", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Messfiled/Messfiled", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Messfiled/MessfiledEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Doublegear/Doublegear", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Doublegear/DoublegearShadow", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Machinegun/MachinegunBullet", "prefabs");	
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Machinegun/FirelockExp", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Hotfire/HotfireMEffect", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Hotfire/HotfireMissile", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Chip/Hotfire/HotfireBullet", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial( "Prefab/Common/PodunEffect", "prefabs");

		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Effect/Blood2", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Effect/Blood3", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Effect/Blood4", "prefabs");

		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/BadEgg", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/Bullet", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/Fist", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/Totem", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/GoldenCudgel", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/Bubble", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/Mine", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/Bomb", "prefabs");

		MonoSingleton<AssembleModel>.Instance.SpawnInitial("CarSheel/CarSheel", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Effect/Flash_Hit75", "prefabs");

		MonoSingleton<AssembleModel>.Instance.SpawnInitial("PropBoxParticle", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("PropStarParticle", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("JumpAnim", "prefabs");
		MonoSingleton<AssembleModel>.Instance.SpawnInitial("Prefab/BoomerangShadow", "prefabs");
	}

	private void InitUI()
	{
		// GameObject.Find returns null when no object named UILogin exists, so SetActive would
		// throw here.
		GameObject.Find ("UILogin").SetActive (false);
		// All nine buttons share OnButtonClick, which tells them apart by the clicked GameObject.
		EventTriggerListener.Get(createButton.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get(startButton.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (createRoleButton.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (skill1Button.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (skill2Button.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (skill3Button.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (skill4Button.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (skill5Button.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get (skill6Button.gameObject).onClick = OnButtonClick;
	}

	private void OnButtonClick(GameObject go)
	{
		// skillN button maps to slot N-1; for example, skill3Button releases slot 2.
		if(go == createButton.gameObject)
		{
			Debug.Log("createButton");
			CreateRole();
		}
		else if(go == startButton.gameObject)
		{
			Debug.Log("startButton");
			GameManager.intance.OnReadyRun();
		}
		else if(go == createRoleButton.gameObject)
		{
			Debug.Log("CreateOtherRole");
			// The pre-increment gives successive presses the ids 1, 2, 3, 4 and so on.
			CreateOtherRole(++OtherRoleCount);
		}
		else if(go == skill1Button.gameObject)
		{
			Debug.Log("skill1Button");
			ReleaseSkill(0);
		}
		else if(go == skill2Button.gameObject)
		{
			Debug.Log("skill2Button");
			ReleaseSkill(1);
		}
		else if(go == skill3Button.gameObject)
		{
			Debug.Log("skill3Button");
			ReleaseSkill(2);
		}
		else if(go == skill4Button.gameObject)
		{
			Debug.Log("skill4Button");
			ReleaseSkill(3);
		}
		else if(go == skill5Button.gameObject)
		{
			Debug.Log("skill5Button");
			ReleaseSkill(4);
		}
		else if(go == skill6Button.gameObject)
		{
			Debug.Log("skill6Button");
			ReleaseSkill(5);
		}
	}

	//创建角色
	private void CreateRole()
	{
		// Spawned at the origin. If the cast to GameObject fails, roleObj stays null and the
		// method stops here.
		roleObj = Instantiate(rolePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		if (roleObj == null) 
		{
			return;
		}	
		
		roleCharacterAttr = roleObj.GetComponent<CharacterAttribute>();

		roleCharacterAttr.roleID = roleID;
		roleCharacterAttr.clothID = clothID;
		roleCharacterAttr.faceAccessoryID = faceAccessoryID;
		roleCharacterAttr.headAccessoryID = headAccessoryID;
		roleCharacterAttr.exhaustAccessoryID = exhaustAccessoryID;
		roleCharacterAttr.mountID = mountID;
		roleCharacterAttr.playerLevel = playerLevel;
		roleCharacterAttr.playerName = playerName;
		roleCharacterAttr.roleLevel = roleLevel;
		roleCharacterAttr.mountLevel = mountLevel;
		roleCharacterAttr.skillLevels = skillLevels;
		roleCharacterAttr.characterID = characterID;
		// Init runs only after every field is filled, so it sees the whole configuration.
		roleCharacterAttr.Init();

		roleCharacter = roleObj.GetComponent<Character>();
		
		// The main role is added to CharacterMessage's list and made the camera target; other
		// roles join the list but are never targeted.
		CharacterMessage.intance.character.Add(roleObj.transform);
		CameraMove_zh.Instance.SetCharacter(roleObj.transform);
	}

	private void CreateOtherRole(int id)
	{
		// Only ids 1 to 3 get through, so at most three extra roles are made.
		if(id >= 4)
		{
			return;
		}

		GameObject obj = Instantiate(rolePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		if (obj == null) 
		{
			return;
		}	
		
		roleCharacterAttr = obj.GetComponent<CharacterAttribute>();

		roleCharacterAttr.roleID = roleID;
		roleCharacterAttr.clothID = clothID;
		roleCharacterAttr.faceAccessoryID = faceAccessoryID;
		roleCharacterAttr.headAccessoryID = headAccessoryID;
		roleCharacterAttr.exhaustAccessoryID = exhaustAccessoryID;
		roleCharacterAttr.mountID = mountID;
		roleCharacterAttr.playerLevel = playerLevel;
		// Name and characterID come from id; for example, id 2 gives playerName followed by "2"
		// and characterID 2.
		roleCharacterAttr.playerName = playerName + id;
		roleCharacterAttr.roleLevel = roleLevel;
		roleCharacterAttr.mountLevel = mountLevel;
		roleCharacterAttr.skillLevels = skillLevels;
		roleCharacterAttr.characterID = id;
		roleCharacterAttr.Init();

		roleCharacter = obj.GetComponent<Character>();

		// Spaces the copies along local x at 1.5 per id: id 1 sits at 1.5, id 3 at 4.5.
		Util_zh.SetLocalX(roleCharacterAttr.transform, 1.5f * id);

		CharacterMessage.intance.character.Add(obj.transform);
	}

	private void ReleaseSkill(int skillIndex)
	{
		// Turns slot 0 to 5 into a skillObj index, with six slots per role ID starting from ID 1.
		// A roleID with integer value 2 and slot 3 gives 3 + 6 = 9, so skillObj needs at least
		// roleID × 6 entries.
		skillIndex += ((int)roleID - 1) * 6;
		Debug.Log ("Skill Name : " + skillObj[skillIndex].name);
		GameObject obj = Instantiate (skillObj [skillIndex], Vector3.zero, Quaternion.identity) as GameObject;
		// Passes roleObj's transform and null for the other three arguments, so roleObj must
		// already exist.
		obj.GetComponent<SkillManager> ().Init (roleObj.transform, null, null, null);
	}
}
