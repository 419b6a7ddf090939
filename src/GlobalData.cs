/*
 * Holds process-wide static game state: feature flags, the selected role, pet and outfits, level
 * and map settings, plus a few helpers. The RoleTypeNum and PetNum setters push each change to the
 * server through KBEMgr's reqUpdateSelectedItem, while the PetType setter only stores its value.
 * GetData copies the current outfit of five characters from LoadingSaveData into DressIDOfAllArr.
 * UIDataInit resets the per-account systems, and HasIllegalWord screens text against a
 * comma-separated word list loaded once from Resources.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class GlobalData
{
	public static int[] level_Maps;
	public static bool isLocalNet = false;
	public static bool isAutoTest = false;
	public static bool isAITest = false;
	public static bool isLogError = false;
	public static bool isLogCommon = false;
	public static bool isTVMode = true;
	public static bool isBaidu = false;
	public static int count = 0;
	public static bool BackUI = false;
	public static bool isGMTest = false;
	public static int NetTripTime = 0;
	public static LoginMode loadMode;
	public static int seed;
	private static int characterTypeNum = 1;
	public  static bool SkillSlotExFlag = false;
	public static bool isOpenTX = false;

	public static int RoleTypeNum
	{
		get
		{
			return characterTypeNum;
		}
		set
		{
			// Values below 1 are clamped, so setting 0 or -3 stores 1, and that clamped 1 is also
			// what gets sent to the server as item kind 1.
			if (value < 1) {
				value = 1;
			}
			characterTypeNum = value;

			MonoSingleton<KBEMgr>.Instance.reqUpdateSelectedItem(1, value);
		}
	}
	public static Texture2D texture = null;
	public static int RoleLevel = 1;
	public static int[] DressIDArr = new int[4];
	/// <summary>
	/// Rows are outfit slots as GetData fills them (0 cloth, 1 head, 2 face, 3 exhaust), and
	/// columns are the five characters.
	/// </summary>
	public static int[,] DressIDOfAllArr = new int[4, 5];

	private static int petType = 0;
	public static int PetType
	{
		get
		{
			return petType;
		}
		set
		{
			petType = value;
		}
	}
	public static int PetLevel = 1;
	private static int petNum = 0;
	public static int PetNum
	{
		get
		{
			return petNum;
		}
		set
		{
			petNum = value;
			// Sent as item kind 2, against kind 1 for RoleTypeNum; this value is not clamped.
			MonoSingleton<KBEMgr>.Instance.reqUpdateSelectedItem(2, value);
		}
	}
	public static int levelIndex = 0;
	public static GameModeType gameModeType = GameModeType.PVPNormal;
	public static MapTheme mapTheme = MapTheme.Forest;
	
	public static LevelModeDifficultyType levelDifficulty = LevelModeDifficultyType.Common;
	
	public static int mapLength = 300;
	public static int mapDifficulty = 0;
	public static List<int> network = new List<int> ();
	
	public static string TargetLoadLevelName = null;
	
	/// <summary>
	/// The target name is stored only when one is given, so a call without it keeps whatever target
	/// was set earlier; loadLevelName then starts loading asynchronously.
	/// </summary>
	public static void LoadLevel(string loadLevelName,string targetLoadLevelName = null)
	{
		if (targetLoadLevelName != null)
			TargetLoadLevelName = targetLoadLevelName;
		Application.LoadLevelAsync (loadLevelName);
	}
	
	public static void GetData()
	{
		Dictionary<BaseCharacterID,RoleAttribute> temp=LoadingSaveData.GetInstance().roleDynamicData;
		// Character IDs are offset by one, so column i reads BaseCharacterID i+1; IDs 1 through 5
		// must all be in the dictionary or the indexer throws.
		for(int i=0;i<5;++i)
		{
			DressIDOfAllArr[0,i]=(int)temp[(BaseCharacterID)i+1].currentCloth;
			DressIDOfAllArr[1,i]=(int)temp[(BaseCharacterID)i+1].currentHead;
			DressIDOfAllArr[2,i]=(int)temp[(BaseCharacterID)i+1].currentFace;
			DressIDOfAllArr[3,i]=(int)temp[(BaseCharacterID)i+1].currentExhaust;
		}
	}
	public static void UIDataInit()
	{
		FriendSystem.Init ();
		MailSystem.Init ();
		PrmDataSystem.Init ();
		RankSystem.Init ();
		RollingMgr.Init ();

		LoadingSaveData.GetInstance ().ClearData ();
		Skill_LevelUp.GetInstance ().ClearData ();
		// The next account starts on no mount, as a new game does, until its own is chosen.
		PetType = 0;

	}

	public static void TestWarning()
	{
		Debuger.Log("<color=#ff0000>这里在测试！！！</color>");
	}

	public static bool HasIllegalWord(string str)
	{
		// The word list is read on the first call and cached in sensitiveArray; empty entries from
		// doubled commas are dropped.
		if (sensitiveArray == null) {
			sensitiveArray = ((TextAsset)Resources.Load ("Data/Sensitive")).text.Split (new string[]{ "," }, StringSplitOptions.RemoveEmptyEntries);
		}
		// Spaces are stripped before the empty check, so a string of only spaces returns false.
		if (str != null && str.Contains (" ")) {
			str = str.Replace(" ", string.Empty);
		}

		if (str == null || str == string.Empty)
			return false;

		//转小写
		Regex temp = new Regex("[A-Z]");
		// Only ASCII A to Z are lowered, one character at a time; for example, "AbC" becomes "abc"
		// and every other character is kept.
		string temp2 = string.Empty;
		for (int i = 0; i < str.Length; i++) {
			if (temp.IsMatch (str [i].ToString ()))
				temp2 += str [i].ToString ().ToLower ();
			else
				temp2 += str [i].ToString ();
		}
		str = temp2;

		// The first list entry found anywhere inside the text returns true, so a listed word
		// embedded in a longer word still matches.
		for (int i = 0; i < sensitiveArray.Length; i++) {
			if (str.Contains (sensitiveArray [i])) {
				Debuger.Log(string.Format("在 {0} 中检测到敏感词汇: {1}", str, sensitiveArray [i]));
				return true;
			}
		}
		return false;
	}
	private static string[] sensitiveArray;
}
