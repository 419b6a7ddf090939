/*
 * Singleton running state. On entry it records RunState, then picks a run animation from the
 * character's last-frame velocity. A mounted character gets no animation change, and a character
 * with the Glue heart style gets the hearted animation instead.
 */
using UnityEngine;

public class Character_RunState : State<Character> 
{
    private static Character_RunState instance;
    bool isStartRun = true;
    bool isSoftFall = true;
    public static Character_RunState Instance()
    {
        if (instance == null)
        {
            instance = new Character_RunState();
        }
        return instance;
    }

    public override void Enter(Character Entity)
    {
        // The flags are fields of the one shared instance and are only ever cleared below, so
        // without this reset a previous entry's false values would carry over.
        isStartRun = true;
        isSoftFall = true;
        Entity.ChangeState(StateName.RunState);

        if (Entity.isMount)
        {
            return;
        }
        if (Entity.heartStyle == HeartStyle.Glue)
        {
            Entity.GetCharacterAnim().SetToHeartedAnimation(Entity.gameObject, Entity.heartStyle);
            return;
        }

        // Example: a last-frame velocity of (0, -12) keeps isStartRun true but clears isSoftFall,
        // because -12 is below -10.
        if (Entity.GetVelocityLastFrame().x != 0)
        {
            isStartRun = false;
        }
        if (Entity.GetVelocityLastFrame().y < -10)
        {
            isSoftFall = false;
        }
        Entity.GetCharacterAnim().SetToRunAnimation(Entity.gameObject, isStartRun, isSoftFall);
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
