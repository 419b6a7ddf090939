// Stand-in for iTween (Bob Berkebile's tween library): each tween is a component on the tweened object that moves
// its value over game time on the frame loop and calls its callbacks by method name; written from src's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>The eases src uses, plus easeOutExpo, the default.</summary>
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInCubic,
        easeOutCubic,
        easeOutCirc,
        easeInExpo,
        easeOutExpo,
        easeInOutSine,
        easeOutBack,
        linear,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    // Every running tween, so Stop can find those on an object.
    private static readonly List<iTween> running = new List<iTween>();

    private string type;
    private string method;
    private Dictionary<string, object> args;
    private float time = 1f;
    private float delay;
    private EaseType easeType = EaseType.easeOutExpo;
    private LoopType loopType = LoopType.none;

    private bool stopped;
    private bool begun;
    private bool reverse;
    private float delayElapsed;
    private float elapsed;

    // Values read when the tween begins.
    private Vector3 startVector;
    private Vector3 endVector;
    private Vector3 lastOffset;
    private bool local;
    private float startVolume, endVolume, startPitch, endPitch;
    private AudioSource audioSource;
    private List<Material> fadeMaterials;
    private List<float> fadeStartAlphas;
    private float endAlpha;
    private float fromValue, toValue;
    private bool intValue;

    /// <summary>Makes a Hashtable of key/value pairs: Hash("time", 1f, "y", 2f).</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves to "position", or to "x"/"y"/"z" (the other axes stay); world space unless "islocal".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "to", args); }

    /// <summary>Moves by "amount" or "x"/"y"/"z", along the object's own axes.</summary>
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, "move", "add", args); }

    /// <summary>Scales (local scale) to "scale" or to "x"/"y"/"z".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "to", args); }

    /// <summary>Adds "amount" or "x"/"y"/"z" to the local scale.</summary>
    public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, "scale", "add", args); }

    /// <summary>Rotates to the Euler angles "rotation" or "x"/"y"/"z", the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", "to", args); }

    /// <summary>Rotates by the Euler angles "amount" or "x"/"y"/"z".</summary>
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotate", "add", args); }

    /// <summary>Fades the material colour of the object's renderers (and its children's) to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "color", "fade", args); }

    /// <summary>Moves the object's AudioSource to "volume" and/or "pitch".</summary>
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "audio", "to", args); }

    /// <summary>Shakes the position by up to "amount" (or "x"/"y"/"z"), dying down, then puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", "position", args); }

    /// <summary>Shakes the Euler angles by up to "amount" (or "x"/"y"/"z"), dying down, then puts them back.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", "rotation", args); }

    /// <summary>Runs a number from "from" to "to", handing it to the "onupdate" method each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", "", args); }

    /// <summary>Stops every tween on the object, where it stands.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in Running())
        {
            if (tween.gameObject == target)
            {
                tween.Dispose();
            }
        }
    }

    /// <summary>Stops the object's tweens of a type ("move", "scale", "rotate", "color", "audio", "shake", "value"),
    /// or of a type and method ("moveto", "shakeposition").</summary>
    public static void Stop(GameObject target, string type)
    {
        string t = (type ?? "").ToLowerInvariant();
        foreach (iTween tween in Running())
        {
            if (tween.gameObject == target && (tween.type == t || tween.type + tween.method == t))
            {
                tween.Dispose();
            }
        }
    }

    private static List<iTween> Running()
    {
        running.RemoveAll(t => t == null || t.stopped);
        return new List<iTween>(running);
    }

    private static void Launch(GameObject target, string type, string method, Hashtable table)
    {
        if (target == null)
        {
            return;
        }
        Dictionary<string, object> args = new Dictionary<string, object>();
        if (table != null)
        {
            foreach (DictionaryEntry entry in table)
            {
                args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
            }
        }
        // A new tween of the same kind replaces the one running on the object (value tweens run side by side).
        if (type != "value")
        {
            foreach (iTween other in Running())
            {
                if (other.gameObject == target && other.type == type && other.method == method)
                {
                    other.Dispose();
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Init(type, method, args);
        running.Add(tween);
    }

    private void Init(string type, string method, Dictionary<string, object> args)
    {
        this.type = type;
        this.method = method;
        this.args = args;
        if (args.ContainsKey("time")) time = ToFloat(args["time"]);
        if (args.ContainsKey("delay")) delay = ToFloat(args["delay"]);
        if (args.ContainsKey("easetype"))
        {
            object e = args["easetype"];
            if (e is EaseType) easeType = (EaseType)e;
            else if (e is string) easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)e, true);
        }
        if (args.ContainsKey("looptype"))
        {
            object l = args["looptype"];
            if (l is LoopType) loopType = (LoopType)l;
            else if (l is string) loopType = (LoopType)Enum.Parse(typeof(LoopType), (string)l, true);
        }
        local = args.ContainsKey("islocal") && (bool)args["islocal"];
    }

    private void Dispose()
    {
        if (stopped)
        {
            return;
        }
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    private void OnDestroy()
    {
        stopped = true;
        running.Remove(this);
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        if (args == null)
        {
            // Added by hand rather than by a tween call: there is nothing to run.
            Dispose();
            return;
        }
        if (!running.Contains(this))
        {
            // A copy made by Instantiate of an object while it was tweening runs on as its own tween.
            running.Add(this);
        }
        float dt = Time.deltaTime;
        if (!begun)
        {
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
            }
            begun = true;
            Begin();
            Callback("onstart", Param("onstartparams"));
            if (stopped) return;
        }

        elapsed += dt;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float p = reverse ? 1f - t : t;
        Apply(p >= 1f ? 1f : p <= 0f ? 0f : Ease(easeType, p), t >= 1f);
        Callback("onupdate", type == "value" ? CurrentValue(p) : Param("onupdateparams"));
        if (stopped || t < 1f)
        {
            return;
        }

        switch (loopType)
        {
            case LoopType.loop:
                elapsed = 0f;
                if (method == "add" && type != "scale")
                {
                    // Back to the start for the next round.
                    Apply(0f, false);
                }
                break;
            case LoopType.pingPong:
                elapsed = 0f;
                reverse = !reverse;
                break;
            default:
                Callback("oncomplete", Param("oncompleteparams"));
                Dispose();
                break;
        }
    }

    private object Param(string key)
    {
        return args.ContainsKey(key) ? args[key] : null;
    }

    private void Callback(string key, object param)
    {
        string name = args.ContainsKey(key) ? args[key] as string : null;
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        GameObject receiver = args.ContainsKey(key + "target") ? args[key + "target"] as GameObject : gameObject;
        if (receiver == null)
        {
            return;
        }
        if (param == null)
        {
            receiver.SendMessage(name);
        }
        else
        {
            receiver.SendMessage(name, param);
        }
    }

    // Reads the start values and works out the end values.
    private void Begin()
    {
        Transform tr = transform;
        Vector3 amount = AmountOrAxes(Vector3.zero);
        switch (type + method)
        {
            case "moveto":
                startVector = local ? tr.localPosition : tr.position;
                endVector = args.ContainsKey("position") ? (Vector3)args["position"] : Axes(startVector);
                break;
            case "moveadd":
            case "rotateadd":
                endVector = amount;
                lastOffset = Vector3.zero;
                break;
            case "scaleto":
                startVector = tr.localScale;
                endVector = args.ContainsKey("scale") ? (Vector3)args["scale"] : Axes(startVector);
                break;
            case "scaleadd":
                startVector = tr.localScale;
                endVector = startVector + amount;
                break;
            case "rotateto":
                startVector = local ? tr.localEulerAngles : tr.eulerAngles;
                endVector = args.ContainsKey("rotation") ? (Vector3)args["rotation"] : Axes(startVector);
                endVector = startVector + new Vector3(ShortAngle(endVector.x - startVector.x), ShortAngle(endVector.y - startVector.y), ShortAngle(endVector.z - startVector.z));
                break;
            case "shakeposition":
                startVector = local ? tr.localPosition : tr.position;
                endVector = amount;
                break;
            case "shakerotation":
                startVector = tr.eulerAngles;
                endVector = amount;
                break;
            case "colorfade":
                fadeMaterials = new List<Material>();
                fadeStartAlphas = new List<float>();
                bool children = !args.ContainsKey("includechildren") || (bool)args["includechildren"];
                CollectMaterials(tr, children);
                endAlpha = args.ContainsKey("alpha") ? ToFloat(args["alpha"]) : args.ContainsKey("amount") ? ToFloat(args["amount"]) : 0f;
                break;
            case "audioto":
                audioSource = args.ContainsKey("audiosource") ? args["audiosource"] as AudioSource : GetComponent<AudioSource>();
                if (audioSource != null)
                {
                    startVolume = audioSource.volume;
                    startPitch = audioSource.pitch;
                    endVolume = args.ContainsKey("volume") ? ToFloat(args["volume"]) : startVolume;
                    endPitch = args.ContainsKey("pitch") ? ToFloat(args["pitch"]) : startPitch;
                }
                break;
            case "value":
                object from = Param("from");
                intValue = from is int;
                fromValue = from != null ? ToFloat(from) : 0f;
                toValue = args.ContainsKey("to") ? ToFloat(args["to"]) : 0f;
                break;
        }
    }

    // Sets the tweened value for an eased progress e (0 = start, 1 = end); done is the last frame.
    private void Apply(float e, bool done)
    {
        Transform tr = transform;
        switch (type + method)
        {
            case "moveto":
                if (local) tr.localPosition = Lerp(startVector, endVector, e);
                else tr.position = Lerp(startVector, endVector, e);
                break;
            case "moveadd":
                {
                    Vector3 offset = endVector * e;
                    tr.Translate(offset - lastOffset);
                    lastOffset = offset;
                }
                break;
            case "rotateadd":
                {
                    Vector3 offset = endVector * e;
                    tr.localEulerAngles = tr.localEulerAngles + (offset - lastOffset);
                    lastOffset = offset;
                }
                break;
            case "scaleto":
            case "scaleadd":
                tr.localScale = Lerp(startVector, endVector, e);
                break;
            case "rotateto":
                if (local) tr.localEulerAngles = Lerp(startVector, endVector, e);
                else tr.eulerAngles = Lerp(startVector, endVector, e);
                break;
            case "shakeposition":
                {
                    Vector3 pos = done ? startVector : startVector + Shake(endVector, elapsed / time);
                    if (local) tr.localPosition = pos;
                    else tr.position = pos;
                }
                break;
            case "shakerotation":
                tr.eulerAngles = done ? startVector : startVector + Shake(endVector, elapsed / time);
                break;
            case "colorfade":
                for (int i = 0; i < fadeMaterials.Count; i++)
                {
                    Color c = fadeMaterials[i].color;
                    c.a = fadeStartAlphas[i] + (endAlpha - fadeStartAlphas[i]) * e;
                    fadeMaterials[i].color = c;
                }
                break;
            case "audioto":
                if (audioSource != null)
                {
                    audioSource.volume = startVolume + (endVolume - startVolume) * e;
                    audioSource.pitch = startPitch + (endPitch - startPitch) * e;
                }
                break;
        }
    }

    // The value a ValueTo hands to its onupdate method: an int when "from" is an int, else a float.
    private object CurrentValue(float p)
    {
        float e = p >= 1f ? 1f : p <= 0f ? 0f : Ease(easeType, p);
        float v = fromValue + (toValue - fromValue) * e;
        if (intValue)
        {
            return (int)Math.Round(v);
        }
        return v;
    }

    private void CollectMaterials(Transform tr, bool children)
    {
        Renderer r = tr.GetComponent<Renderer>();
        if (r != null && r.material != null)
        {
            fadeMaterials.Add(r.material);
            fadeStartAlphas.Add(r.material.color.a);
        }
        if (children)
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                CollectMaterials(tr.GetChild(i), true);
            }
        }
    }

    private Vector3 AmountOrAxes(Vector3 baseValue)
    {
        if (args.ContainsKey("amount") && args["amount"] is Vector3)
        {
            return (Vector3)args["amount"];
        }
        return Axes(baseValue);
    }

    // baseValue with the axes given as "x"/"y"/"z" replaced.
    private Vector3 Axes(Vector3 baseValue)
    {
        if (args.ContainsKey("x")) baseValue.x = ToFloat(args["x"]);
        if (args.ContainsKey("y")) baseValue.y = ToFloat(args["y"]);
        if (args.ContainsKey("z")) baseValue.z = ToFloat(args["z"]);
        return baseValue;
    }

    // A random offset within amount, shrinking to nothing as the shake runs out.
    private static Vector3 Shake(Vector3 amount, float t)
    {
        float left = 1f - Mathf.Clamp01(t);
        return new Vector3(
            UnityEngine.Random.Range(-amount.x, amount.x) * left,
            UnityEngine.Random.Range(-amount.y, amount.y) * left,
            UnityEngine.Random.Range(-amount.z, amount.z) * left);
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
    {
        return a + (b - a) * e;
    }

    private static float ShortAngle(float a)
    {
        a %= 360f;
        if (a > 180f) a -= 360f;
        if (a < -180f) a += 360f;
        return a;
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeOutCubic:
                {
                    float u = 1f - t;
                    return 1f - u * u * u;
                }
            case EaseType.easeOutCirc:
                {
                    float u = t - 1f;
                    return Mathf.Sqrt(1f - u * u);
                }
            case EaseType.easeInExpo:
                return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
            case EaseType.easeInOutSine:
                return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
            case EaseType.easeOutBack:
                {
                    const float c1 = 1.70158f;
                    const float c3 = c1 + 1f;
                    float u = t - 1f;
                    return 1f + c3 * u * u * u + c1 * u * u;
                }
            case EaseType.easeOutExpo:
            default:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
