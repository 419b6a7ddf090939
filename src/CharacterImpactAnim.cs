using UnityEngine;

/// <summary>
/// The animation set of a racer holding a tool after a tool skill (StateStyle.Impact): it runs
/// and jumps with the item in hand.
/// </summary>
public class CharacterImpactAnim : CharacterAnim
{
    public override void SetToRunAnimation(GameObject value, bool isStarRun, bool isSoftfall)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToItemRun();
        }
    }

    /// <summary>Both jumps use the item jump.</summary>
    public override void SetToJumpAnimation(GameObject value, bool isJumpSecond)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToItemCrestJump();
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
