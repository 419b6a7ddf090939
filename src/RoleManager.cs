using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色数据管理器
/// </summary>
public class RoleManager : MonoBehaviour
{
    // 角色数据组
    private List<RoleDataManager> roleData;

    // 角色属性
    private RoleAttribute roleAttribute;

    //角色数据更新
    private RoleDataMoleMgr       roleDataModelMgr;

    //是新是否有实例化
    private bool isHasIntance;

    // 初始化
    private void Start()
    {
        isHasIntance = false;
        roleDataModelMgr = ModelMgr.GetInstance().GetModel<RoleDataMoleMgr>();

        roleDataModelMgr.ValueUpdateEvent += OnValueUpdateEventArgs;

    }

    /// <summary>
    /// 处理角色数据信息
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="valueUpdateEventArgs"></param>
    private void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs valueUpdateEventArgs)
    {
        if (valueUpdateEventArgs.key == "RoleID")
        {
            RoleIDChanage((BaseCharacterID)valueUpdateEventArgs.oldValue, (BaseCharacterID)valueUpdateEventArgs.newValue);
        }
        if (valueUpdateEventArgs.key == "Level")
        {
            LevelChange((int)valueUpdateEventArgs.oldValue, (int)valueUpdateEventArgs.newValue);
        }
    }
    /// <summary>
    /// 角色更新 
    /// </summary>
    /// <param name="oldValue"></param>
    /// <param name="newValue"></param>
    private void RoleIDChanage(BaseCharacterID oldValue,BaseCharacterID newValue)
    {
        // The first change has no earlier attribute to save, so write-back starts only from the
        // second switch.
        if (isHasIntance)
        {
            //写回存档数据
            LoadingSaveData.GetInstance().roleDynamicData[oldValue] = roleAttribute;
        }
        else
        {
            isHasIntance = true;
        }

        //解析数据
        roleAttribute = new RoleAttribute(LoadingSaveData.GetInstance().roleDynamicData[newValue]);

        //加载数据
        roleData = Singleton<LoadingResources>.Instance.roleSaveData[newValue].roleData;
        
        UIShowManager.OnTriggerRoleEvent(roleAttribute);

        // Setting Level raises LevelChange only if the level differs from the stored one, so a new
        // role at the same level refreshes its level data directly.
        if (roleDataModelMgr.Level == roleAttribute.level)
        {
            LevelChange(roleAttribute.level, roleAttribute.level);
        }
        roleDataModelMgr.Level = roleAttribute.level;
    }

    /// <summary>
    /// 等级变化
    /// </summary>
    /// <param name="oldValue"></param>
    /// <param name="newValue"></param>
    private void LevelChange(int oldValue, int newValue)
    {
        // The level is used directly as the list index, so it must lie in 0..Count-1 of the
        // selected role's rows.
        UIShowManager.OnTriggerRoleLevelEvent(roleData[newValue]);
    }

    private void GetLevelData()
    {

    }
}
