/*
 * Singleton second-jump state. Entering records JumpTwiceState and requests the jump animation
 * with isJumpSecond true, where the first-jump state passes false. Execute and Exit do nothing,
 * and OnMessage returns false.
 */
using UnityEngine;

public class Character_JumpTwoState : State<Character> 
{
    private static Character_JumpTwoState instance;
    public static Character_JumpTwoState Instance()
    {
        if (instance == null)
        {
            instance = new Character_JumpTwoState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        Entity.ChangeState(StateName.JumpTwiceState);
        Entity.GetCharacterAnim().SetToJumpAnimation(Entity.gameObject, true);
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
