/// <summary>
/// State of the PVP room.
/// </summary>
public enum ROOMSTATE
{
    none,
    empty,
    readyMatch,
    isMatching,
    completeMatch,
    countDown,
    loading,
    PlayerLogout,
}
