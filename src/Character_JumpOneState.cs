/*
 * Singleton first-jump state. Entering records JumpOnceState and requests the jump animation with
 * isJumpSecond false, which is the only difference from the second-jump state. The other callbacks
 * are empty, and messages go unhandled.
 */
using UnityEngine;

public class Character_JumpOneState : State<Character> 
{
    private static Character_JumpOneState instance;
    public static Character_JumpOneState Instance()
    {
        if (instance == null)
        {
            instance = new Character_JumpOneState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        Entity.ChangeState(StateName.JumpOnceState);
        Entity.GetCharacterAnim().SetToJumpAnimation(Entity.gameObject, false);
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
