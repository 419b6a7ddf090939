using UnityEngine;
using System.Collections.Generic;

//成长任务数据存储类
public class GrowthTaskSaveData
{
	public Dictionary<int,int> growthTaskData = new Dictionary<int, int>();

	public List<int> GrowthTaskIDs = new List<int>();

	/// <summary>
	/// A fresh save starts with seven zeroed task IDs and seven zeroed counters, keys 0 through 6.
	/// </summary>
	public GrowthTaskSaveData ()
	{
		for (int i = 0; i < 7; i++) {
			GrowthTaskIDs.Add (0);
			growthTaskData.Add (i,0);
		}
	}
	public GrowthTaskSaveData(string iSaveDictionary)
	{
		if (iSaveDictionary!=null) {
			// Expected format is "ids/counters", each a comma list, e.g. "3,0,5/12,0,7" gives IDs
			// [3,0,5] and counters {0:12,1:0,2:7}.
			string[] IDs_Datas=iSaveDictionary.Split('/');
			string[] ID=IDs_Datas[0].Split(',');
			for (int i = 0; i < ID.Length; i++) {
				GrowthTaskIDs.Add (int.Parse(ID[i]));
			}
			string[] Datas=IDs_Datas[1].Split(',');
			for (int i = 0; i < Datas.Length; i++) {
				growthTaskData.Add(i,int.Parse(Datas[i]));
			}

			SetGrowthTaskData(GrowThTaskType.getScore_PVPLadder,AccountInformation.Instance.PvpCredit);
			SetGrowthTaskData(GrowThTaskType.accountLevel,AccountInformation.Instance.Level);
			Dictionary<BaseCharacterID, RoleAttribute> roleDatas=LoadingSaveData.GetInstance().roleDynamicData;
			int roleNumber=0;
			foreach (BaseCharacterID key in roleDatas.Keys)
			{
				if(roleDatas[key].isUnlock)roleNumber++;
			}
			SetGrowthTaskData(GrowThTaskType.unlockRoleNumber,roleNumber);
			SetGrowthTaskData(GrowThTaskType.unlockMountNumber,LoadingSaveData.GetInstance().mountData.Count);
		}
	}


	public int GetGrowthTaskData (GrowThTaskType type)
	{
		return growthTaskData [(int)type];
	}

	public void SetGrowthTaskData (GrowThTaskType type, int value)
	{
		int counterType = (int)type;
		
		// Only counters that are not negative get updated, notify and upload; a negative stored
		// value freezes that counter. A missing key is added silently with no event or upload.
		if (growthTaskData.ContainsKey (counterType)) {
			if(growthTaskData[counterType]>=0)
			{
				growthTaskData [counterType] = value;
				GrowthTaskManager.OnTriggerGrowthEvent (counterType);
				UploadData ();
			}
			
		} else {
			growthTaskData.Add (counterType, value);
		}
	}
	
	public void AddGrowthTaskData (GrowThTaskType type, int value)
	{
		int counterType = (int)type;
		
		// Same rule as SetGrowthTaskData: negative counters are left alone and a new key is added
		// without notifying or uploading.
		if (growthTaskData.ContainsKey (counterType)) {
			if(growthTaskData[counterType]>=0)
			{
				growthTaskData [counterType] += value;
				GrowthTaskManager.OnTriggerGrowthEvent (counterType);
				UploadData ();
			}
		} else {
			growthTaskData.Add (counterType, value);
		}
	}

	public void UploadData ()
	{
		LoadingSaveData.GetInstance().GrowthTaskDeal ();
	}

	public  string  ConvertToSavedDictionary ()
	{
		string iSaveDictionary = string.Empty;
		iSaveDictionary = iSaveDictionary + GetStr(GrowthTaskIDs)+ "/";
		iSaveDictionary = iSaveDictionary + GetStr(growthTaskData);
		return iSaveDictionary;
	}

	private string GetStr(List<int> list_Int)
	{
		string str = string.Empty;
		for (int i=0; i<list_Int.Count; i++) {
			str = str+list_Int [i].ToString()+",";
		}
		str=str.Remove (str.Length - 1, 1);
		return str;
	}

	private string GetStr(Dictionary<int,int> list_Int)
	{
		string str = string.Empty;
		// Reads by index, so a key gap makes the dictionary lookup throw.
		for (int i=0; i<list_Int.Count; i++) {
			str = str+list_Int [i].ToString()+",";
		}
		str=str.Remove (str.Length - 1, 1);
		return str;
	}

}
