/// <summary>
/// LWF clips of a racer, played by CharacterSpriteAnimationHelperLWF.SetAnimation.
/// </summary>
public enum CharacterAnimations
{
    Standing,
    Run,
    FirstPlaceLoop,
    SecondPlaceLoop,
    GooWalk,
    HeadTapAnim,
    Electrocuted,
    CrashedBlood,
    ScreenCrash,
    TripForward,
    TreadmillRun,
    LaunchBack,
}
