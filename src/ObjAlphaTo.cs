/*
 * changeAlpha stores the start, end and duration and turns on the run flag; until it is called,
 * Update does nothing. Each frame Update adds the frame time to the elapsed time, lerps the alpha
 * and writes it through SetAlpha, and on reaching the end it fires the callback and removes the
 * component.
 */
using UnityEngine;

/// <summary>
/// 透明度渐变: added by Util_zh.AlphaTo; fades the object's sprite or text from one alpha to
/// another over the given time, calls back, and removes itself.
/// </summary>
public class ObjAlphaTo : MonoBehaviour
{
    public delegate void AlphaCompleteEvent();

    private float fromA;
    private float toB;
    private float time;
    private float passTime;
    private bool isRunning;
    private AlphaCompleteEvent completeEvent;

    /// <summary>
    /// Calling again restarts the fade from fromA with elapsed time reset, and the new callback
    /// replaces the old one.
    /// </summary>
    public void changeAlpha(float fromA, float toB, float time, AlphaCompleteEvent evt)
    {
        this.fromA = fromA;
        this.toB = toB;
        this.time = time;
        this.completeEvent = evt;
        passTime = 0;
        isRunning = true;
        SetAlpha(fromA);
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }
        passTime += Time.deltaTime;
        // A time of zero or less gives t = 1, so the fade ends on the first frame; with time 2 and
        // passTime 0.5, t is 0.25.
        float t = time > 0 ? Mathf.Clamp01(passTime / time) : 1f;
        SetAlpha(Mathf.Lerp(fromA, toB, t));
        if (t >= 1f)
        {
            isRunning = false;
            if (completeEvent != null)
            {
                completeEvent();
            }
            // Destroys only this component, not the game object.
            Destroy(this);
        }
    }

    /// <summary>
    /// Only the first match is changed, in the order tk2d sprite, TextMesh, EasyFontTextMesh; with
    /// none, nothing happens. Colors are structs, so each is copied, changed and assigned back.
    /// </summary>
    private void SetAlpha(float alpha)
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null)
        {
            Color c = sprite.color;
            c.a = alpha;
            sprite.color = c;
            return;
        }
        TextMesh text = GetComponent<TextMesh>();
        if (text != null)
        {
            Color c = text.color;
            c.a = alpha;
            text.color = c;
            return;
        }
        EasyFontTextMesh easyText = GetComponent<EasyFontTextMesh>();
        if (easyText != null)
        {
            Color top = easyText.FontColorTop;
            top.a = alpha;
            easyText.FontColorTop = top;
            Color bottom = easyText.FontColorBottom;
            bottom.a = alpha;
            easyText.FontColorBottom = bottom;
        }
    }
}
