/*
 * Face category of the dressing screen: slot n holds dressIDs[n - 1], a FaceAccessoryID filled in
 * catalogue enumeration order, and slot 0 stands for the shown character's base face. For
 * characters with CurShowEleNum below 5, the base face is the BaseCharacterID name plus "Base",
 * parsed as a FaceAccessoryID; other characters use 0. ChangeDress works in accessory ids and
 * turns them into slots through GetIdsIndex, while SwitchDress accepts either. Wearing a non-base
 * face replaces the FacesManager attribute bonuses in TemporaryData.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacesManager : DressMgrBase
{
	Dictionary<FaceAccessoryID, int> costumeDressSaveData;
	Dictionary<FaceAccessoryID, CostumeFaceData> costumeDressData;

	public FaceAccessoryID[] dressIDs;


	public static FacesManager instance;
	void Awake()
	{
		instance = this;

		costumeDressSaveData = LoadingSaveData.GetInstance().costumeFaceSaveData;
		costumeDressData = LoadingResources.Instance.costumeFaceData;
		
		dressIDs = new FaceAccessoryID[costumeDressData.Count];

		dressCount = costumeDressData.Count + 1;
		CreateItem ();
	}

	protected override bool CheckOwn()
	{
		// Slot 0 counts as owned; slot n looks up dressIDs[n - 1] and needs a saved value of 1.
		if (this.curDressNum == 0 || (this.costumeDressSaveData.ContainsKey (dressIDs [this.curDressNum - 1])) && this.costumeDressSaveData [dressIDs [this.curDressNum - 1]] == 1) {
			return true;
		} else {
			return false;
		}
	}
	
	protected override void CheckSaveData ()
	{
		ownDressNum = curDressNum;
		if (curDressNum > 0) {
			// Stores the accessory id, not the slot. For slot 0 the base face id is stored, so
			// CurShowEleNum 2 stores GetRoleDressID(3); from 5 upward 0 is stored.
			GlobalData.DressIDOfAllArr [(int)dressType, CharacterShow.instance.CurShowEleNum] = (int)dressIDs [this.curDressNum - 1];
			if (CharacterShow.instance.isUseCurEle)
				GlobalData.DressIDArr [(int)dressType] = (int)dressIDs [this.curDressNum - 1];

		} else {
			GlobalData.DressIDOfAllArr[(int)dressType, CharacterShow.instance.CurShowEleNum] = CharacterShow.instance.CurShowEleNum < 5 ? GetRoleDressID(CharacterShow.instance.CurShowEleNum + 1) : 0;
			if(CharacterShow.instance.isUseCurEle)
				GlobalData.DressIDArr[(int)dressType] = CharacterShow.instance.CurShowEleNum < 5 ? GetRoleDressID(CharacterShow.instance.CurShowEleNum + 1) : 0;
		}
	}
	
	protected override void SetData ()
	{
		int itemIndex = 1;
		foreach (KeyValuePair<FaceAccessoryID, CostumeFaceData> pair in costumeDressData) {
			// Builds the slot-to-id map that every other method relies on, so this enumeration
			// order fixes which item shows which face.
			dressIDs[itemIndex - 1] = pair.Key;
			itemArr[itemIndex].dressName = costumeDressData[pair.Key].name;
			itemArr[itemIndex].isLock = !costumeDressSaveData.ContainsKey(pair.Key);
			itemArr[itemIndex].sex = DressSex.Commen;
			itemIndex ++;
		}
	}
	
	protected override int GetRoleDressID(int roleID)
	{
		BaseCharacterID ids = (BaseCharacterID)roleID;
		// Enum.Parse throws if no FaceAccessoryID carries that name.
		return (int)System.Enum.Parse(typeof(FaceAccessoryID),ids.ToString() + "Base");
	}
	
	public override void DressBtnClick (int dressIndex, bool isSuit = true, int suitNum = 3)
	{
		UISoundMgr.instance.PlayerBtnSound ();
		// The default slot wears the base face, or 0 from the sixth character on. It shows
		// dressIDs[0]'s pricing with isLock false, so no buy button appears.
		if (dressIndex == 0) {
			if(CharacterShow.instance.CurShowEleNum < 5)
			{
				ChangeDress (GetRoleDressID(CharacterShow.instance.CurShowEleNum + 1),true,true);
			}
			else
			{
				ChangeDress (0,true,true);
			}

			DressSceneManager.instance.ShowClothesInfo (
				(costumeDressData[dressIDs[0]].GetType),
				costumeDressData[dressIDs[0]].currencyType,
				costumeDressData[dressIDs[0]].currencyNumber,
				"Face_" + 1,
				"默认脸部",
				string.Empty,//introduce
				string.Empty,//attribute
				new DressSceneManager.BuyClothes(this.UnLockItem),dressIndex,false,3);
		} else {
			ChangeDress ((int)dressIDs [dressIndex - 1],true,true);
			if (this.costumeDressSaveData.ContainsKey (dressIDs[dressIndex - 1]) && this.costumeDressSaveData [dressIDs[dressIndex - 1]] == 1) {
			DressSceneManager.instance.ShowClothesInfo (
				(costumeDressData [dressIDs[dressIndex - 1]].GetType),
				costumeDressData [dressIDs[dressIndex - 1]].currencyType,
				costumeDressData [dressIDs[dressIndex - 1]].currencyNumber,
				"Face_" + dressIndex,
				costumeDressData [dressIDs[dressIndex - 1]].name,
				costumeDressData [dressIDs[dressIndex - 1]].introduce,
				costumeDressData [dressIDs[dressIndex - 1]].attributeTypeStr,
				new DressSceneManager.BuyClothes(this.UnLockItem),dressIndex,false,3);
			} else {
			DressSceneManager.instance.ShowClothesInfo (
				(costumeDressData [dressIDs[dressIndex - 1]].GetType),
				costumeDressData [dressIDs[dressIndex - 1]].currencyType,
				costumeDressData [dressIDs[dressIndex - 1]].currencyNumber,
				"Face_" + dressIndex,
				costumeDressData [dressIDs[dressIndex - 1]].name,
				costumeDressData [dressIDs[dressIndex - 1]].introduce,
				costumeDressData [dressIDs[dressIndex - 1]].attributeTypeStr,
				new DressSceneManager.BuyClothes(this.UnLockItem),dressIndex,true,3);
			}
		}
	}
	
	/// <summary>
	/// index is a slot, converted through dressIDs before saving; faces persist with category 1.
	/// </summary>
	protected override void UnLockItem (int index)
	{
		if (this.costumeDressSaveData.ContainsKey (dressIDs[index - 1])) {
			this.costumeDressSaveData [dressIDs[index - 1]] = 1;
		} else {
			this.costumeDressSaveData.Add (dressIDs[index - 1], 1);
		}
		LoadingSaveData.GetInstance().CostumeDeal(1,(int)dressIDs[index - 1]);
		MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(dressIDs[index - 1].ToString(),1,costumeDressData [dressIDs[index - 1]].currencyNumber);
		
		ChangeDress ((int)dressIDs [index - 1],true,true);
		itemArr[index].isLock = false;
		UnLockParticle(index);
	}
	
	public override void GetItem (int index)
	{
		// Same ownership steps as UnLockItem, without wearing the face or playing the unlock
		// particle.
		if (this.costumeDressSaveData.ContainsKey (dressIDs[index - 1])) {
			this.costumeDressSaveData [dressIDs[index - 1]] = 1;
		} else {
			this.costumeDressSaveData.Add (dressIDs[index - 1], 1);
		}
		LoadingSaveData.GetInstance().CostumeDeal(1,(int)dressIDs[index - 1]);
		MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(dressIDs[index - 1].ToString(),1,costumeDressData [dressIDs[index - 1]].currencyNumber);
		itemArr[index].isLock = false;
	}

	/// <summary>
	/// Returns the slot, which is the position plus one, of the last match, or -1 when value is
	/// absent. With dressIDs [A, B, C], value (int)B gives 2.
	/// </summary>
	int GetIdsIndex(int value)
	{
		int result = -1;
		for (int i = 0; i < dressIDs.Length; i++) {
			if((int)dressIDs[i] == value){
				result = i + 1;}
		}
		return result;
	}
	
	protected override void ChangeDress (int id, bool save,bool fit = true)
	{
		// Recomputed on each call because the base face depends on the character currently shown.
		int baseID = CharacterShow.instance.CurShowEleNum < 5 ? GetRoleDressID (CharacterShow.instance.CurShowEleNum + 1) : 0;
		if (fit) {
			CharacterShow.instance.ChangeFaces (id);
			
			// A face is previewed even when it is not owned. It is saved on the character only if
			// it is the base face or an owned face.
			if (id == baseID || (this.costumeDressSaveData.ContainsKey ((FaceAccessoryID)(id)) && this.costumeDressSaveData [(FaceAccessoryID)(id)] == 1)) {
				CharacterShow.instance.SaveChange (1, id);
			} 
			if (id != baseID && id != 0) {
				SwitchDress (id);
			} else {
				SwitchDress (0);
			}
		}
		if (save) {
			// Existing FacesManager bonuses are removed first so that switching faces does not
			// stack them, and then each attributeType[i] adds attribute[i]. The base face and 0
			// add nothing and reset curDressNum to 0.
			TemporaryData.GetInstance().DecBouns(typeof(FacesManager));
			if (id != baseID && id != 0) {
				for (int i = 0; i < this.costumeDressData[(FaceAccessoryID)(id)].attributeType.Count; i++) {
					
					TemporaryData.GetInstance().AddBouns(this.costumeDressData[(FaceAccessoryID)(id)].attributeType[i],typeof(FacesManager),this.costumeDressData[(FaceAccessoryID)(id)].attribute[i]);
				}//服装加成
				curDressNum = GetIdsIndex(id);
			} else {
				curDressNum = 0;
			}
		}
	}
	
	protected override void SwitchDress (int NextDressNum)
	{
		// A catalogue id is converted to its slot; any other value, such as 0, is used as a slot
		// directly.
		if (costumeDressData.ContainsKey((FaceAccessoryID)NextDressNum)) {
			NextDressNum = GetIdsIndex(NextDressNum);
		}
		btnBGCursor.SetParent (itemArr [NextDressNum].transform);
		btnBGCursor.localPosition = Vector3.back * 0.01f;
		// The preview sprite updates only when this manager's panel is the one shown.
		if(DressSceneManager.instance.curPanelNum == (int)dressType)
		{
			DressSceneManager.instance.ShowDressSprite(itemArr[NextDressNum].transform.FindChild("Img")
			                                           .GetComponent<tk2dSprite>().CurrentSprite.name);
		}
	}
}
