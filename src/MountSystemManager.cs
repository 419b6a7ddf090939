using System;
using System.Collections.Generic;

/// <summary>
/// 坐骑系统. The player's mounts and eggs as the pet and egg pages change them: the mounts' table rows
/// by their saved level, adding, selling and raising mounts, and buying, hatching and opening eggs.
/// Every change goes into LoadingSaveData and is sent to the server at once (MountDeal, NestDeal).
/// </summary>
public class MountSystemManager
{
    public static MountSystemManager instance = new MountSystemManager();

    /// <summary>
    /// Hours an egg takes to hatch, by EggQuality (C, B, A). The tables hold no hatching time, so
    /// these are the client's own.
    /// </summary>
    private static readonly int[] hatchHours = { 1, 2, 4 };

    // Egg states as the egg page shows them.
    private const int EGG_WAITING = 1;
    private const int EGG_HATCHING = 2;

    private List<MountData> Mounts
    {
        get { return LoadingSaveData.GetInstance().mountData; }
    }

    private List<EggData> Eggs
    {
        get { return LoadingSaveData.GetInstance().eggData; }
    }

    #region 坐骑
    /// <summary>The saved mount in slot index.</summary>
    public MountData GetMountData(int index)
    {
        return Mounts[index];
    }

    /// <summary>The highest level of the mount in slot index: the number of its table rows.</summary>
    public int GetMountMaxLevel(int index)
    {
        return GetLevels(index).Count;
    }

    /// <summary>The table row of the mount in slot index at its saved level.</summary>
    public MountBean GetMountConfigureData(int index)
    {
        return GetLevels(index)[Mounts[index].level - 1];
    }

    /// <summary>The table row of the level after the saved one; null at the highest level.</summary>
    public MountBean GetMountNextConfigureData(int index)
    {
        List<MountBean> levels = GetLevels(index);
        int next = Mounts[index].level;
        return next < levels.Count ? levels[next] : null;
    }

    /// <summary>The name and id of the mount in slot index.</summary>
    public MountInfo GetMountInfoData(int index)
    {
        return Singleton<LoadingResources>.Instance.MountInfoData[Mounts[index].mountId];
    }

    /// <summary>
    /// A new level 1 mount of that kind in the next free slot (the end of the list).
    /// </summary>
    public void AddOneMount(MOUNTID mountId)
    {
        MountData data = new MountData();
        data.id = Mounts.Count;
        data.mountId = mountId;
        data.level = 1;
        data.skillLevel = 1;
        Mounts.Add(data);
        LoadingSaveData.GetInstance().MountDeal(data.id);
    }

    /// <summary>
    /// Takes the mount in slot index away. The later mounts move down a slot and are sent again in
    /// their new slots, and the last slot, now free, is sent empty.
    /// </summary>
    public void SellOneMount(int index)
    {
        int lastSlot = Mounts.Count - 1;
        Mounts.RemoveAt(index);
        for (int i = index; i < Mounts.Count; i++)
        {
            Mounts[i].id = i;
            LoadingSaveData.GetInstance().MountDeal(i);
        }
        KBEMgr.Instance.reqUpdateMountInfo(lastSlot, string.Empty);
    }

    /// <summary>
    /// Raises the mount in slot index one level, up to its highest.
    /// </summary>
    public void MountLevelUp(int index)
    {
        if (Mounts[index].level >= GetMountMaxLevel(index))
        {
            Debuger.LogWarning("MountSystemManager: mount " + index + " is at its highest level");
            return;
        }
        Mounts[index].level++;
        LoadingSaveData.GetInstance().MountDeal(index);
    }

    private List<MountBean> GetLevels(int index)
    {
        return Singleton<LoadingResources>.Instance.mountSaveData[Mounts[index].mountId].mountLevel;
    }
    #endregion

    #region 坐骑蛋
    /// <summary>
    /// A new egg of that quality (an EggQuality value) at the end of the nest, waiting to hatch.
    /// </summary>
    public void BuyOneEgg(int quality)
    {
        EggData egg = new EggData();
        egg.quality = quality;
        egg.state = EGG_WAITING;
        Eggs.Add(egg);
        LoadingSaveData.GetInstance().NestDeal();
    }

    /// <summary>
    /// Takes the egg at index out of the nest (it was opened); the later eggs move down.
    /// </summary>
    public void SellOneEgg(int index)
    {
        Eggs.RemoveAt(index);
        LoadingSaveData.GetInstance().NestDeal();
    }

    /// <summary>
    /// Sets the state of egg eggNum (1 waiting, 2 hatching, 3 ready to open); an egg that starts
    /// hatching keeps the end a full hatching time from now, which the egg page read as it started
    /// it (EggData.time of a waiting egg).
    /// </summary>
    public void SetEggState(int eggNum, int state)
    {
        EggData egg = Eggs[eggNum];
        if (state == EGG_HATCHING && egg.state != EGG_HATCHING)
        {
            egg.time = HatchEndTime(egg.quality);
        }
        egg.state = state;
        LoadingSaveData.GetInstance().NestDeal();
    }

    /// <summary>When an egg of that quality, hatching from now (server time), is done.</summary>
    public DateTime HatchEndTime(int quality)
    {
        int hours = hatchHours[Math.Max(0, Math.Min(quality, hatchHours.Length - 1))];
        return Util_zh.GetTimer(KBEMgr.Instance.NetTime).AddHours(hours);
    }
    #endregion
}
