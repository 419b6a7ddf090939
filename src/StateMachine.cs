/// <summary>
/// Finite state machine of one entity: a current state and a global state that runs every update
/// beside it.
/// </summary>
public class StateMachine<T>
{
    private T owner;

    private State<T> currentState;

    private State<T> globalState;

    public StateMachine(T owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Switches to the given state: the old state's Exit runs first, then the new state's Enter.
    /// A racer's death relies on this, since Character_DeathState.Enter starts it.
    /// </summary>
    public void SetCurrentState(State<T> state)
    {
        ChangeState(state);
    }

    /// <summary>
    /// Sets the global state and enters it; the previous global state is exited first.
    /// </summary>
    public void SetGlobalStateState(State<T> state)
    {
        if (globalState != null)
        {
            globalState.Exit(owner);
        }
        globalState = state;
        if (globalState != null)
        {
            globalState.Enter(owner);
        }
    }

    /// <summary>
    /// Exit on the old state, then Enter on the new state. A state may be entered again while it
    /// is current (a racer that dies twice runs DeathState.Enter twice), so the same state is not
    /// skipped.
    /// </summary>
    public void ChangeState(State<T> newState)
    {
        if (newState == null)
        {
            return;
        }
        if (currentState != null)
        {
            currentState.Exit(owner);
        }
        currentState = newState;
        currentState.Enter(owner);
    }

    /// <summary>
    /// Called from the owner's Update: the global state executes, then the current one.
    /// </summary>
    public void SMUpdate()
    {
        if (globalState != null)
        {
            globalState.Execute(owner);
        }
        if (currentState != null)
        {
            currentState.Execute(owner);
        }
    }

    /// <summary>
    /// The current state gets the message first; if it does not handle it, the global state may.
    /// </summary>
    public bool HandleMessage(Telegram telegram)
    {
        if (currentState != null && currentState.OnMessage(owner, telegram))
        {
            return true;
        }
        if (globalState != null && globalState.OnMessage(owner, telegram))
        {
            return true;
        }
        return false;
    }
}
