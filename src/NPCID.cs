/// <summary>
/// Level NPCs, parsed by name or number from the level table; 0 is no NPC (the racer is a role).
/// </summary>
public enum NPCID
{
    None = 0,
}
