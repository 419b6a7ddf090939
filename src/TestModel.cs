/*
 * Holds an xp value that is clamped to zero or above. Each set whose value differs from the stored
 * one fires a value-update event keyed "xp" with the old and new values.
 */
using UnityEngine;

public class TestModel : BaseModel
{
    int mxp;
    public int xp
    {
        get { return mxp; }
        set {
            if (mxp == value)
                return;
            if (value < 0)
                value = 0;
            var e = new ValueUpdateEventArgs();
            e.key = "xp";
            e.oldValue = mxp;
            e.newValue = value;
            // The field is updated before the dispatch, so handlers that read xp see the new
            // value.
            mxp = value;
            DispatchValueUpdateEvent(e);
             
        }
    }
    
}
