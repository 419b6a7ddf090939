using UnityEngine;

/// <summary>
/// Vertical scroll area in the manner of tk2dUIScrollableArea. The lists set ContentLength to the
/// length of their content in local units (1.01 for a list that fits one page, e.g.
/// RankScollBase, TaskManagerBase) and Value from 0 (top) to 1 (bottom); the content container
/// is moved up by Value times the part of the content that lies outside the visible area.
/// </summary>
public class UIScrollableArea_zh : MonoBehaviour
{
    /// <summary>The object holding the list's bars; it is moved as the area scrolls.</summary>
    public GameObject contentContainer;

    /// <summary>Length of the visible window in local units; one page of content.</summary>
    public float VisibleAreaLength = 1f;

    private float contentLength = 0f;
    private float value = 0f;
    private float contentInitY;
    private bool hasInitY = false;

    public float ContentLength
    {
        get { return contentLength; }
        set
        {
            contentLength = Mathf.Max(0f, value);
            UpdateContentPosition();
        }
    }

    /// <summary>Scroll position, clamped to 0..1.</summary>
    public float Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp01(value);
            UpdateContentPosition();
        }
    }

    void Awake()
    {
        SaveInitPosition();
    }

    private void SaveInitPosition()
    {
        if (!hasInitY && contentContainer != null)
        {
            contentInitY = contentContainer.transform.localPosition.y;
            hasInitY = true;
        }
    }

    private void UpdateContentPosition()
    {
        if (contentContainer == null)
        {
            return;
        }
        SaveInitPosition();
        // Content shorter than the window does not move; e.g. a length of 3 in a window of 1
        // scrolls 2 units, so Value 0.5 lifts the content by 1.
        float range = Mathf.Max(0f, contentLength - VisibleAreaLength);
        Vector3 pos = contentContainer.transform.localPosition;
        pos.y = contentInitY + value * range;
        contentContainer.transform.localPosition = pos;
    }
}
