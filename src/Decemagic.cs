using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 减速毒雾: a poison cloud the caster leaves on the track. Every rival inside it is slowed by
/// subSpeed (a DECEMAGIC buff that Character adds while it stays in and removes when it leaves);
/// the caster passes through freely. The cloud lasts lastTime seconds, then goes back to its pool.
/// skillParam, when given, holds subSpeed and lastTime in that order.
/// </summary>
public class Decemagic : SkillManager
{
    public string subSpeed = "0.5";     //减速比例
    public float lastTime = 5f;         //持续时间

    public override void Init(Transform owner, Transform target, List<string> skillParam = null, string extraParam = null)
    {
        base.Init(owner, target, skillParam, extraParam);
        if (this.skillParam != null && this.skillParam.Count >= 2)
        {
            subSpeed = this.skillParam[0];
            lastTime = float.Parse(this.skillParam[1]);
        }
    }

    public override void Fire()
    {
        CacheTransform.position = conjure.position;
        CacheCollider.enabled = true;
        StopCoroutine("Disappear");
        StartCoroutine("Disappear");
    }

    /// <summary>
    /// Only rivals are slowed.
    /// </summary>
    public bool Check(Transform value)
    {
        return value != conjure;
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds(lastTime);
        // The collider goes first so racers inside register leaving the cloud.
        CacheCollider.enabled = false;
        yield return 0;
        MonoSingleton<AssembleModel>.Instance.Despawn(CacheTransform, "prefabs");
    }
}
