/*
 * Holds the current role ID and level as observable values. Each setter dispatches a
 * ValueUpdateEvent keyed "RoleID" or "Level", carrying the old and new values, but only when the
 * value actually changes.
 */
using UnityEngine;

/// <summary>
/// 修改角色数据消息
/// </summary>
public class RoleDataMoleMgr : BaseModel
{
    private BaseCharacterID roleID;

    private int level;

    public BaseCharacterID RoleID
    {
        get
        {
            return roleID;
        }
        set
        {
            if (this.roleID != value)
            {
                ValueUpdateEventArgs args = new ValueUpdateEventArgs();
                args.key = "RoleID";
                args.oldValue = this.roleID;
                args.newValue = value;
                // The field is written before dispatch, so listeners reading the property see the
                // new value.
                this.roleID = value;

                this.DispatchValueUpdateEvent(args);
            }
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            if (this.level != value)
            {
                ValueUpdateEventArgs args = new ValueUpdateEventArgs();
                args.key = "Level";
                args.oldValue = this.level;
                args.newValue = value;
                this.level = value;

                this.DispatchValueUpdateEvent(args);
            }
        }
    }
}
