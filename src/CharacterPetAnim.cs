using UnityEngine;

/// <summary>
/// The animation set of a racer riding a mount: the rider sits in the saddle whatever the mount
/// does, since the mount's own animator (MountScriptLWF) shows the running and jumping.
/// </summary>
public class CharacterPetAnim : CharacterAnim
{
    public override void SetToRunAnimation(GameObject value, bool isStarRun, bool isSoftfall)
    {
        SetMounted(value);
    }

    public override void SetToJumpAnimation(GameObject value, bool isJumpSecond)
    {
        SetMounted(value);
    }

    public override void SetToFallAnimation(GameObject value)
    {
        SetMounted(value);
    }

    /// <summary>A hit takes the mount's shield, so the rider keeps sitting.</summary>
    public override void SetToHeartedAnimation(GameObject value, HeartStyle heartStyle)
    {
        SetMounted(value);
    }

    private void SetMounted(GameObject value)
    {
        CharacterAnimation animation = GetAnimation(value);
        if (animation != null)
        {
            animation.SetAnimationToMounted();
        }
    }
}
