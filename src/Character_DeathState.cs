/*
 * Singleton state for a crash death. Entering it stops the RunFast child's particle effect,
 * records DeathState on the character and then starts the character's death sequence. Update, exit
 * and messages do nothing.
 */
using UnityEngine;
/// <summary>
/// 撞死
/// </summary>
public class Character_DeathState : State<Character> 
{
    private static Character_DeathState instance;
    public static Character_DeathState Instance()
    {
        if (instance == null)
        {
            instance = new Character_DeathState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        // Enter needs a direct child named RunFast with a ParticleSystem; without one this line
        // throws and DeathBegin is never reached.
        Entity.transform.FindChild("RunFast").GetComponent<ParticleSystem>().Stop();
        Entity.ChangeState(StateName.DeathState);
        Entity.DeathBegin();
    }

    public override void Execute(Character Entity)
    {
        
    }

    public override void Exit(Character Entity)
    {

    }
    public override bool OnMessage(Character Entity, Telegram telegram)
    {
        return false;
    }
}
