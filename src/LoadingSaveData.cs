using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家存档. The player's save as the server sends it (KBECharacter, KBECostume, KBEMount, KBEMission,
/// KBEPlayer), or the defaults a new account starts from when the server has none; the deals send
/// each change back with the matching KBEMgr update.
/// The Set methods refill the collections in place, so a screen that keeps a reference to one sees
/// the new data; ClearData makes new ones for the next session.
/// </summary>
public class LoadingSaveData
{
    private static LoadingSaveData instance;

    /// <summary>角色, one entry for each of the five characters.</summary>
    public Dictionary<BaseCharacterID, RoleAttribute> roleDynamicData;
    /// <summary>坐骑, in slot order (the index is the mount's id).</summary>
    public List<MountData> mountData;
    /// <summary>坐骑蛋, in the order of the nest.</summary>
    public List<EggData> eggData;
    /// <summary>Owned costumes: a key with the value 1 is owned.</summary>
    public Dictionary<ClothID, int> costumeBodySaveData;
    public Dictionary<HeadAccessoryID, int> costumeHeadSaveData;
    public Dictionary<FaceAccessoryID, int> costumeFaceSaveData;
    public Dictionary<ExhaustAccessoryID, int> costumeExhaustSaveData;
    /// <summary>关卡进度, one entry for each practice level in order (unlocked, stars).</summary>
    public List<CheckPointAttribute> checkPointDynamicData;
    public DailyTaskSaveData dailyTaskSaveData;
    public GrowthTaskSaveData growthTaskSaveData;

    private LoadingSaveData()
    {
        ClearData();
    }

    public static LoadingSaveData GetInstance()
    {
        if (instance == null)
        {
            instance = new LoadingSaveData();
        }
        return instance;
    }

    /// <summary>
    /// Empties the save, as at the start of a session.
    /// </summary>
    public void ClearData()
    {
        roleDynamicData = new Dictionary<BaseCharacterID, RoleAttribute>();
        mountData = new List<MountData>();
        eggData = new List<EggData>();
        costumeBodySaveData = new Dictionary<ClothID, int>();
        costumeHeadSaveData = new Dictionary<HeadAccessoryID, int>();
        costumeFaceSaveData = new Dictionary<FaceAccessoryID, int>();
        costumeExhaustSaveData = new Dictionary<ExhaustAccessoryID, int>();
        checkPointDynamicData = new List<CheckPointAttribute>();
        dailyTaskSaveData = new DailyTaskSaveData();
        growthTaskSaveData = new GrowthTaskSaveData();
    }

    /// <summary>
    /// 删除数据: asks the server to clear the account and empties the local save.
    /// </summary>
    public void Delete()
    {
        if (KBEMgr.Instance.Player != null)
        {
            KBEMgr.Instance.Player.reqClearData();
        }
        ClearData();
    }

    #region 角色
    /// <summary>
    /// 新账号的角色: the five characters at level 1 in their own costumes, skills 1,1,1,1,0,0, and
    /// only the character at index (0-based, BaseCharacterID index + 1) unlocked and in use. Each is
    /// sent to the server so that the account keeps them.
    /// </summary>
    public void LoadingroleDynamicData(int index)
    {
        roleDynamicData.Clear();
        for (int i = 0; i < ConstItem.CharacterNum; i++)
        {
            RoleAttribute role = NewRole((BaseCharacterID)(i + 1));
            role.isUnlock = i == index;
            role.isBattle = i == index;
            roleDynamicData.Add(role.baseCharacterID, role);
            KBEMgr.Instance.reqUpdateCharacterInfo(i, role.ConvertToSavedDictionary());
        }
    }

    /// <summary>
    /// The server's characters, each a RoleAttribute string. A character the list leaves out gets
    /// the locked default.
    /// </summary>
    public void SetRole(List<object> characters)
    {
        roleDynamicData.Clear();
        for (int i = 0; i < characters.Count; i++)
        {
            RoleAttribute role = new RoleAttribute(characters[i].ToString());
            roleDynamicData[role.baseCharacterID] = role;
        }
        for (int i = 0; i < ConstItem.CharacterNum; i++)
        {
            if (!roleDynamicData.ContainsKey((BaseCharacterID)(i + 1)))
            {
                roleDynamicData.Add((BaseCharacterID)(i + 1), NewRole((BaseCharacterID)(i + 1)));
            }
        }
    }

