/// <summary>
/// One owned character or mount on another player's info card: its 0-based type and its level.
/// </summary>
public class playerAsset
{
    public int type;

    public int level;
}
