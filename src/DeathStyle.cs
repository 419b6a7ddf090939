/// <summary>
/// How a racer dies; sent to the other players as a number, so the order is part of the PVP
/// protocol (Character.DoDeath handles them in this order).
/// </summary>
public enum DeathStyle
{
    NailBack,
    NailFont,
    Fire,
    Catch,
    Sheel,
    Quake,
    Mine,
    Boom,
    Physical,
    Through,
    Laser,
    Blowfly,
    Hit,
    CrashedBlood,
    OutScreen,
    Smashed,
    FallDown,
    LandDown,
    LaunchBack,
    Kaqiu,
    ArrowMagic,
    Nail,
}
