/// <summary>
/// A message between game entities, handed to BaseGameEntity.HandleMessage and on to the state
/// machine's states. No state reads anything from it yet.
/// </summary>
public class Telegram
{
}
