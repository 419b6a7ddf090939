/// <summary>
/// 界面显示事件: tells the screens which character RoleManager switched to and the table row of its
/// new level.
/// </summary>
public static class UIShowManager
{
    public delegate void RoleEventHandler(RoleAttribute roleAttribute);
    public delegate void RoleLevelEventHandler(RoleDataManager roleData);

    /// <summary>Raised with the saved attributes of the character switched to.</summary>
    public static event RoleEventHandler RoleEvent;
    /// <summary>Raised with the role table row of the character's level.</summary>
    public static event RoleLevelEventHandler RoleLevelEvent;

    public static void OnTriggerRoleEvent(RoleAttribute roleAttribute)
    {
        if (RoleEvent != null)
        {
            RoleEvent(roleAttribute);
        }
    }

    public static void OnTriggerRoleLevelEvent(RoleDataManager roleData)
    {
        if (RoleLevelEvent != null)
        {
            RoleLevelEvent(roleData);
        }
    }
}
