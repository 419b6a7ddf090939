// Stand-in for tk2dUIScrollbar and tk2dUIScrollableArea (2D Toolkit UI): keep their 0..1 value; written from src's callers.
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour
{
    /// <summary>The bar's background button and its thumb, set by the scene.</summary>
    public tk2dUIItem barUIItem;
    public tk2dUIItem thumbBtn;

    private float value;

    /// <summary>The thumb's place along the bar, 0 to 1.</summary>
    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    private float value;

    /// <summary>How far the content is scrolled, 0 (start) to 1 (end).</summary>
    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}
