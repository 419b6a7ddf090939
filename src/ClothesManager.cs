/*
 * Runs the clothing panel of the dressing screen. It builds one entry for each clothing item, with
 * a built-in base costume at index 0, tracks which entries the player owns, and puts the chosen
 * outfit on the shown character. Awake must load the save and resource dictionaries before
 * InitCostumeData and CreateItem, because the item count and the item labels come from them.
 * ChangeDress is the central path: it finds the display and save IDs, may dress and save the
 * model, moves the cursor, and when saving swaps the clothing bonuses and sets curDressNum.
 * Setting curDressNum records ownership through the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using System.CodeDom;

public class ClothesManager : DressMgrBase
{
    public List<CostumeBaseData> costumesData = new List<CostumeBaseData>();

    /// <summary>
    /// Ownership map for clothing; a value of 1 counts as owned in CheckOwn and DressBtnClick.
    /// </summary>
    private Dictionary<ClothID, int> costumeDressSaveData;
    public Dictionary<ClothID, CostumeBodyData> costumeDressData;
    /// <summary>
    /// ChangeDress sets both IDs before anything reads them: the show ID picks the gender-specific
    /// art, and the data ID is the key used for ownership and bonuses.
    /// </summary>
    private int mCurrentShowID;
	private int mCurrentDataID;

	public static ClothesManager instance;

	void Awake()
	{
		instance = this;
		costumeDressSaveData = LoadingSaveData.GetInstance().costumeBodySaveData;
		costumeDressData = LoadingResources.Instance.costumeBodyData;
		InitCostumeData ();
		// One more than the number of clothing items, because slot 0 holds the character's
		// built-in costume.
		dressCount = costumeDressData.Count + 1;
		CreateItem();
	}

	void Start()
	{
		base.Start ();
		// base.Start subscribes to page changes. The shown character's stored clothing ID is then
		// mapped back to an entry, and fit false leaves the model and the server data untouched.
		int tmp = GlobalData.DressIDOfAllArr [(int)dressType, CharacterShow.instance.CurShowEleNum];
		ChangeDress (GetCostumeIndexByID (tmp),true , false);

	}

    void InitCostumeData()
    {
        // Entry 0 is the built-in costume of the character shown when the panel opens; the other
        // entries follow the dictionary's order.
        CostumeBaseData baseData = new CostumeBaseData(null, true, (BaseCharacterID)(CharacterShow.instance.CurShowEleNum + 1));
        costumesData.Add(baseData);

        foreach (KeyValuePair<ClothID, CostumeBodyData> keyValue in costumeDressData)
        {
            CostumeBaseData clothesBaseData = new CostumeBaseData(keyValue.Value, false, (BaseCharacterID)(CharacterShow.instance.CurShowEleNum + 1));
            if (costumeDressSaveData.ContainsKey(keyValue.Key))
            {
                // IsLock is set true for items found in the save data, and ChangeDress treats a
                // true IsLock as owned when deciding to auto-save.
                clothesBaseData.IsLock = true;
            }
            costumesData.Add(clothesBaseData);
        }
      
    }

    /// <summary>
    /// Expects a 1-based character ID, so each entry recomputes its gender-specific ShowStr or base
    /// costume name.
    /// </summary>
    void RefrashCostumeData(int index)
    {
        foreach (CostumeBaseData clothesBaseData in costumesData)
        {
            clothesBaseData.ChangeCharacter((BaseCharacterID)index);
        }
    }


    protected override bool CheckOwn()
    {
        // Slot 0 always counts as owned; any other slot only when its data ID has the value 1 in
        // the save map.
        if (curDressNum == 0
            || (curDressNum > 0 && costumeDressSaveData.ContainsKey((ClothID)mCurrentDataID) &&
            costumeDressSaveData[(ClothID)mCurrentDataID] == 1))
        {
            return true;
        }

        return false;
    }

    protected override void CheckSaveData()
    {
        ownDressNum = curDressNum;
        // ShowStr must name a ClothID member, or Enum.Parse throws; the parsed ID goes into the
        // shown character's column of the per-role table.
        GlobalData.DressIDOfAllArr[(int)dressType, CharacterShow.instance.CurShowEleNum] = (int)System.Enum.Parse(typeof(ClothID), costumesData[curDressNum].ShowStr);
        if (CharacterShow.instance.isUseCurEle)
        {
            GlobalData.DressIDArr[(int)dressType] = (int)System.Enum.Parse(typeof(ClothID), costumesData[curDressNum].ShowStr);
        }
    }

    protected override void SetData()
    {
        int _clo = 1;
		for (int i = 1; i < costumesData.Count; i++) {
			// Starts at item 1 because item 0 is the fixed base costume; an item is shown locked
			// when its SaveStr ID is missing from the save map, whatever the stored value.
			itemArr[_clo].dressName = costumesData[i].BaseInfo.name;
            itemArr[_clo].isLock = !costumeDressSaveData.ContainsKey((ClothID)((int)System.Enum.Parse(typeof(ClothID), costumesData[i].SaveStr)));
            itemArr[_clo].sex = (DressSex)(costumesData[i].BaseInfo.sex);
            _clo++;
        }
    }

	protected override void ChangeRole(int curRoleIndex) {
        if (DressSceneManager.instance.curPanelNum != (int)dressType)
            return;
		int tmp = GlobalData.DressIDOfAllArr [0, curRoleIndex];
		RefrashCostumeData (curRoleIndex + 1);
		ChangeDress (GetCostumeIndexByID (tmp),true ,false);
	}

	/// <summary>
	/// Matches by enum name against ShowStr and falls back to 0, the base costume, when no entry
	/// matches.
	/// </summary>
	private int GetCostumeIndexByID(int id){
		for (int i = 0; i < costumesData.Count; i++) {
			if (costumesData [i].ShowStr == ((ClothID)id).ToString ()) {
				return i;
			}
		}
		return 0;
	}

    /// <summary>
    /// 按钮操作
    /// </summary>
    /// <param name="dressIndex"></param>
    public override void DressBtnClick(int dressIndex, bool isSuit = true, int suitNum = 3)
    {
        CostumeBodyData costumeData = costumesData[dressIndex].BaseInfo;

		// The base costume shows its info using the Viking entry's cost fields, with a fixed
		// default name and empty description.
		if (dressIndex == 0)
		{
	        ChangeDress(0, true, true);
			DressSceneManager.instance.ShowClothesInfo(
			    costumeDressData[ClothID.Viking].GetType,
			    costumeDressData[ClothID.Viking].currencyType,
			    costumeDressData[ClothID.Viking].currencyNumber,
			    "Clothes_" + dressIndex,
			    "默认衣服", string.Empty, string.Empty,
			    UnLockItem, dressIndex,
			    false, 3);
		}
		else
		{
			// An item that does not suit the character's gender is refused before the outfit
			// changes.
			if (!isSuit) {
				UIHintManager.instance.CreateHint ("性别不符，无法装备！");
				return;
			}

	        ChangeDress(dressIndex, true, true);
			// The owned/unowned result only decides whether the last boolean passed to
			// ShowClothesInfo is false (owned) or true.
			if (costumeDressSaveData.ContainsKey((ClothID)mCurrentDataID) && costumeDressSaveData[(ClothID)mCurrentDataID] == 1)
			{
				DressSceneManager.instance.ShowClothesInfo(
				    costumeData.GetType,
				    costumeData.currencyType,
				    costumeData.currencyNumber,
				    "Clothes_" + dressIndex,
				    costumeData.name, costumeData.introduce, costumeData.attributeTypeStr,
				    UnLockItem,dressIndex,false, suitNum);
			}
			else
			{
				DressSceneManager.instance.ShowClothesInfo(
				    costumeData.GetType,
				    costumeData.currencyType,
				    costumeData.currencyNumber,
				    "Clothes_" + dressIndex,
				    costumeData.name, costumeData.introduce, costumeData.attributeTypeStr,
				    UnLockItem,dressIndex, true, suitNum);
			}
		}

    }

    protected override void UnLockItem(int index)
    {
        
        // Unlocking keys on SaveStr, so gender variants of one item share a single ownership
        // record.
        ClothID saveData = (ClothID)((int)System.Enum.Parse(typeof(ClothID), costumesData[index].SaveStr));
        if (costumeDressSaveData.ContainsKey(saveData))
        {
            costumeDressSaveData[saveData] = 1;
        }
        else
        {
            costumeDressSaveData.Add(saveData, 1);
        }

        LoadingSaveData.GetInstance().CostumeDeal(2, (int)saveData);
        MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(saveData.ToString(), 1, costumeDressData[saveData].currencyNumber);
        costumesData[index].IsLock = true;
        // IsLock is set first, so this ChangeDress call with fit true also saves the outfit to the
        // server.
        ChangeDress(index, true, true);
        itemArr[index].isLock = false;


        UnLockParticle(index);
        
    }

	/// <summary>
	/// 获得服装（无解锁操作）
	/// </summary>
	/// <param name="index"></param>
	public override void GetItem(int index)
	{
		// Marks the item as owned and reports it the same way as UnLockItem, but does not wear it,
		// play the particle or set IsLock.
		ClothID saveData = (ClothID)((int)System.Enum.Parse(typeof(ClothID), costumesData[index].SaveStr));
		if (costumeDressSaveData.ContainsKey(saveData))
		{
			costumeDressSaveData[saveData] = 1;
		}
		else
		{
			costumeDressSaveData.Add(saveData, 1);
		}

		LoadingSaveData.GetInstance().CostumeDeal(2, (int)saveData);
		MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(saveData.ToString(), 1, costumeDressData[saveData].currencyNumber);
		itemArr[index].isLock = false;
	} 

    public string GetDressNameByShowID(int id)
    {
        return costumesData[id].BaseInfo.name;
    }

    protected override void ChangeDress(int id, bool save, bool fit = true)
    {

        // For a female character, a sex-2 item's show ID is the name with an "F" suffix, while the
        // data ID stays the plain name.
        mCurrentShowID = (int)System.Enum.Parse(typeof(ClothID), costumesData[id].ShowStr);
		mCurrentDataID = (int)System.Enum.Parse (typeof(ClothID), costumesData [id].SaveStr);
        if (fit)
        {
            CharacterShow.instance.ChangeClothes(mCurrentShowID);
			//默认服装或解锁的服装自动保存（case：新解锁完服装界面切换人物,default初始化会保存默认服装）
			if(id == 0 || costumesData[id].IsLock == true)
			{
				CharacterShow.instance.SaveChange (2, mCurrentShowID);
			}
        }
        SwitchDress(id);
        if (save)
        {
            // Removes all bonuses this manager added before, then adds one for each attribute of
            // the new item, so bonuses never stack across outfits.
            TemporaryData.GetInstance().DecBouns(typeof(ClothesManager));
            if (id == 0)
            {
                curDressNum = 0;
            }
            else
            {
				for (int i = 0; i < costumeDressData[(ClothID)mCurrentDataID].attributeType.Count; i++) {		
					TemporaryData.GetInstance().AddBouns(costumeDressData[(ClothID)mCurrentDataID].attributeType[i], typeof(ClothesManager), costumeDressData[(ClothID)mCurrentDataID].attribute[i]);
				}
                curDressNum = id;
            }
        }
    }

}
