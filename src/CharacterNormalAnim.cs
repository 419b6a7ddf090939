using UnityEngine;

/// <summary>
/// The animation set of a racer on foot (StateStyle.Normal), the default one.
/// </summary>
public class CharacterNormalAnim : CharacterAnim
{
    /// <summary>
    /// A start from a stand plays the run; a landing plays the soft or the hard landing, each of
    /// which runs on.
    /// </summary>
    public override void SetToRunAnimation(GameObject value, bool isStarRun, bool isSoftfall)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation == null)
        {
            return;
        }
        if (isStarRun)
        {
            animation.SetAnimationToRun();
        }
        else if (isSoftfall)
        {
            animation.SetAnimationToSoftEndJump();
        }
        else
        {
            animation.SetAnimationToEndJump();
        }
    }

    public override void SetToJumpAnimation(GameObject value, bool isJumpSecond)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation == null)
        {
            return;
        }
        if (isJumpSecond)
        {
            animation.SetAnimationToStartDoubleJump();
        }
        else
        {
            animation.SetAnimationToStartJump();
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
