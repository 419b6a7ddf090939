/// <summary>
/// Extends CharacterAnimationOP with one public method per character state. Most methods pass
/// straight to the base implementation. Ready, the goo-walk variant behind SetAniamtionToTriedRun
/// and the dizzy, electric, crash, trip, treadmill and launch clips go to the LWF sprite helper
/// found in Start. The place loops go to the inherited characterSpriteAnimationHelper. The
/// LWF-backed methods depend on Start having found that helper on the same GameObject.
/// </summary>
public class CharacterAnimation : CharacterAnimationOP
{
    private CharacterAnimationOP characterAnimationOP;

    private CharacterSpriteAnimationHelperLWF mCharacterSpriteAnimationHelperLWF;

    private void Start()
    {
        // Only filled when not already set; GetComponent may return this component itself, since
        // it is a CharacterAnimationOP.
        if (characterAnimationOP == null)
        {
            characterAnimationOP = GetComponent<CharacterAnimationOP>();
        }


        mCharacterSpriteAnimationHelperLWF = GetComponent<CharacterSpriteAnimationHelperLWF>();
    }

    public void SetAnimationToIdle()
    {
        base.SetAnimationToIdle();
    }

    public void SetAnimationToReady()
    {
        // Ready is routed to the LWF helper rather than the base class.
        mCharacterSpriteAnimationHelperLWF.SetAnimationToReady();
    }

    public void SetAnimationToMounted()
    {
        base.SetAnimationToMounted();
    }

    public void SetAnimationToRun()
    {
        base.SetAnimationToRun();
    }
    public void SetAnimationToStartJump()
    {
        base.SetAnimationToStartJump();
    }

    public void SetAnimationToFallJump()
    {
        base.SetAnimationToFallJump();
    }

    public void SetAnimationToStartDoubleJump()
    {
        base.SetAnimationToStartDoubleJump();
    }

    public void SetAnimationToEndJump()
    {
        base.SetAnimationToEndJump();
    }

    public void SetAnimationToSoftEndJump()
    {
        base.SetAnimationToSoftEndJump();
    }

    public void SetAnimationToCrestJump()
    {
        base.SetAnimationToCrestJump();
    }

    public void SetAnimationToSuperdash()
    {
        base.SetAnimationToSuperdash();
    }

    public void SetAnimationToGooWalk()
    {
        base.SetAnimationToGooWalk();
    }

    public void SetAnimationToGooWalkDiagonal()
    {
        base.SetAnimationToGooWalkDiagonal();
    }

    public void SetAnimationToCast()
    {
        base.SetAnimationToCast();
    }

    public void SetAnimationToHoverBoard()
    {
        base.SetAnimationToHoverBoard();
    }

    public void SetAnimationToCrushed()
    {
        base.SetAnimationToCrushed();
    }

    public void SetAnimationToDogRun()
    {
        base.SetAnimationToDogRun();
    }

    public void SetAnimationToDogJump()
    {
        base.SetAnimationToDogJump();
    }

    public void SetAnimationToItemRun()
    {
        base.SetAnimationToItemRun();
    }

    public void SetAnimationToItemCrestJump()
    {
        base.SetAnimationToItemCrestJump();
    }

    public void CrashIntoScreen()
    {
        base.CrashIntoScreen();
    }

    public void LaunchOffScreen()
    {
        base.LaunchOffScreen();
    }


    public void SetAniamtionToTriedRun()
    {
        // Plays the diagonal goo-walk clip through the LWF helper.
        mCharacterSpriteAnimationHelperLWF.SetAnimationToGooWalkDiagonal();
    }

    public void SetAniamtionToTiedRun()
    {
        // Tied run and jump call SetAnimationToTiedUpRun and SetAnimationToTiedUpJump directly
        // instead of going through the LWF helper.
        SetAnimationToTiedUpRun();
    }

    public void SetAniamtionToTiedJump()
    {
        SetAnimationToTiedUpJump();
    }

    public void SetAniamtionToDizzy()
    {
        // Dizzy reuses the head-tap clip; the trailing flag is true here and for the electrocuted
        // and treadmill clips, and false for crash, trip and launch.
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.HeadTapAnim, 2, true);
    }

    public void SetAniamtionToElectric()
    {
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.Electrocuted, true);
    }

    public void SetAnimationToCrashedBlood()
    {
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.CrashedBlood, false);
    }

    public void SetAniamtionToScreenCrash()
    {
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.ScreenCrash, false);
    }

    public void SetAniamtionToTridForward()
    {
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.TripForward, false);
    }

    public void SetAniamtionToTreadmillRun()
    {
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.TreadmillRun, true);
    }

    public void SetAniamtionToLaunchBack()
    {
        mCharacterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.LaunchBack, false);
    }

    public float UpdateRunSpeed(float currentSpeed, float topSpeed)
    {
        return base.UpdateRunSpeed(currentSpeed, topSpeed);
    }

    public void SetAnimationToFirstPlaceLoop()
    {
        // The place loops use the inherited characterSpriteAnimationHelper, not the LWF helper.
        characterSpriteAnimationHelper.SetAnimationToFirstPlaceLoop();
    }

    public void SetAnimationToSecondPlaceLoop()
    {
        characterSpriteAnimationHelper.SetAnimationToSecondPlaceLoop();
    }

    public void SetAnimationToThirdPlaceLoop()
    {
        characterSpriteAnimationHelper.SetAnimationToThirdPlaceLoop();
    }

    public void SetCharacterOpacity(float opacity)
    {
        base.SetCharacterOpacity(opacity);
    }

    public void SetAnimationToFourthPlaceLoop()
    {
        characterSpriteAnimationHelper.SetAnimationToFourthPlaceLoop();
    }

    private void Update()
    {
        
    }
}
