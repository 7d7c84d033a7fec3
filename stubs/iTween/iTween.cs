// Stand-in for the iTween tweening library: a tween is a component on its target that, after
// "delay" plus "time" (or the distance over "speed") of game time, or of real time where
// "ignoretimescale" says so, sets the end value and sends "onupdate" / "oncomplete" (with
// "oncompleteparams") to their targets by SendMessage, without requiring a receiver.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each call adds an iTween component to the target that reads its arguments once, snaps to the
/// start values at once for a From tween, and then on every frame advances its own clock, eases the
/// progress and writes the interpolated position, scale, angles, colour or value, removing itself
/// and sending oncomplete once progress reaches 1. Unlike the real iTween, which offers many more
/// ease curves and defaults to easeOutExpo, this stub knows only linear, easeInCubic and
/// easeOutCubic, and a missing or unknown ease type falls back to easeOutCubic.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutCubic }

    enum Kind { Move, Scale, Rotate, Fade, Color, Value }

    Kind kind;
    Hashtable args;
    Vector3 from, to;
    Color fromColor, toColor;
    float fromValue, toValue, duration, delay, elapsed;
    bool ignoreTimeScale, isLocal, valueIsVector;
    EaseType ease;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true, false); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true, false); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, false); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true, false); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, true); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false, false); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, true, false); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, false, false); }
    public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, true, false); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false, false); }

    static float Float(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) && args[key] != null ? Convert.ToSingle(args[key]) : fallback;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, bool reverse, bool by)
    {
        if (target == null) return;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = Float(args, "delay", 0f);
        tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        object easeArg = args["easetype"];
        tween.ease = easeArg is EaseType e ? e : easeArg is string s && Enum.TryParse(s, out EaseType p) ? p : EaseType.easeOutCubic;
        tween.Prepare(reverse, by);
        tween.duration = args.ContainsKey("speed") && !args.ContainsKey("time")
            ? Vector3.Distance(tween.from, tween.to) / Math.Max(Float(args, "speed", 1f), 1e-4f)
            : Float(args, "time", 1f);
        if (reverse) tween.Apply(0f);
    }

    Vector3 Current()
    {
        switch (kind)
        {
            case Kind.Move: return isLocal ? transform.localPosition : transform.position;
            case Kind.Scale: return transform.localScale;
            default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    /// <summary>Works out the start and end values; a "From" tween runs from the given value back to the current one.</summary>
    void Prepare(bool reverse, bool by)
    {
        switch (kind)
        {
            case Kind.Value:
                valueIsVector = args["from"] is Vector2 || args["from"] is Vector3;
                if (valueIsVector) { from = (Vector2)args["from"]; to = (Vector2)args["to"]; }
                else { fromValue = Float(args, "from", 0f); toValue = Float(args, "to", 0f); }
                return;
            case Kind.Fade:
            case Kind.Color:
                fromColor = ReadColor();
                toColor = kind == Kind.Color && args["color"] is Color c ? c : new Color(fromColor.r, fromColor.g, fromColor.b, Float(args, "alpha", 0f));
                if (reverse) { Color t = fromColor; fromColor = toColor; toColor = t; }
                return;
        }
        from = Current();
        Vector3 given = args["position"] is Vector3 p ? p : args["scale"] is Vector3 sc ? sc : args["rotation"] is Vector3 r ? r
            : new Vector3(Float(args, "x", from.x), Float(args, "y", from.y), Float(args, "z", from.z));
        to = by ? from + new Vector3(Float(args, "x", 0f), Float(args, "y", 0f), Float(args, "z", 0f)) * 360f : given;
        if (reverse) { Vector3 t = from; from = to; to = t; }
    }

    Color ReadColor()
    {
        Graphic g = GetComponent<Graphic>();
        if (g != null) return g.color;
        Renderer r = GetComponent<Renderer>();
        return r != null ? r.material.color : Color.white;
    }

    float Eased(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInCubic: return t * t * t;
            default: float u = t - 1f; return u * u * u + 1f;
        }
    }

    void Apply(float t)
    {
        float k = Eased(t);
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) transform.localPosition = Vector3.Lerp(from, to, k); else transform.position = Vector3.Lerp(from, to, k);
                break;
            case Kind.Scale: transform.localScale = Vector3.Lerp(from, to, k); break;
            case Kind.Rotate:
                Vector3 e = from + (to - from) * k;
                if (isLocal) transform.localEulerAngles = e; else transform.eulerAngles = e;
                break;
            case Kind.Fade:
            case Kind.Color:
                Color c = Color.Lerp(fromColor, toColor, k);
                foreach (Graphic g in GetComponentsInChildren<Graphic>(true)) g.color = kind == Kind.Fade ? new Color(g.color.r, g.color.g, g.color.b, c.a) : c;
                foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.material.color = c;
                break;
            case Kind.Value:
                object value = valueIsVector ? (object)(Vector2)Vector3.Lerp(from, to, k) : fromValue + (toValue - fromValue) * k;
                Send("onupdate", "onupdatetarget", value, true);
                return;
        }
        if (args.ContainsKey("onupdate")) Send("onupdate", "onupdatetarget", args["onupdateparams"], args.ContainsKey("onupdateparams"));
    }

    /// <summary>Sends a callback by name to its target GameObject (this one by default); any other target gets nothing.</summary>
    void Send(string key, string targetKey, object value, bool withValue)
    {
        if (!(args[key] is string method) || method.Length == 0) return;
        object target = args.ContainsKey(targetKey) ? args[targetKey] : gameObject;
        if (!(target is GameObject go) || go == null) return;
        if (withValue) go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay) return;
        float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
        Apply(t);
        if (t < 1f) return;
        Destroy(this);
        Send("oncomplete", "oncompletetarget", args["oncompleteparams"], args.ContainsKey("oncompleteparams"));
    }
}
