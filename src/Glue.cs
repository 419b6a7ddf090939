using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 胶水: a sticky patch on the track. A racer running through it is slowed towards GetSpeed (less
/// by its slowdown resistance) until it gets out. A patch laid by a racer's skill never slows that
/// racer and dries up after lastTime seconds; one that is part of the map stays.
/// </summary>
public class Glue : SkillManager
{
    public float speed = 2f;        //胶水中的速度
    public float lastTime = 8f;     //技能释放的持续时间

    public float GetSpeed
    {
        get { return speed; }
    }

    public override void Fire()
    {
        StopCoroutine("Disappear");
        StartCoroutine("Disappear");
    }

    /// <summary>
    /// Everyone but the racer that laid the patch.
    /// </summary>
    public bool Check(Transform value)
    {
        return conjure == null || value != conjure;
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds(lastTime);
        CacheCollider.enabled = false;
        yield return 0;
        Destroy(CacheGameObject);
    }
}
