/*
 * Singleton ready state. Entering only records ReadyState on the character and changes no
 * animation. Execute and Exit are empty, and OnMessage returns false, so telegrams are left
 * unhandled.
 */
using UnityEngine;

public class Character_ReadyState : State<Character> 
{
    private static Character_ReadyState instance;
    public static Character_ReadyState Instance()
    {
        if (instance == null)
        {
            instance = new Character_ReadyState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        Entity.ChangeState(StateName.ReadyState);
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
