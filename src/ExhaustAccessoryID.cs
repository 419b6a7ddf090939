/// <summary>
/// 尾气特效ID. The item slot n of the effects panel is the value n (slot 0, None, is the default
/// effect); ToString() names the effect prefab "ExhaustAccessoryID/TW" + n.
/// </summary>
public enum ExhaustAccessoryID
{
    None = 0,
    TW1 = 1,
    TW2,
    TW3,
    TW4,
    TW5,
    TW6,
    TW7,
}