    /// <summary>
    /// A locked level 1 character wearing its own costume ("BaseCharacterID" + "Base") and no exhaust.
    /// </summary>
    private RoleAttribute NewRole(BaseCharacterID id)
    {
        RoleAttribute role = new RoleAttribute();
        role.baseCharacterID = id;
        role.currentCloth = (ClothID)Enum.Parse(typeof(ClothID), id.ToString() + "Base");
        role.currentHead = (HeadAccessoryID)Enum.Parse(typeof(HeadAccessoryID), id.ToString() + "Base");
        role.currentFace = (FaceAccessoryID)Enum.Parse(typeof(FaceAccessoryID), id.ToString() + "Base");
        role.currentExhaust = ExhaustAccessoryID.None;
        role.buyEnable = true;
        return role;
    }
    #endregion

    #region 服装
    /// <summary>
    /// The server's costumes, each "type,id,info" as reqUpdateCostumeInfo sends them (type 0 hat,
    /// 1 face, 2 cloth, 3 exhaust; info 1 is owned).
    /// </summary>
    public void SetCostume(List<object> costumes)
    {
        costumeHeadSaveData.Clear();
        costumeFaceSaveData.Clear();
        costumeBodySaveData.Clear();
        costumeExhaustSaveData.Clear();
        for (int i = 0; i < costumes.Count; i++)
        {
            string[] strs = costumes[i].ToString().Split(',');
            int id = int.Parse(strs[1]);
            int info = int.Parse(strs[2]);
            switch (int.Parse(strs[0]))
            {
                case ConstItem.COSTUME_Head:
                    costumeHeadSaveData[(HeadAccessoryID)id] = info;
                    break;
                case ConstItem.COSTUME_Face:
                    costumeFaceSaveData[(FaceAccessoryID)id] = info;
                    break;
                case ConstItem.COSTUME_Body:
                    costumeBodySaveData[(ClothID)id] = info;
                    break;
                case ConstItem.COSTUME_Exhaust:
                    costumeExhaustSaveData[(ExhaustAccessoryID)id] = info;
                    break;
            }
        }
    }

    /// <summary>
    /// Sends one costume's saved value (type 0 hat, 1 face, 2 cloth, 3 exhaust) after the dressing
    /// room has changed it; a costume with no entry is sent as 0.
    /// </summary>
    public void CostumeDeal(int type, int id)
    {
        int info = 0;
        switch (type)
        {
            case ConstItem.COSTUME_Head:
                costumeHeadSaveData.TryGetValue((HeadAccessoryID)id, out info);
                break;
            case ConstItem.COSTUME_Face:
                costumeFaceSaveData.TryGetValue((FaceAccessoryID)id, out info);
                break;
            case ConstItem.COSTUME_Body:
                costumeBodySaveData.TryGetValue((ClothID)id, out info);
                break;
            case ConstItem.COSTUME_Exhaust:
                costumeExhaustSaveData.TryGetValue((ExhaustAccessoryID)id, out info);
                break;
        }
        KBEMgr.Instance.reqUpdateCostumeInfo(type, id, info);
    }
    #endregion

    #region 坐骑
    /// <summary>
    /// The server's mounts, each a MountData string ("id,mountId,level,skillLevel"), in slot order.
    /// </summary>
    public void SetMount(List<object> mounts)
    {
        mountData.Clear();
        for (int i = 0; i < mounts.Count; i++)
        {
            mountData.Add(new MountData(mounts[i].ToString()));
        }
    }

    /// <summary>
    /// Sends the mount in slot index after it has changed.
    /// </summary>
    public void MountDeal(int index)
    {
        KBEMgr.Instance.reqUpdateMountInfo(index, mountData[index].ConvertToSavedDictionary(), mountData[index]);
    }

