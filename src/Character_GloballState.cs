/*
 * Singleton global state whose Enter, Execute and Exit all do nothing. Its OnMessage returns
 * false, so any telegram passed to it goes unhandled. Instance lazily creates the one shared
 * object on its first call.
 */
using UnityEngine;

public class Character_GloballState : State<Character>
{
    private static Character_GloballState instance;
    public static Character_GloballState Instance()
    {
        if (instance == null)
        {
            instance = new Character_GloballState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {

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
