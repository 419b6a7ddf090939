using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 花之药水: a potion puddle. The racer that poured it (and anyone, for a puddle that is part of the
/// map) runs through it faster by SpeedUp; a rival is slowed by SpeedDown (a DECEMAGIC buff) while
/// inside. A poured puddle lasts lastTime seconds.
/// </summary>
public class Potion_flower : SkillManager
{
    public string SpeedDown = "0.3";    //对手减速比例
    public float SpeedUp = 2f;          //加速
    public float lastTime = 8f;         //持续时间

    public override void Fire()
    {
        StopCoroutine("Disappear");
        StartCoroutine("Disappear");
    }

    /// <summary>
    /// True for a rival of the racer that poured it: that one is slowed, the rest sped up.
    /// </summary>
    public bool Check(Transform value)
    {
        return conjure != null && value != conjure;
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds(lastTime);
        CacheCollider.enabled = false;
        yield return 0;
        Destroy(CacheGameObject);
    }
}
