using System;

/// <summary>
/// What a model value change carries to its listeners: the key of the value (e.g. "CoinValue"),
/// the value before and after, and deal, which the sender sets when the change comes from a
/// purchase (BuyHint and ManualManager tell a bought change from another one by it).
/// </summary>
public class ValueUpdateEventArgs : EventArgs
{
    public string key;

    public object oldValue;

    public object newValue;

    public bool deal;
}
