using System;
using UnityEngine;

/// <summary>
/// The racer's animation operations: each one plays a clip on the racer's LWF animator
/// (CharacterSpriteAnimationHelperLWF on the same object). CharacterAnimation hides these methods
/// and forwards to them.
/// </summary>
public class CharacterAnimationOP : MonoBehaviour
{
    private CharacterSpriteAnimationHelper mCharacterSpriteAnimationHelper;

    private float characterOpacity = 1f;

    /// <summary>Plays the racer's clips; created on first use.</summary>
    protected CharacterSpriteAnimationHelper characterSpriteAnimationHelper
    {
        get
        {
            if (mCharacterSpriteAnimationHelper == null)
            {
                mCharacterSpriteAnimationHelper = new CharacterSpriteAnimationHelper(gameObject);
            }
            return mCharacterSpriteAnimationHelper;
        }
    }

    public void SetAnimationToIdle()
    {
        characterSpriteAnimationHelper.Play("Standing", CharacterAnimations.Standing, true);
    }

    public void SetAnimationToMounted()
    {
        characterSpriteAnimationHelper.Play("Mounted", CharacterAnimations.Standing, true);
    }

    public void SetAnimationToRun()
    {
        characterSpriteAnimationHelper.Play("Run", CharacterAnimations.Run, true);
    }

    public void SetAnimationToStartJump()
    {
        characterSpriteAnimationHelper.Play("StartJump", CharacterAnimations.Standing, false);
    }

    public void SetAnimationToFallJump()
    {
        characterSpriteAnimationHelper.Play("FallJump", CharacterAnimations.Standing, false);
    }

    public void SetAnimationToStartDoubleJump()
    {
        characterSpriteAnimationHelper.Play("StartDoubleJump", CharacterAnimations.Standing, false);
    }

    /// <summary>A hard landing, which runs on.</summary>
    public void SetAnimationToEndJump()
    {
        characterSpriteAnimationHelper.Play("EndJump", CharacterAnimations.Run, true);
    }

    /// <summary>A soft landing, which runs on.</summary>
    public void SetAnimationToSoftEndJump()
    {
        characterSpriteAnimationHelper.Play("SoftEndJump", CharacterAnimations.Run, true);
    }

    public void SetAnimationToCrestJump()
    {
        characterSpriteAnimationHelper.Play("CrestJump", CharacterAnimations.Standing, false);
    }

    public void SetAnimationToSuperdash()
    {
        characterSpriteAnimationHelper.Play("Superdash", CharacterAnimations.Run, true);
    }

    public void SetAnimationToGooWalk()
    {
        characterSpriteAnimationHelper.Play("GooWalk", CharacterAnimations.GooWalk, true);
    }

    public void SetAnimationToGooWalkDiagonal()
    {
        characterSpriteAnimationHelper.PlayGooWalkDiagonal();
    }

    public void SetAnimationToCast()
    {
        characterSpriteAnimationHelper.Play("Cast", CharacterAnimations.Standing, false);
    }

    public void SetAnimationToHoverBoard()
    {
        characterSpriteAnimationHelper.Play("HoverBoard", CharacterAnimations.Run, true);
    }

    public void SetAnimationToCrushed()
    {
        characterSpriteAnimationHelper.Play("Crushed", CharacterAnimations.CrashedBlood, false);
    }

    public void SetAnimationToDogRun()
    {
        characterSpriteAnimationHelper.Play("DogRun", CharacterAnimations.Run, true);
    }

    public void SetAnimationToDogJump()
    {
        characterSpriteAnimationHelper.Play("DogJump", CharacterAnimations.Standing, false);
    }

    public void SetAnimationToItemRun()
    {
        characterSpriteAnimationHelper.Play("ItemRun", CharacterAnimations.Run, true);
    }

    public void SetAnimationToItemCrestJump()
    {
        characterSpriteAnimationHelper.Play("ItemCrestJump", CharacterAnimations.Standing, false);
    }

    public void CrashIntoScreen()
    {
        characterSpriteAnimationHelper.Play("ScreenCrash", CharacterAnimations.ScreenCrash, false);
    }

    public void LaunchOffScreen()
    {
        characterSpriteAnimationHelper.Play("LaunchBack", CharacterAnimations.LaunchBack, false);
    }

    /// <summary>Running while tied up by wool.</summary>
    public void SetAnimationToTiedUpRun()
    {
        characterSpriteAnimationHelper.Play("TiedUpRun", CharacterAnimations.GooWalk, true);
    }

    /// <summary>Jumping while tied up by wool.</summary>
    public void SetAnimationToTiedUpJump()
    {
        characterSpriteAnimationHelper.Play("TiedUpJump", CharacterAnimations.GooWalk, true);
    }

    /// <summary>
    /// How see-through the racer is drawn, from 0 (hidden, e.g. while dead) to 1.
    /// </summary>
    public void SetCharacterOpacity(float opacity)
    {
        characterOpacity = Mathf.Clamp01(opacity);
    }

    /// <summary>
    /// The run clip's speed for a racer moving at currentSpeed out of topSpeed: the share of the
    /// top speed, from 0 to 1 (1 when there is no top speed).
    /// </summary>
    public float UpdateRunSpeed(float currentSpeed, float topSpeed)
    {
        if (topSpeed <= 0f)
        {
            return 1f;
        }
        return Mathf.Clamp01(currentSpeed / topSpeed);
    }
}

/// <summary>
/// Plays the racer's clips on the CharacterSpriteAnimationHelperLWF of the racer's object. A clip
/// is asked for by name and played when the clip set (CharacterAnimations) has it; otherwise the
/// nearest clip of the set is played in its place.
/// </summary>
public class CharacterSpriteAnimationHelper
{
    private GameObject owner;

    private CharacterSpriteAnimationHelperLWF mHelperLWF;

    public CharacterSpriteAnimationHelper(GameObject owner)
    {
        this.owner = owner;
    }

    private CharacterSpriteAnimationHelperLWF HelperLWF
    {
        get
        {
            if (mHelperLWF == null && owner != null)
            {
                mHelperLWF = owner.GetComponent<CharacterSpriteAnimationHelperLWF>();
            }
            return mHelperLWF;
        }
    }

    public void Play(string clipName, CharacterAnimations nearest, bool loop)
    {
        if (HelperLWF == null)
        {
            return;
        }
        CharacterAnimations clip;
        if (!Enum.TryParse<CharacterAnimations>(clipName, out clip) || !Enum.IsDefined(typeof(CharacterAnimations), clip))
        {
            clip = nearest;
        }
        HelperLWF.SetAnimation(clip, loop);
    }

    public void PlayGooWalkDiagonal()
    {
        if (HelperLWF != null)
        {
            HelperLWF.SetAnimationToGooWalkDiagonal();
        }
    }

    /// <summary>Podium loop of the winner.</summary>
    public void SetAnimationToFirstPlaceLoop()
    {
        Play("FirstPlaceLoop", CharacterAnimations.FirstPlaceLoop, true);
    }

    public void SetAnimationToSecondPlaceLoop()
    {
        Play("SecondPlaceLoop", CharacterAnimations.SecondPlaceLoop, true);
    }

    public void SetAnimationToThirdPlaceLoop()
    {
        Play("ThirdPlaceLoop", CharacterAnimations.SecondPlaceLoop, true);
    }

    /// <summary>The last racer stands still.</summary>
    public void SetAnimationToFourthPlaceLoop()
    {
        Play("FourthPlaceLoop", CharacterAnimations.Standing, true);
    }
}
