/*
 * Effect category of the dressing screen: slot 0 is the default effect, and slot n maps straight
 * to ExhaustAccessoryID n by cast. Ownership sits in the shared save dictionary, where a value of
 * 1 means owned. A click wears the effect through ChangeDress and then shows its details through
 * DressSceneManager.ShowClothesInfo, with UnLockItem as the purchase callback. A purchase records
 * ownership, persists it with category 3 and reports it to the collector.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectsManager : DressMgrBase 
{
	Dictionary<ExhaustAccessoryID, int> costumeDressSaveData;
	Dictionary<ExhaustAccessoryID, CostumeExhaustData> costumeDressData;
	
	public static EffectsManager instance;
	void Awake()
	{
		instance = this;
		
		costumeDressSaveData = LoadingSaveData.GetInstance().costumeExhaustSaveData;
		costumeDressData = LoadingResources.Instance.costumeExhaustData;
		
		// One extra slot holds the default effect at 0.
		dressCount = costumeDressData.Count + 1;

		CreateItem ();
	}
	
	protected override bool CheckOwn()
	{
		// Slot 0 always counts as owned; any other slot needs a saved value of exactly 1.
		if (curDressNum == 0 || (curDressNum > 0 && costumeDressSaveData.ContainsKey((ExhaustAccessoryID)(curDressNum)) && costumeDressSaveData[(ExhaustAccessoryID)(curDressNum)] == 1)) {
			return true;
		} else {
			return false;
		}
		
	}
	
	protected override void CheckSaveData ()
	{
		ownDressNum = curDressNum;
		// Written to the per-character table under the shown character, and to the active array
		// only when isUseCurEle is set.
		GlobalData.DressIDOfAllArr [(int)dressType, CharacterShow.instance.CurShowEleNum] = ownDressNum;
		if(CharacterShow.instance.isUseCurEle)
			GlobalData.DressIDArr[(int)dressType] = ownDressNum;
	}
	
	protected override void SetData ()
	{
		int itemIndex = 1;
		foreach (KeyValuePair<ExhaustAccessoryID, CostumeExhaustData> pair in costumeDressData) {
			itemArr[itemIndex].dressName = costumeDressData[pair.Key].name;
			// An item is locked only when its key is absent from the save data.
			itemArr[itemIndex].isLock = !costumeDressSaveData.ContainsKey(pair.Key);
			itemArr[itemIndex].sex = DressSex.Commen;
			itemIndex ++;
		}
	}
	
	public override void DressBtnClick (int dressIndex, bool isSuit = true, int suitNum = 3)
	{
		UISoundMgr.instance.PlayerBtnSound ();
		ChangeDress (dressIndex,true,true);
		// The default slot borrows the TW1 entry's get type and price but passes isLock false, so
		// no buy button appears.
		if(dressIndex == 0)
		{
			DressSceneManager.instance.ShowClothesInfo (
				(costumeDressData[ExhaustAccessoryID.TW1].GetType),
				costumeDressData[ExhaustAccessoryID.TW1].currencyType,
				costumeDressData[ExhaustAccessoryID.TW1].currencyNumber,
				"Effect_" + 1,
				"默认特效",
				string.Empty,//introduce
				string.Empty,//attribute
				new DressSceneManager.BuyClothes(this.UnLockItem),dressIndex,false);
		}
		else if (this.costumeDressSaveData.ContainsKey((ExhaustAccessoryID)(dressIndex)) && this.costumeDressSaveData[(ExhaustAccessoryID)(dressIndex)] == 1) {
			DressSceneManager.instance.ShowClothesInfo (
				(costumeDressData[(ExhaustAccessoryID)(dressIndex)].GetType),
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].currencyType,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].currencyNumber,
				"Effect_" + dressIndex,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].name,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].introduce,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].attributeTypeStr,
				new DressSceneManager.BuyClothes(this.UnLockItem),dressIndex,false);
		} else {
			DressSceneManager.instance.ShowClothesInfo (
				(costumeDressData[(ExhaustAccessoryID)(dressIndex)].GetType),
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].currencyType,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].currencyNumber,
				"Effect_" + dressIndex,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].name,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].introduce,
				costumeDressData[(ExhaustAccessoryID)(dressIndex)].attributeTypeStr,
				new DressSceneManager.BuyClothes(this.UnLockItem),dressIndex,true);
		}
	}
	
	/// <summary>
	/// Records ownership, persists it with category 3, reports the purchase, then wears it, which
	/// saves it on the character.
	/// </summary>
	protected override void UnLockItem (int index)
	{
		if (this.costumeDressSaveData.ContainsKey((ExhaustAccessoryID)(index))) {
			this.costumeDressSaveData[(ExhaustAccessoryID)(index)] = 1;
		} else {
			this.costumeDressSaveData.Add((ExhaustAccessoryID)(index), 1);
		}
		LoadingSaveData.GetInstance().CostumeDeal(3,index);
		MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(((ExhaustAccessoryID)(index)).ToString(),1,costumeDressData[(ExhaustAccessoryID)(index)].currencyNumber);
		ChangeDress (index,true,true);

		itemArr[index].isLock = false;
		UnLockParticle(index);
	}
	
	public override void GetItem (int index)
	{
		// Same ownership steps as UnLockItem, without wearing the effect or playing the unlock
		// particle.
		if (this.costumeDressSaveData.ContainsKey((ExhaustAccessoryID)(index))) {
			this.costumeDressSaveData[(ExhaustAccessoryID)(index)] = 1;
		} else {
			this.costumeDressSaveData.Add((ExhaustAccessoryID)(index), 1);
		}
		LoadingSaveData.GetInstance().CostumeDeal(3,index);
		MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(((ExhaustAccessoryID)(index)).ToString(),1,costumeDressData[(ExhaustAccessoryID)(index)].currencyNumber);
		itemArr[index].isLock = false;
	}
	
	protected override void ChangeDress (int id, bool save,bool fit = true)
	{
		if(fit)
		{
			// The effect is applied even when it is not owned, as a preview. It is saved on the
			// character only for the default or an owned effect.
			CharacterShow.instance.ChangeEffects(id);
			if (id == 0 || (this.costumeDressSaveData.ContainsKey((ExhaustAccessoryID)(id)) && this.costumeDressSaveData[(ExhaustAccessoryID)(id)] == 1)) {
				CharacterShow.instance.SaveChange(3,id);
			} 
			SwitchDress(id);
		}

		if (save) {
			this.curDressNum = id;
		} 
	}

}
