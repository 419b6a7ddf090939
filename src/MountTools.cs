using UnityEngine;
using System.Reflection;

/// <summary>
/// 坐骑工具: sits on a mount prefab beside its controller (a MountBaseBehavior such as AlpacaCrol).
/// The rider's Character spawns the mount from its pool, gives it the level row (mountData) and the
/// skill level, and through this starts the ride (Initial) and the mount's skill (Attack).
/// </summary>
public class MountTools : MonoBehaviour
{
    public MountBean mountData;     //坐骑等级数据
    public int skillLevel;          //坐骑技能等级

    private MountBaseBehavior mount;

    void Awake()
    {
        mount = GetComponent<MountBaseBehavior>();
        if (mount != null)
        {
            // The controller reads its data and art through these; a prefab without them set gets
            // them here.
            if (mount.mountTools == null)
            {
                mount.mountTools = this;
            }
            if (mount.mountScriptLWF == null)
            {
                mount.mountScriptLWF = GetComponentInChildren<MountScriptLWF>();
            }
        }
    }

    /// <summary>
    /// 开始骑乘.
    /// </summary>
    public void Initial()
    {
        CallMount("Initial");
    }

    /// <summary>
    /// 坐骑技能.
    /// </summary>
    public void Attack()
    {
        CallMount("ReleaseAttack");
    }

    /// <summary>
    /// The controller's ride steps are its own (protected); they are reached by name, the way a
    /// message reaches a component, on the controller alone.
    /// </summary>
    private void CallMount(string step)
    {
        if (mount == null)
        {
            mount = GetComponent<MountBaseBehavior>();
        }
        if (mount == null)
        {
            Debuger.LogError("MountTools: no mount controller on " + name);
            return;
        }
        MethodInfo method = typeof(MountBaseBehavior).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic);
        method.Invoke(mount, null);
    }
}
