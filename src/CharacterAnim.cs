using UnityEngine;

/// <summary>
/// 角色动画接口: the animation set of a racer's current style (normal, holding a tool, on a
/// skateboard, mounted, tied up). Character asks its current set for the clip of each moment and
/// swaps the set when the style changes. Falling, attacking, dying and the podium look the same in
/// every set unless a set says otherwise.
/// </summary>
public abstract class CharacterAnim
{
    /// <summary>
    /// Running. isStarRun: the racer starts running from a stand; isSoftfall: it lands softly
    /// (otherwise a landing is a hard one).
    /// </summary>
    public abstract void SetToRunAnimation(GameObject value, bool isStarRun, bool isSoftfall);

    /// <summary>Jumping; isJumpSecond for the double jump.</summary>
    public abstract void SetToJumpAnimation(GameObject value, bool isJumpSecond);

    /// <summary>Hindered by another racer's skill, in the given way.</summary>
    public abstract void SetToHeartedAnimation(GameObject value, HeartStyle heartStyle);

    public virtual void SetToFallAnimation(GameObject value)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToFallJump();
        }
    }

    /// <summary>Using a tool skill.</summary>
    public virtual void SetToToolsAnimation(GameObject value)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToCast();
        }
    }

    /// <summary>
    /// Dying: knocked out of the screen, crushed, launched backwards, or (any other death) the
    /// bloody crash.
    /// </summary>
    public virtual void SetAnimationDeath(GameObject value, DeathStyle deathStyle)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation == null)
        {
            return;
        }
        switch (deathStyle)
        {
            case DeathStyle.OutScreen:
                animation.SetAniamtionToScreenCrash();
                break;
            case DeathStyle.Smashed:
                animation.SetAnimationToCrushed();
                break;
            case DeathStyle.LaunchBack:
                animation.SetAniamtionToLaunchBack();
                break;
            default:
                animation.SetAnimationToCrashedBlood();
                break;
        }
    }

    /// <summary>The podium loop of a finished racer by its rank, 1 to 4.</summary>
    public virtual void SetAnimationPlaceLoop(GameObject value, int rank)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation == null)
        {
            return;
        }
        switch (rank)
        {
            case 1:
                animation.SetAnimationToFirstPlaceLoop();
                break;
            case 2:
                animation.SetAnimationToSecondPlaceLoop();
                break;
            case 3:
                animation.SetAnimationToThirdPlaceLoop();
                break;
            default:
                animation.SetAnimationToFourthPlaceLoop();
                break;
        }
    }

    /// <summary>
    /// The hindered clips of an unmounted racer: shocked, dizzy, tied up, slipping, pulled back,
    /// caught in a bubble, stuck in glue or confused. A racer that is not hindered runs.
    /// </summary>
    protected static void SetHeartedClip(CharacterAnimation animation, HeartStyle heartStyle)
    {
        switch (heartStyle)
        {
            case HeartStyle.Electric:
                animation.SetAniamtionToElectric();
                break;
            case HeartStyle.Dizzy:
            case HeartStyle.Leafattack:
            case HeartStyle.Silentmagic:
            case HeartStyle.SuperSilent:
                animation.SetAniamtionToDizzy();
                break;
            case HeartStyle.Wool:
                animation.SetAniamtionToTiedRun();
                break;
            case HeartStyle.Slid:
                animation.SetAniamtionToTridForward();
                break;
            case HeartStyle.GoBack:
                animation.SetAniamtionToTreadmillRun();
                break;
            case HeartStyle.Bubble:
                animation.SetAnimationToCrestJump();
                break;
            case HeartStyle.Glue:
                animation.SetAnimationToGooWalk();
                break;
            case HeartStyle.Messfiled:
                animation.SetAniamtionToTriedRun();
                break;
            default:
                animation.SetAnimationToRun();
                break;
        }
    }

    /// <summary>The racer's CharacterAnimation, or null when the object has none.</summary>
    protected static CharacterAnimation GetAnimation(GameObject value)
    {
        if (value == null)
        {
            return null;
        }
        return value.GetComponent<CharacterAnimation>();
    }
}
