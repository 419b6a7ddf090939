/*
 * Singleton falling state. Entering records FallState on the character and asks its current
 * CharacterAnim to play the fall animation. The other callbacks are empty, and OnMessage reports
 * every telegram as unhandled.
 */
using UnityEngine;
public class Character_DownState : State<Character> 
{
    private static Character_DownState instance;
    public static Character_DownState Instance()
    {
        if (instance == null)
        {
            instance = new Character_DownState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        Entity.ChangeState(StateName.FallState);
        Entity.GetCharacterAnim().SetToFallAnimation(Entity.gameObject);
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
