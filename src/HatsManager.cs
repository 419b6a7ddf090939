/*
 * Drives the hat page of the dressing screen. Item slot 0 is the current character's base hat, and
 * slot i (i ≥ 1) is dressIDs[i - 1], filled from the costume table in its enumeration order.
 * Clicking a slot previews the hat and opens the info or buy panel through DressSceneManager.
 * Buying or claiming a hat writes value 1 into the save dictionary and reports it to
 * LoadingSaveData. ChangeDress is the central step: it updates the shown model, moves the
 * selection cursor through SwitchDress, swaps the stat bonuses in TemporaryData and records
 * curDressNum, which CheckOwn and CheckSaveData later read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 头饰管理器
/// </summary>
public class HatsManager : DressMgrBase
{
    /// <summary>
    /// 头饰解锁情况
    /// </summary>
    private Dictionary<HeadAccessoryID, int> costumeDressSaveData;
    /// <summary>
    /// 头饰资源表
    /// </summary>
    private Dictionary<HeadAccessoryID, CostumeHeadData> costumeDressData;
    /// <summary>
    /// 时装id列表
    /// </summary>
    public HeadAccessoryID[] dressIDs;

    /// <summary>
    /// Static handle set in Awake, so the last HatsManager to wake is the one every caller reaches.
    /// </summary>
    public static HatsManager instance;

    /// <summary>
    /// Hat id last passed to ChangeDress with fit set; SwitchDress compares against it to decide
    /// whether its argument is an id or a slot index.
    /// </summary>
    private int ChooseID;

    void Awake()
    {
        instance = this;

        costumeDressSaveData = LoadingSaveData.GetInstance().costumeHeadSaveData;
        costumeDressData = Singleton<LoadingResources>.Instance.costumeHeadData;

        dressIDs = new HeadAccessoryID[costumeDressData.Count];
        // One slot more than the table holds, for the base hat at slot 0; with 8 table entries
        // there are 9 slots.
        dressCount = costumeDressData.Count + 1;

        CreateItem();
    }

    /// <summary>
    ///  检查保存资源是否拥有
    /// </summary>
    protected override bool CheckOwn()
    {
        // Slot 0 always counts as owned. Any other slot is owned only when its save value is
        // exactly 1, so a key stored with another value fails here.
        if (curDressNum == 0 || (curDressNum > 0 && costumeDressSaveData.ContainsKey(dressIDs[curDressNum - 1])
            && costumeDressSaveData[dressIDs[curDressNum - 1]] == 1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查并保存换装，更改数据
    /// </summary>
    protected override void CheckSaveData()
    {
        ownDressNum = curDressNum;

        #region---

        if (curDressNum > 0)
        {
            // The per-character table is always written; the active table is written only when the
            // shown character is the one in use.
            GlobalData.DressIDOfAllArr[(int)dressType, CharacterShow.instance.CurShowEleNum] = (int)dressIDs[curDressNum - 1];
            if (CharacterShow.instance.isUseCurEle)
            {
                GlobalData.DressIDArr[(int)dressType] = (int)dressIDs[curDressNum - 1];
            }
        }
        else
        {
            // CurShowEleNum 0–4 map to roles 1–5 for the base hat lookup, and 5 or above fall back
            // to id 0. For example, CurShowEleNum 2 asks GetRoleDressID for role 3.
            int baseID = CharacterShow.instance.CurShowEleNum < 5 ? GetRoleDressID(CharacterShow.instance.CurShowEleNum + 1) : 0;
            GlobalData.DressIDOfAllArr[(int)dressType, CharacterShow.instance.CurShowEleNum] = baseID;
            if (CharacterShow.instance.isUseCurEle)
            {
                GlobalData.DressIDArr[(int)dressType] = baseID;
            }
        }
        #endregion
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    protected override void SetData()
    {
        int i = 1;

        foreach (var addHPAccessoriesData in costumeDressData)
        {
            // Slot i is paired with dressIDs[i - 1], which is the mapping every other method
            // relies on.
            dressIDs[i - 1] = addHPAccessoriesData.Key;
            itemArr[i].dressName = costumeDressData[addHPAccessoriesData.Key].name;
            // Lock state depends only on key presence, unlike CheckOwn, which also requires the
            // value 1.
            itemArr[i].isLock = !costumeDressSaveData.ContainsKey(addHPAccessoriesData.Key);
            itemArr[i].sex = DressSex.Commen;
            i++;
        }
    }

    /// <summary>
    /// 按钮回调
    /// </summary>
    public override void DressBtnClick(int dressIndex, bool isSuit = true, int suitNum = 3)
    {
        UISoundMgr.instance.PlayerBtnSound();

        if (dressIndex == 0)
        {
            if (CharacterShow.instance.CurShowEleNum < 5)
            {
                ChangeDress(GetRoleDressID(CharacterShow.instance.CurShowEleNum + 1), true, true);
            }
            else
            {
                ChangeDress(0, true, true);
            }
            // The base slot borrows its pricing fields from the first table entry, dressIDs[0],
            // shows a fixed name with empty intro and attribute text, and passes false as the
            // final flag.
            DressSceneManager.instance.ShowClothesInfo(costumeDressData[dressIDs[0]].GetType, costumeDressData[dressIDs[0]].currencyType,
                costumeDressData[dressIDs[0]].currencyNumber, "Hat_" + dressIndex, "默认帽子", string.Empty, string.Empty,
                new DressSceneManager.BuyClothes(UnLockItem), dressIndex, false, 3);
        }
        else
        {
            ChangeDress((int)dressIDs[dressIndex - 1], true, true);
            // The final flag passed to ShowClothesInfo is false for an owned hat (save value 1)
            // and true otherwise.
            if (costumeDressSaveData.ContainsKey(dressIDs[dressIndex - 1]) && costumeDressSaveData[dressIDs[dressIndex - 1]] == 1)
            {
                DressSceneManager.instance.ShowClothesInfo(costumeDressData[dressIDs[dressIndex - 1]].GetType, costumeDressData[dressIDs[dressIndex - 1]].currencyType,
                    costumeDressData[dressIDs[dressIndex - 1]].currencyNumber, "Hat_" + dressIndex, costumeDressData[dressIDs[dressIndex - 1]].name,
                    costumeDressData[dressIDs[dressIndex - 1]].introduce, costumeDressData[dressIDs[dressIndex - 1]].attributeTypeStr,
                    new DressSceneManager.BuyClothes(UnLockItem), dressIndex, false, 3);
            }
            else
            {
                DressSceneManager.instance.ShowClothesInfo(costumeDressData[dressIDs[dressIndex - 1]].GetType, costumeDressData[dressIDs[dressIndex - 1]].currencyType,
                    costumeDressData[dressIDs[dressIndex - 1]].currencyNumber, "Hat_" + dressIndex, costumeDressData[dressIDs[dressIndex - 1]].name,
                    costumeDressData[dressIDs[dressIndex - 1]].introduce, costumeDressData[dressIDs[dressIndex - 1]].attributeTypeStr,
                    new DressSceneManager.BuyClothes(UnLockItem), dressIndex, true, 3);
            }
        }
    }

    /// <summary>
    /// 购买时装回调
    /// </summary>
    protected override void UnLockItem(int index)
    {
        if (costumeDressSaveData.ContainsKey(dressIDs[index - 1]))
        {
            costumeDressSaveData[dressIDs[index - 1]] = 1;
        }
        else
        {
            costumeDressSaveData.Add(dressIDs[index - 1], 1);
        }

        LoadingSaveData.GetInstance().CostumeDeal(0, (int)dressIDs[index - 1]);

        // Reports the unlock with the hat id as text, a quantity of 1 and the table's currency
        // amount.
        MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(dressIDs[index - 1].ToString(), 1, costumeDressData[dressIDs[index - 1]].currencyNumber);

        // The bought hat is worn at once and its bonuses are applied through ChangeDress.
        ChangeDress((int)dressIDs[index - 1], true, true);

        itemArr[index].isLock = false;

        UnLockParticle(index);
    }

    /// <summary>
    /// 领取时装
    /// </summary>
    public override void GetItem(int index)
    {
        // Same recording steps as UnLockItem, but without wearing the hat or playing the unlock
        // particle.
        if (costumeDressSaveData.ContainsKey(dressIDs[index - 1]))
        {
            costumeDressSaveData[dressIDs[index - 1]] = 1;
        }
        else
        {
            costumeDressSaveData.Add(dressIDs[index - 1], 1);
        }

        LoadingSaveData.GetInstance().CostumeDeal(0, (int)dressIDs[index - 1]);

        MonoSingleton<LORVOTEC>.Instance.Collector.OnPurchase(dressIDs[index - 1].ToString(), 1, costumeDressData[dressIDs[index - 1]].currencyNumber);

        itemArr[index].isLock = false;
    }

    protected override int GetRoleDressID(int roleID)
    {
        BaseCharacterID baseCharacterID = (BaseCharacterID)roleID;
        // Builds the enum name from the role's name plus "Base". Enum.Parse throws
        // ArgumentException if HeadAccessoryID has no member with that name.
        return (int)Enum.Parse(typeof(HeadAccessoryID), baseCharacterID.ToString() + "Base");
    }

    /// <summary>
    /// 更换帽子回调
    /// </summary>
    /// <param name="id">新的帽子id</param>
    protected override void ChangeDress(int id, bool save, bool fit = true)
    {
        int baseID = CharacterShow.instance.CurShowEleNum < 5 ? GetRoleDressID(CharacterShow.instance.CurShowEleNum + 1) : 0;
        if (fit)
        {
            CharacterShow.instance.ChangeHats(id);
            // Only the base hat or an owned hat is saved on the character, so previewing a locked
            // hat does not persist it.
            if (id == baseID ||
                costumeDressSaveData.ContainsKey((HeadAccessoryID)id) && costumeDressSaveData[(HeadAccessoryID)id] == 1)
            {
                CharacterShow.instance.SaveChange(0, id);
            }
            ChooseID = id;
            if (id != baseID && id != 0)
            {
                SwitchDress(id);
            }
            else
            {
                SwitchDress(0);
            }
        }
        if (save)
        {
            // Every bonus filed under this type is cleared first, so the previous hat's stats
            // never stack with the new one.
            TemporaryData.GetInstance().DecBouns(typeof(HatsManager));
            if (id != baseID && id != 0)
            {
                // attributeType and attribute are parallel lists, read at the same index.
                for (int i = 0; i < costumeDressData[(HeadAccessoryID)id].attributeType.Count; i++)
                {
                    TemporaryData.GetInstance().AddBouns(costumeDressData[(HeadAccessoryID)id].attributeType[i], typeof(HatsManager),
                        costumeDressData[(HeadAccessoryID)id].attribute[i]);
                }
                // Stores the 1-based slot number, or -1 if the id is not in the table.
                curDressNum = GetIdsIndex(id);
            }
            else
            {
                curDressNum = 0;
            }
        }
    }

    /// <summary>
    /// 通过值获取在列表中的下标，基础帽子不在列表中
    /// </summary>
    private int GetIdsIndex(int value)
    {
        // Returns a 1-based slot number, or -1 when the value is absent. If the value appears more
        // than once, the last match wins.
        int dIndex = -1;
        for (int i = 0; i < dressIDs.Length; i++)
        {
            if ((int)dressIDs[i] == value)
            {
                dIndex = i + 1;
            }
        }
        return dIndex;
    }

    /// <summary>
    /// 切换中间图回调
    /// </summary>
    /// <param name="NextDressNum">要变到的帽子编号</param>
    protected override void SwitchDress(int NextDressNum)
    {
        // Turns a table id into its slot index unless ChooseID exceeds the value by exactly 10.
        // When called from ChangeDress, ChooseID equals the id, so the conversion happens.
        if (costumeDressData.ContainsKey((HeadAccessoryID)NextDressNum) && ChooseID - NextDressNum != 10)
        {
            NextDressNum = GetIdsIndex(NextDressNum);
        }

        btnBGCursor.SetParent(itemArr[NextDressNum].transform);
        // Parents the cursor to the chosen slot and sets its local z to -0.01, just in front of
        // the slot.
        btnBGCursor.localPosition = Vector3.back * 0.01f;

        // The preview sprite is refreshed only while this manager's panel is the one showing.
        if (DressSceneManager.instance.curPanelNum == (int)dressType)
            DressSceneManager.instance.ShowDressSprite(itemArr[NextDressNum].transform.FindChild("Img").GetComponent<tk2dSprite>().CurrentSprite.name);
    }
}
