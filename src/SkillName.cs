/// <summary>
/// 技能名. Skills are numbered in blocks of six per role (SkillManager.Name): role r owns the
/// values (r-1)*6+1 .. (r-1)*6+6, and value - (r-1)*6 is the skill's slot (1..6), whose level is
/// CharacterAttribute.skillLevels[slot - 1]. A role's six skills in the role table must be its
/// own block, in slot order. The names are parsed from the skill and role tables.
/// Slots fixed by the skill scripts: MasterBall, Shuriken 1; Electrode, Messfiled 2; Skateboard 3;
/// Silentmagic, Machinehook, ScalingCudgel 4; Hotfire 6.
/// </summary>
public enum SkillName
{
    Null = 0,

    //Dust 小智
    MasterBall = 1,
    Electrode,
    Skateboard,
    Leafattack,
    Kaqiu,
    Electric,

    //Ninja 樱
    Shuriken = 7,
    Dart,
    LaserMagic,
    Silentmagic,
    Bubble,
    ThornsArmor,

    //Chip 机器人
    Gun = 13,
    Messfiled,
    TrackRain,
    Machinehook,
    FirePower,
    Hotfire,

    //MonkeyKing 孙悟空
    BananaPal = 19,
    ChiWave,
    Jindowin,
    ScalingCudgel,
    JinZhongZhao,
    SuperSilent,

    //Princess 公主
    Glove = 25,
    GloveRice,
    BrutaImpact,
    Charge,
    Chainsaw,
    Bamboo,

    //道具技能 (not in a role's block)
    Mine = 31,
    MineFe,
    Brick,
    TrackingMissile,
    Wave,
    BoomerangRice,
    BoomerangFe,
    Skate,
    BadEggs,
    Ball,
    Glue,
    Wool,
    DuronBoring,
    GoldenCudgels,

    //坐骑技能
    Rocker,      //Alpaca
    Tear,        //Bear
    Shit,        //Caterpillar
    Mount,       //a kill by a mount
}
