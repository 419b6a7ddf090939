using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 增益管理: the timed effects on one racer (Character.mBuffMgr). Adding or removing a buff works
/// the racer's speed, shields and locked operations out again from every buff still running;
/// Character.Update calls Update each frame to run the clocks.
/// </summary>
public class BuffMgr
{
    private Character character;
    private List<Buff> buffs = new List<Buff>();

    public BuffMgr(Character character)
    {
        this.character = character;
    }

    /// <summary>
    /// 添加buff. The same buff again from the same source (a racer standing in a poison cloud gets
    /// it every frame) restarts its clock and takes the new values, and returns null; a new buff is
    /// returned.
    /// </summary>
    public Buff AddBuff(Character source, BuffID id, float time, string param = null, System.Action onSub = null, System.Action<Buff> onFinish = null)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            Buff old = buffs[i];
            if (old.id == id && old.source == source)
            {
                old.passTime = 0;
                old.time = time;
                old.onSub = onSub;
                old.onFinish = onFinish;
                if (old.param != param)
                {
                    if (id == BuffID.SHIELD)
                    {
                        character.ShieldNum = (int)ParseValue(param);
                    }
                    old.param = param;
                    Apply();
                }
                return null;
            }
        }

        Buff buff = new Buff(source, character, id, time, param, onSub, onFinish);
        buffs.Add(buff);
        if (id == BuffID.SHIELD)
        {
            character.ShieldEvent += buff.OnShieldSub;
            character.ShieldNum = character.ShieldNum + (int)buff.Value;
        }
        Apply();
        return buff;
    }

    /// <summary>
    /// 移除buff: ends every buff of this kind at once (its finish callback is not called).
    /// </summary>
    public void RemoveBuffID(BuffID id)
    {
        bool removed = false;
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            if (buffs[i].id == id)
            {
                Buff buff = buffs[i];
                buffs.RemoveAt(i);
                End(buff);
                removed = true;
            }
        }
        if (removed)
        {
            Apply();
        }
    }

    /// <summary>
    /// Runs the clocks; a buff whose time is up ends and then calls its finish callback.
    /// </summary>
    public void Update()
    {
        if (buffs.Count == 0)
        {
            return;
        }
        List<Buff> over = null;
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            Buff buff = buffs[i];
            buff.passTime += Time.deltaTime;
            if (buff.IsOver)
            {
                buffs.RemoveAt(i);
                End(buff);
                if (over == null)
                {
                    over = new List<Buff>();
                }
                over.Add(buff);
            }
        }
        if (over != null)
        {
            Apply();
            for (int i = 0; i < over.Count; i++)
            {
                if (over[i].onFinish != null)
                {
                    over[i].onFinish(over[i]);
                }
            }
        }
    }

    /// <summary>
    /// A shield buff takes its hook off, and the shields go when it was the last one.
    /// </summary>
    private void End(Buff buff)
    {
        if (buff.id == BuffID.SHIELD)
        {
            character.ShieldEvent -= buff.OnShieldSub;
            if (!Has(BuffID.SHIELD))
            {
                character.ShieldNum = 0;
            }
        }
    }

    private bool Has(BuffID id)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The speed from every buff: the ADDSPEED values add up; each SUBSPEED or DECEMAGIC takes its
    /// part of the speed away, less the strongest SUBNEGATIVE's part (0.3 against a slowdown of
    /// 0.5 leaves 0.35). The DISABLE buffs lock their operations while any of them runs.
    /// </summary>
    private void Apply()
    {
        float add = 0;
        float reduce = 0;
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].id == BuffID.ADDSPEED)
            {
                add += buffs[i].Value;
            }
            else if (buffs[i].id == BuffID.SUBNEGATIVE)
            {
                reduce = Mathf.Max(reduce, buffs[i].Value);
            }
        }
        reduce = Mathf.Clamp01(reduce);
        float sub = 1;
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].id == BuffID.SUBSPEED || buffs[i].id == BuffID.DECEMAGIC)
            {
                sub *= 1f - Mathf.Clamp01(buffs[i].Value * (1f - reduce));
            }
        }
        // Character sets the speed target again on every write, so it is only written on a change.
        if (character.AddBuffSpeed != add)
        {
            character.AddBuffSpeed = add;
        }
        if (character.SubBuffSpeed != sub)
        {
            character.SubBuffSpeed = sub;
        }

        bool jumpOne = true, jumpTwo = true, skillOne = true, skillTwo = true;
        for (int i = 0; i < buffs.Count; i++)
        {
            Buff buff = buffs[i];
            OperateType operate;
            if ((buff.id == BuffID.DISABLEJUMPONE || buff.id == BuffID.DISABLEJUMPTWO || buff.id == BuffID.DISABLESKILLONE || buff.id == BuffID.DISABLESKILLTWO)
                && buff.GetOperate(out operate))
            {
                switch (operate)
                {
                    case OperateType.JUMPONE: jumpOne = false; break;
                    case OperateType.JUMPTWO: jumpTwo = false; break;
                    case OperateType.SKILLONE: skillOne = false; break;
                    case OperateType.SKILLTWO: skillTwo = false; break;
                }
            }
        }
        character.ApplyBuffOperateChange(OperateType.JUMPONE, jumpOne);
        character.ApplyBuffOperateChange(OperateType.JUMPTWO, jumpTwo);
        character.ApplyBuffOperateChange(OperateType.SKILLONE, skillOne);
        character.ApplyBuffOperateChange(OperateType.SKILLTWO, skillTwo);
    }

    private float ParseValue(string param)
    {
        float value;
        if (param != null && float.TryParse(param, out value))
        {
            return value;
        }
        return 0;
    }
}
