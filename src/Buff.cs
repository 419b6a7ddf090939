using UnityEngine;

/// <summary>
/// 增益/减益: one timed effect on a racer, kept and run by that racer's BuffMgr. param is the
/// effect's value as the skills hand it over: a speed for ADDSPEED, the part of the speed taken
/// away for SUBSPEED and DECEMAGIC, the part of those slowdowns ignored for SUBNEGATIVE, a shield
/// count for SHIELD and an OperateType name for the DISABLE buffs. MESSOPERATE only runs its clock
/// (MessfiledEffect shows it).
/// </summary>
public class Buff
{
    public BuffID id;
    public Character source;            //施加者，场景陷阱和服务器事件为null
    public Character target;            //承受者
    public float time;                  //持续时间
    public float passTime;              //已经过的时间
    public string param;                //参数
    public System.Action onSub;         //护盾被打掉一层时
    public System.Action<Buff> onFinish;//时间到时

    public Buff(Character source, Character target, BuffID id, float time, string param, System.Action onSub, System.Action<Buff> onFinish)
    {
        this.source = source;
        this.target = target;
        this.id = id;
        this.time = time;
        this.param = param;
        this.onSub = onSub;
        this.onFinish = onFinish;
        passTime = 0;
    }

    /// <summary>
    /// param as a number; 0 when it is missing or not a number.
    /// </summary>
    public float Value
    {
        get
        {
            float value;
            if (param != null && float.TryParse(param, out value))
            {
                return value;
            }
            return 0;
        }
    }

    public bool IsOver
    {
        get { return passTime >= time; }
    }

    /// <summary>
    /// The operation a DISABLE buff locks, from its param.
    /// </summary>
    public bool GetOperate(out OperateType operate)
    {
        operate = OperateType.JUMPONE;
        if (string.IsNullOrEmpty(param) || !System.Enum.IsDefined(typeof(OperateType), param))
        {
            return false;
        }
        operate = (OperateType)System.Enum.Parse(typeof(OperateType), param);
        return true;
    }

    /// <summary>
    /// Hooked to the racer's ShieldEvent while a SHIELD buff runs.
    /// </summary>
    public void OnShieldSub()
    {
        if (onSub != null)
        {
            onSub();
        }
    }
}
