/*
 * Common base for handler classes that register engine callbacks in InstallEvents.
 */
using UnityEngine;

public abstract class KBEBase
{
    protected KBEBase()
    {
    }

    public MonoBehaviour mContext;

    public abstract void InstallEvents();

}
