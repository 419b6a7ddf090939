/*
 * Static helpers for time stamps, enum and JSON parsing, DOTween calls, TextMesh wrapping and
 * measuring, transform setters, and code timing. Each TextOf* wrapper runs the full TextHandle
 * pass and picks one field from its four-string result. Every call also writes the wrapped text
 * into the mesh, so callers that measure several values repeat the work and overwrite the mesh
 * text each time. One static Stopwatch is shared by the timing pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MiniJSON;

public static class Util_zh
{
	public static readonly Vector3 Vector3Zero = new Vector3(0f,0f,0f);
	public static readonly Vector3 Vector3One = new Vector3(1f, 1f, 1f);
	public static readonly Vector3 Vector3Left = new Vector3(-1f, 0f, 0f);
	public static readonly Vector3 Vector3Right = new Vector3(1f, 0f, 0f);
	public static readonly Vector3 Vector3Up = new Vector3(0f,1f,0f);
	public static readonly Vector3 Vector3Down = new Vector3(0f, -1f, 0f);
	public static readonly Vector3 Vector3Forward = new Vector3(0f, 0f,1f);
	public static readonly Vector3 Vector3Back = new Vector3(0f, 0f, -1f);

	public static readonly Quaternion QuaternionIdentity = new Quaternion(0f, 0f, 0f,1f);

	public static readonly Color ColorWhite = new Color(1f, 1f, 1f,1f);
	public static readonly Color ColorWhite0 = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// Shared by CodeCountTimeStart and CodeCountTimeEnd; a second Start resets the count, so
    /// timings cannot be nested.
    /// </summary>
    static System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

    /// <summary>
    /// 获得时间
    /// </summary>
    /// <param name="_time"></param>
    /// <returns></returns>
    public static DateTime GetTimer(long _time)
    {
        // _time is read as seconds since the Unix epoch in UTC and returned in the device's local
        // zone; 3600 gives one hour after the epoch, shown in local time.
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        time = time.AddSeconds(_time).ToLocalTime();
        return time;
    }
    /// <summary>
    /// 根据时间获得unix时间戳
    /// </summary>
    /// <param name="dateTime"></param>
    /// <returns></returns>
    public static int GetTimestamp(DateTime dateTime)
    {
        // The input is converted to UTC and measured from the UTC epoch, matching GetTimer.
        DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan diff = dateTime.ToUniversalTime() - origin;
        // Convert.ToInt32 rounds fractional seconds to the nearest whole number (ties to even) and
        // throws OverflowException outside the int range.
        return Convert.ToInt32(diff.TotalSeconds);
    }
    /// <summary>
    /// 转换枚举类型,如果不存在时返回类型的默认值
    /// 示例：
    /// Type type = Util_zh.ParseEnum<Type>("AAA");
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value">指定的值</param>
    /// <returns></returns>
    public static T ParseEnum<T>(string value)
    {
        // Matching ignores case and also accepts numeric strings. Any exception, such as a null
        // value, an unknown name or a T that is not an enum, yields default(T), which for an enum
        // is its zero value.
        try
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
        catch
        {
            return default(T);
        }
    }

    /// <summary>
    /// 把Json字符串解析为Dictionary
    /// </summary>
    /// <param name="iJsonString">Json字符串</param>
    /// <returns>Dictionary(字符串,对象)</returns>
    public static Dictionary<string, System.Object> JsonToDic(string iJsonString)
    {
        // The as-cast gives null when the parsed root is not a JSON object, for example an array
        // or a bare value.
        Dictionary<string, System.Object> dic = Json.Deserialize(iJsonString) as Dictionary<string, System.Object>;

        return dic;
    }
    /// <summary>
    /// Dictionary转换为Json字符串
    /// </summary>
    /// <param name="iDic"></param>
    /// <returns></returns>
    public static string DicToJson(Dictionary<string, System.Object> iDic)
    {
        // A null dictionary yields an empty string rather than JSON null.
        string jsonString = string.Empty;

        if (iDic != null)
        {
            return Json.Serialize(iDic);
        }

        return jsonString;
    }

    /// <summary>
    /// This short overload always tweens in local space with no delay; the long overload defaults
    /// to world space.
    /// </summary>
    public static void DoTweenHandle(mITweenType itweenType, Ease easyType, float time, Vector3 targetVct, GameObject obj, TweenCallback callBack)
    {
        DoTweenHandle(itweenType, easyType, time, targetVct, obj, true, 0, callBack);
    }

    public static void DoTweenHandle(mITweenType itweenType, Ease easyType, float time, Vector3 targetVct, GameObject obj, bool isLocal = false, float delay = 0, TweenCallback callBack = null)
    {
        // MoveAdd converts an offset into an absolute target using the position at call time;
        // localPosition (1,0,0) plus (0,2,0) tweens to (1,2,0). ScaleTo ignores isLocal.
        Tween myTween = null;
        if (itweenType == mITweenType.MoveTo)
        {
            if (isLocal)
                myTween = obj.transform.DOLocalMove(targetVct, time);
            else
                myTween = obj.transform.DOMove(targetVct, time);
        }
        else if (itweenType == mITweenType.MoveAdd)
        {
            if (isLocal)
            {
                targetVct += obj.transform.localPosition;
                myTween = obj.transform.DOLocalMove(targetVct, time);
            }
            else
            {
                targetVct += obj.transform.position;
                myTween = obj.transform.DOMove(targetVct, time);
            }
        }
        else if (itweenType == mITweenType.RotateTo)
        {
            if (isLocal)
                myTween = obj.transform.DOLocalRotate(targetVct, time);
            else
                myTween = obj.transform.DORotate(targetVct, time);
        }
        else if (itweenType == mITweenType.ScaleTo)
        {
            myTween = obj.transform.DOScale(targetVct, time);
        }

        // SetUpdate(true) makes the tween independent of Time.timeScale, so it still runs while
        // the game is paused.
        myTween.SetUpdate(true);
        myTween.SetEase(easyType);

        if (delay != 0)
            myTween.SetDelay(delay);
        if (null != callBack)
            myTween.OnComplete(callBack);
    }

    public static void DoTweenKill(GameObject obj, bool complete = false)
    {
        // Kills tweens whose target is the transform; with complete true they jump to their end
        // values first.
        obj.transform.DOKill(complete);
    }

    public static void AlphaTo(this GameObject obj, float fromA, float toB, float time, ObjAlphaTo.AlphaCompleteEvent evt = null)
    {
        // Adds a new ObjAlphaTo component on every call and hands it the fade parameters.
        var objAlphaTo = obj.AddComponent<ObjAlphaTo>();
        objAlphaTo.changeAlpha(fromA, toB, time, evt);
    }

    /// <summary>
    /// Textmesh 换行处理
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static string TextOfNewline(TextMesh textMesh, string text, int lineWidth)
    {
        return TextHandle(textMesh, text, lineWidth)[0];
    }

    /// <summary>
    /// Textmesh 行数计算
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static int TextOfLine(TextMesh textMesh, string text, int lineWidth)
    {
        return int.Parse(TextHandle(textMesh, text, lineWidth)[1]);
    }

    /// <summary>
    /// Textmesh 字符串长度计算
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static int TextOfLenth(TextMesh textMesh, string text, int lineWidth)
    {
        return int.Parse(TextHandle(textMesh, text, lineWidth)[2]);
    }

    /// <summary>
    /// Textmesh 字符串宽度计算
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static int TextOfWidth(TextMesh textMesh, string text, int lineWidth)
    {
        return int.Parse(TextHandle(textMesh, text, lineWidth)[3]);
    }

    public static string[] TextHandle(TextMesh textMesh, string text, int lineWidth)
    {
        string[] strs = new string[4];

        Font font = textMesh.font;
        // Glyphs must be requested into the font texture first so that GetCharacterInfo returns
        // their metrics.
        font.RequestCharactersInTexture(text, textMesh.fontSize, textMesh.fontStyle);
        CharacterInfo characterInfo;
        float lineCharWidth = 0;
        float textWidth = 0;
        string realText = string.Empty;

        int line = 1;
        for (int i = 0; i < text.Length; i++)
        {
            if (lineCharWidth > lineWidth)
            {
                lineCharWidth = 0;
                realText += "\n";
                line++;
            }
            font.GetCharacterInfo(text[i], out characterInfo, textMesh.fontSize);
            lineCharWidth += characterInfo.width;
            textWidth += characterInfo.width;
            realText += text[i];
        }

        // This writes the wrapped text into the mesh as a side effect.
        textMesh.text = realText;
        strs[0] = realText;
        strs[1] = line.ToString();
        strs[2] = text.Length.ToString();
        // The float width is rounded to a whole number so TextOfWidth can read it back with
        // int.Parse.
        strs[3] = Mathf.RoundToInt(textWidth).ToString();

        return strs;
    }

    /// <summary>
    /// Textmesh 换行处理
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static string TextOfNewline(EasyFontTextMesh textMesh, string text, int lineWidth)
    {
        return TextHandle(textMesh, text, lineWidth)[0];
    }

    /// <summary>
    /// Textmesh 行数计算
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static int TextOfLine(EasyFontTextMesh textMesh, string text, int lineWidth)
    {
        return int.Parse(TextHandle(textMesh, text, lineWidth)[1]);
    }

    /// <summary>
    /// Textmesh 字符串长度计算
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static int TextOfLenth(EasyFontTextMesh textMesh, string text, int lineWidth)
    {
        return int.Parse(TextHandle(textMesh, text, lineWidth)[2]);
    }

    /// <summary>
    /// Textmesh 字符串宽度计算
    /// </summary>
    /// <param name="textMesh">TextMesh</param>
    /// <param name="text">显示文本</param>
    /// <param name="lineWidth">最大宽度</param>
    /// <returns></returns>
    public static int TextOfWidth(EasyFontTextMesh textMesh, string text, int lineWidth)
    {
        return int.Parse(TextHandle(textMesh, text, lineWidth)[3]);
    }

    /// <summary>
    /// Same algorithm for EasyFontTextMesh, using FontType and FontSize and requesting glyphs
    /// without a font style.
    /// </summary>
    public static string[] TextHandle(EasyFontTextMesh textMesh, string text, int lineWidth)
    {
        string[] strs = new string[4];

        Font font = textMesh.FontType;
        font.RequestCharactersInTexture(text, textMesh.FontSize);
        CharacterInfo characterInfo;
        float lineCharWidth = 0;
        float textWidth = 0;
        string realText = string.Empty;

        int line = 1;
        for (int i = 0; i < text.Length; i++)
        {
            if (lineCharWidth > lineWidth)
            {
                lineCharWidth = 0;
                realText += "\n";
                line++;
            }
            font.GetCharacterInfo(text[i], out characterInfo, textMesh.FontSize);
            lineCharWidth += characterInfo.width;
            textWidth += characterInfo.width;
            realText += text[i];
        }

        textMesh.text = realText;
        strs[0] = realText;
        strs[1] = line.ToString();
        strs[2] = text.Length.ToString();
        strs[3] = Mathf.RoundToInt(textWidth).ToString();

        return strs;
    }

    /// <summary>
    /// Each setter rebuilds the vector and changes one component; the SetLocal* setters use
    /// localPosition, and the Set* setters use world position.
    /// </summary>
    public static void SetLocalX(this Transform t, float x)
    {
        t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
    }
    public static void SetLocalY(this Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }
    public static void SetLocalZ(this Transform t, float z)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
    }
    public static void SetX(this Transform t,float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }
    public static void SetY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }
    public static void SetZ(this Transform t, float z)
    {
        t.position = new Vector3(t.position.x, t.position.y, z);
    }
    public static void SetBoxColliderCenterZ(this BoxCollider b, float z)
    {
        b.center = new Vector3(b.center.x, b.center.y, z);
    }

    /// <summary>
    /// 计时开始
    /// </summary>
    public static void CodeCountTimeStart()
    {
        sw.Reset();
        sw.Start();
        // Logged right after Start, so the value shown is normally 0.
        Debug.Log(string.Format("<color=#FFFF00>代码计时开始:</color> <color=#66CC00>{0}ms</color>",sw.ElapsedMilliseconds.ToString()));
    }

    /// <summary>
    /// 计时结束
    /// </summary>
    public static void CodeCountTimeEnd()
    {
        sw.Stop();
        Debug.Log(string.Format("<color=#FFFF00>代码计时结束:</color> <color=#FF0000>{0}ms</color>", sw.ElapsedMilliseconds.ToString()));
    }


    /// <summary>
    /// Range is half-open: with min 0 and max 5, 4 is true and 5 is false.
    /// </summary>
    public static bool CheckValue(int value,int min,int max)
    {
        if(value>=min && value<max)
            return true;

        return false;
    }

    #region  扩展
    /// <summary>
    /// An empty list gives index −1, so List throws ArgumentOutOfRangeException.
    /// </summary>
    public static T GetLast<T>(this List<T> list) 
    {
        return list[list.Count - 1];
    }

    #endregion
}

public class AwardData
{
	public AwardData()
	{
	}
}
