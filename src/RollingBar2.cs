/*
 * Uses the same place, scroll and recycle cycle as RollingBar, but with a TextMesh, bar2Content
 * and initX2. The input is split on '&'. The first segment is displayed, and each later "name:X"
 * or "award:X" segment wraps every occurrence of X in a colour tag.
 */
using UnityEngine;

public class RollingBar2 : MonoBehaviour
{
    string[] textStr;
    string originalStr;

    public TextMesh text;
    public float textWidth;

    Vector3 moveSpeed = new Vector3(-1f, 0, 0);

    public void SetStr(string str)
    {
        originalStr = str;
        textStr = str.Split('&');

        // The width is measured before the colour tags are added, so the tags do not affect
        // spacing.
        int ret = Util_zh.TextOfWidth(text, textStr[0], 999999);
        textWidth = ret * 0.01f;

        if (textStr.Length > 1)
        {
            for (int i = 1; i < textStr.Length; i++)
            {
                if (textStr[i].Contains("name:"))
                {
                    // The value is the text between the first and second colon. For example, "Hi
                    // Bob&name:Bob" displays "Hi <color=#aeff00>Bob</color>".
                    string param = textStr[i].Split(':')[1];
                    textStr[0] = textStr[0].Replace(param, "<color=#aeff00>" + param + "</color>");
                }
                else if (textStr[i].Contains("award:"))
                {
                    string param = textStr[i].Split(':')[1];
                    textStr[0] = textStr[0].Replace(param, "<color=#ff6df3>" + param + "</color>");
                }
            }
        }
        text.text = textStr[0];
    }

    public string GetStr()
    {
        // Returns the unsplit input, including its '&' segments.
        return originalStr;
    }

    public void SetLocalPos(RollingBar2 preBar = null)
    {
        transform.SetParent(RollingMgr.instance.bar2Content);
        if (preBar == null)
        {
            transform.localPosition = Vector3.right * RollingMgr.initX2;
        }
        else
        {
            float x = preBar.transform.localPosition.x + preBar.GetWidth() + 1.5f;
            if (x > RollingMgr.initX2)
            {
                transform.localPosition = Vector3.right * x;
            }
            else
            {
                transform.localPosition = Vector3.right * RollingMgr.initX2;
            }
        }
    }

    public float GetWidth()
    {
        return textWidth;
    }

    void Update()
    {
        if (transform.localPosition.x > -(textWidth + RollingMgr.initX2))
        {
            transform.Translate(moveSpeed * Time.deltaTime);
        }
        else
        {
            RollingMgr.instance.RecycleBar2(this);
        }
    }
}
