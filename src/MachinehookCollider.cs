/*
 * Hit detector for the hook. The first character it touches other than the caster gets one GoBack
 * hit report carrying the caster's position, this collider's library id and the skill level, and
 * CauseDamage retracts the owning hook.
 */
using UnityEngine;

public class MachinehookCollider : SkillManager
{
    public Machinehook hook;
    public int level;
    private bool istrigger;
    private int OnlyID;

    void Start()
    {
        istrigger = true;
        OnlyID = CharacterMessage.intance.skillLibrary.Count+1;
        CharacterMessage.intance.skillLibrary.Add(OnlyID, CacheGameObject);
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag("character") && conjure != null && collision.transform != conjure && istrigger)
        {
            istrigger = false;
            collision.GetComponent<Character>().Heart_NetWorkDone(HeartStyle.GoBack, conjure.position.x, conjure.position.y, OnlyID, level);
        }
    }

    public override void CauseDamage()
    {
        hook.GoBack();
    }
}
