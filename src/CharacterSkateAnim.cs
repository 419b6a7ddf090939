using UnityEngine;

/// <summary>
/// The animation set of a racer on the skateboard skill (StateStyle.Skate): it stays on the
/// board while running, jumping and falling.
/// </summary>
public class CharacterSkateAnim : CharacterAnim
{
    public override void SetToRunAnimation(GameObject value, bool isStarRun, bool isSoftfall)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToHoverBoard();
        }
    }

    public override void SetToJumpAnimation(GameObject value, bool isJumpSecond)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToHoverBoard();
        }
    }

    public override void SetToFallAnimation(GameObject value)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToHoverBoard();
        }
    }

    public override void SetToHeartedAnimation(GameObject value, HeartStyle heartStyle)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            SetHeartedClip(animation, heartStyle);
        }
    }
}
