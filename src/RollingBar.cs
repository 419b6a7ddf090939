/*
 * Scrolls one line of text. SetStr measures the text width. SetLocalPos places the strip under
 * RollingMgr's bar content, 1.5 units after the previous strip or at initX. Update moves it left
 * one unit per second until it has fully passed, then returns it through RecycleBar.
 */
using UnityEngine;

public class RollingBar : MonoBehaviour
{
    string textStr;
    public EasyFontTextMesh text;
    public float textWidth;

    Vector3 moveSpeed = new Vector3(-1f, 0, 0);

    public void SetStr(string str)
    {
        textStr = str;

        int ret = Util_zh.TextOfWidth(text, textStr, 999999);
        // The measured width is scaled by 0.01. For example, 350 becomes 3.5 units.
        textWidth = ret * 0.01f;
        text.text = textStr;
    }

    public string GetStr()
    {
        return textStr;
    }

    public void SetLocalPos(RollingBar preBar = null)
    {
        transform.SetParent(RollingMgr.instance.barContent);
        if (preBar == null)
        {
            transform.localPosition = Vector3.right * RollingMgr.initX;
        }
        else
        {
            // For example, a previous strip at x = 2 with width 3.5 puts this one at 7, or at
            // initX if that is further right.
            float x = preBar.transform.localPosition.x + preBar.GetWidth() + 1.5f;
            if (x > RollingMgr.initX)
            {
                transform.localPosition = Vector3.right * x;
            }
            else
            {
                transform.localPosition = Vector3.right * RollingMgr.initX;
            }
        }
    }

    public float GetWidth()
    {
        return textWidth;
    }

    void Update()
    {
        if (transform.localPosition.x > -(textWidth + RollingMgr.initX))
        {
            transform.Translate(moveSpeed * Time.deltaTime);
        }
        else
        {
            RollingMgr.instance.RecycleBar(this);
        }
    }
}
