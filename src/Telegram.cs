/// <summary>
/// A message between game entities, handed to BaseGameEntity.HandleMessage and on to the state
/// machine's states.
/// </summary>
public class Telegram
{
    /// <summary>ID of the entity that sent the message.</summary>
    public int Sender;

    /// <summary>ID of the entity that receives the message.</summary>
    public int Receiver;

    /// <summary>What the message is about.</summary>
    public int Msg;

    /// <summary>When to deliver it; 0 means at once.</summary>
    public float DispatchTime;

    /// <summary>Anything the message carries with it.</summary>
    public object ExtraInfo;
}
