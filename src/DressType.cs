/// <summary>
/// 服装类别. The value indexes GlobalData.DressIDArr / DressIDOfAllArr rows and the dress panels
/// (0 cloth, 1 hat, 2 face, 3 exhaust); ToString() starts the item sprite names ("Clothes_1",
/// "Hat_1", "Face_1", "Effect_1") and the panel button names.
/// </summary>
public enum DressType
{
    Clothes = 0,
    Hat = 1,
    Face = 2,
    Effect = 3,
}
