using System;

/// <summary>
/// Base of the data models (AccountInformation, RoleDataMoleMgr, MoneyDataModeManager,
/// TestModel). A setter fills a ValueUpdateEventArgs, stores the new value, then calls
/// DispatchValueUpdateEvent, and every listener of ValueUpdateEvent (the top bar, the shop hints)
/// hears the change.
/// </summary>
public class BaseModel
{
    public event EventHandler<ValueUpdateEventArgs> ValueUpdateEvent;

    /// <summary>Raises ValueUpdateEvent with this model as the sender.</summary>
    protected void DispatchValueUpdateEvent(ValueUpdateEventArgs args)
    {
        EventHandler<ValueUpdateEventArgs> handler = ValueUpdateEvent;
        if (handler != null)
        {
            handler(this, args);
        }
    }
}
