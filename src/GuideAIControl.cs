using UnityEngine;
using System.Collections;

/// <summary>
/// 引导电脑: a guide race computer. It has no mind of its own: GuideInGameCtrl makes it jump
/// (through GetCharacter), use a skill and call its mount at the tutorial's markers. It only takes
/// its place when it crosses the finish.
/// </summary>
public class GuideAIControl : MonoBehaviour
{
    private Character character;
    private bool isFinish;

    void Awake()
    {
        character = GetComponent<Character>();
    }

    public Character GetCharacter()
    {
        if (character == null)
        {
            character = GetComponent<Character>();
        }
        return character;
    }

    /// <summary>
    /// 释放技能: the skill slot goes off now, or as soon as the racer can use it.
    /// </summary>
    public void SkillRelease(int skillID)
    {
        StartCoroutine("WaitSkillRelease", skillID);
    }

    IEnumerator WaitSkillRelease(int skillID)
    {
        while (!isFinish && !GetCharacter().ReleaseSkill(skillID, 1))
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// 释放坐骑: calls the mount, or its attack when already riding.
    /// </summary>
    public void PetRelease()
    {
        Character c = GetCharacter();
        if (!c.isMount)
        {
            c.ReleaseMount();
        }
        else if (!c.isMountAttack)
        {
            c.ReleaseMountAttack();
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Finish") && !isFinish)
        {
            isFinish = true;
            StopAllCoroutines();
            GetCharacter().GetRank(CharacterMessage.intance.GetRank(transform));
        }
    }
}
