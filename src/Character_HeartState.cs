/*
 * Singleton heart state. Entering only records HeartState on the character and starts no animation
 * itself. Execute and Exit do nothing, and OnMessage returns false, so telegrams reaching this
 * state are never handled.
 */
using UnityEngine;
/// <summary>
/// 心型状态
/// </summary>
public class Character_HeartState : State<Character> 
{
    private static Character_HeartState instance;
    public static Character_HeartState Instance()
    {
        if (instance == null)
        {
            instance = new Character_HeartState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        Entity.ChangeState(StateName.HeartState);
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