    /// <summary>
    /// The server's nest: the eggs split by ';', each "quality,state,time" with time the end of
    /// hatching in seconds since 1970 (server time, as KBEMgr.NetTime).
    /// </summary>
    public void SetNest(string eggs)
    {
        eggData.Clear();
        foreach (string egg in eggs.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] strs = egg.Split(',');
            EggData data = new EggData();
            data.quality = int.Parse(strs[0]);
            data.state = int.Parse(strs[1]);
            data.time = Util_zh.GetTimer(long.Parse(strs[2]));
            eggData.Add(data);
        }
    }

    /// <summary>
    /// Sends the whole nest after an egg was added, removed or changed, in the form SetNest reads.
    /// </summary>
    public void NestDeal()
    {
        KBEMgr.Instance.reqUpdateMountEggs(ConvertNestToSavedString());
    }

    /// <summary>
    /// 把蛋存储为字符串. An egg whose time is not set is saved with the time 0.
    /// </summary>
    private string ConvertNestToSavedString()
    {
        List<string> eggs = new List<string>();
        for (int i = 0; i < eggData.Count; i++)
        {
            long time = 0;
            if (eggData[i].time > Util_zh.GetTimer(0))
            {
                time = Util_zh.GetTimestamp(eggData[i].time.ToUniversalTime());
            }
            eggs.Add(eggData[i].quality + "," + eggData[i].state + "," + time);
        }
        return string.Join(";", eggs.ToArray());
    }
    #endregion

    #region 关卡
    /// <summary>
    /// 新账号的关卡进度: the first level unlocked with no stars.
    /// </summary>
    public void LoadingFristCheckPointDynamicData()
    {
        checkPointDynamicData.Clear();
        checkPointDynamicData.Add(new CheckPointAttribute("1,0"));
    }

    /// <summary>
    /// The server's finished levels in order, each "unlock,stars" or a dictionary with the keys
    /// "1" (unlock) and "2" (stars).
    /// </summary>
    public void SetCheckLevel(List<object> missions)
    {
        checkPointDynamicData.Clear();
        for (int i = 0; i < missions.Count; i++)
        {
            Dictionary<string, object> dic = missions[i] as Dictionary<string, object>;
            if (dic != null)
            {
                checkPointDynamicData.Add(new CheckPointAttribute(dic));
            }
            else
            {
                checkPointDynamicData.Add(new CheckPointAttribute(missions[i].ToString()));
            }
        }
    }
    #endregion

    #region 任务
    /// <summary>
    /// 新账号的每日任务: every slot at 0, sent to the server.
    /// </summary>
    public void LoadingDailyTask()
    {
        dailyTaskSaveData = new DailyTaskSaveData();
        dailyTaskSaveData.UploadData();
    }

    public void SetDailyTask(string dailyTask)
    {
        dailyTaskSaveData = new DailyTaskSaveData(dailyTask);
    }

    /// <summary>
    /// 新账号的成长任务: every task at its first step with no progress, sent to the server.
    /// </summary>
    public void LoadingGrowthTask()
    {
        growthTaskSaveData = new GrowthTaskSaveData();
        GrowthTaskDeal();
    }

    /// <summary>
    /// The server's growth tasks, "ids/counters" (see GrowthTaskSaveData); the counters that follow
    /// the account, the characters and the mounts are brought up to date as it is read.
    /// </summary>
    public void SetGrowthTask(string growTask)
    {
        growthTaskSaveData = new GrowthTaskSaveData(growTask);
        // The constructor's updates were sent while the old tasks were still in place, so the
        // tasks as read are sent once more.
        GrowthTaskDeal();
    }

    /// <summary>
    /// Sends the growth tasks as task info 1 (the growth half of onTaskInfo).
    /// </summary>
    public void GrowthTaskDeal()
    {
        KBEMgr.Instance.reqUpdateTaskInfo(1, growthTaskSaveData.ConvertToSavedDictionary());
    }
    #endregion
}
