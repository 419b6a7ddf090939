/// <summary>
/// 角色ID. Playable roles are 1-based: (BaseCharacterID)(i + 1) for the five roles, in the order
/// of CharacterShow.roleNameArr (小智, 樱, 机器人, 孙悟空, 公主); ConstItem.FemaleCharacters {2, 5} are
/// Ninja and Princess. ToString() names the Prefab/Ragdoll folders and, with "Base", the built-in
/// costume of every dress enum. Skills of role r are SkillName values (r-1)*6+1 .. (r-1)*6+6.
/// </summary>
public enum BaseCharacterID
{
    none = 0,
    Dust = 1,       //小智
    Ninja = 2,      //樱
    Chip = 3,       //机器人
    MonkeyKing = 4, //孙悟空
    Princess = 5,   //公主
}
