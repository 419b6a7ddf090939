/// <summary>
/// 坐骑ID, 1-based (PetItem.PetType is the value minus one). ToString() is the Resources path
/// "Mount/" + name. Eggs hatch C {2, 3}, B {4, 5, 6} and A {7, 8}; PetType 7, id 8, is the Car.
/// </summary>
public enum MOUNTID
{
    None = 0,
    Alpaca = 1,
    Bear = 2,
    Caterpillar = 3,
    Dragon = 4,
    Car = 8,
}
