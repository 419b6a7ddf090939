/// <summary>
/// Sex code of a costume, cast from CostumeBodyData.sex: 0 suits a male character only,
/// Female a female one, Different has separate female art and Commen is shared.
/// </summary>
public enum DressSex
{
    Female = 1,
    Different = 2,
    Commen = 3,
}
