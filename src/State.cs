/// <summary>
/// One state of an entity's state machine. Each state is a shared, stateless singleton (see
/// Character_*State.Instance()) acting on the entity it is given.
/// </summary>
public abstract class State<T>
{
    /// <summary>Runs once when the machine switches into this state.</summary>
    public abstract void Enter(T entity);

    /// <summary>Runs every update while this is the current (or the global) state.</summary>
    public abstract void Execute(T entity);

    /// <summary>Runs once when the machine switches out of this state.</summary>
    public abstract void Exit(T entity);

    /// <summary>Returns true when the state handled the message.</summary>
    public abstract bool OnMessage(T entity, Telegram telegram);
}
