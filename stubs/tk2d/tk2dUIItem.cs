// Stand-in for tk2dUIItem (2D Toolkit UI): a button that raises its events when pressed; written from src's callers.
using System;
using UnityEngine;

/// <summary>
/// A pressable UI item. Nothing reads touches here: the host or a test presses it with Tap(), and the
/// game itself with SimulateClick(). Touches reach an item through its collider, so it comes with one.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action OnUp;
    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    /// <summary>
    /// Presses the item as a tap on it would: down, up, release, then click. An item whose object is
    /// inactive, that is disabled or whose collider is off cannot be touched, so nothing is raised then.
    /// </summary>
    public void Tap()
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        Collider touchArea = GetComponent<Collider>();
        if (touchArea != null && !touchArea.enabled)
        {
            return;
        }
        RaiseTap();
    }

    /// <summary>The game's own simulated click (TV remote, tutorial): the same sequence as a tap.</summary>
    public void SimulateClick()
    {
        RaiseTap();
    }

    private void RaiseTap()
    {
        if (OnDown != null) OnDown();
        if (OnDownUIItem != null) OnDownUIItem(this);
        if (OnUp != null) OnUp();
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
    }
}
