// Working replacement for the iTween plug-in: the calls the scripts make (Hash, MoveTo, RotateTo, RotateAdd,
// ScaleTo, PunchScale, PunchPosition, Stop), tweening over scaled time. Keys are case-insensitive;
// oncomplete (with oncompleteparams) and onupdate are sent by name to the target object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Rotate, Scale, PunchScale, PunchPosition }

    Kind kind;
    Hashtable args;
    Vector3 from, to;
    float time = 1f, delay, elapsed;
    /// <summary>
    /// Position and rotation tweens default to local space here, whereas iTween defaults islocal to
    /// false, that is, world space.
    /// </summary>
    bool local = true, loop, running;
    string ease = "easeoutexpo";

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[(string)args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void RotateAdd(GameObject target, Hashtable args) { args["add"] = true; Launch(target, Kind.Rotate, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.PunchPosition, args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("islocal")) tween.local = (bool)args["islocal"];
        if (args.Contains("easetype")) tween.ease = args["easetype"].ToString().ToLowerInvariant();
        // Only looptype loop repeats; pingPong and any other value run once here, unlike in
        // iTween.
        tween.loop = args.Contains("looptype") && args["looptype"].ToString().ToLowerInvariant() == "loop";
        if (kind == Kind.PunchScale || kind == Kind.PunchPosition) tween.ease = "punch";
    }

    Vector3 Current
    {
        get
        {
            switch (kind)
            {
                case Kind.Move: case Kind.PunchPosition: return local ? transform.localPosition : transform.position;
                case Kind.Rotate: return local ? transform.localEulerAngles : transform.eulerAngles;
                default: return transform.localScale;
            }
        }
        set
        {
            switch (kind)
            {
                case Kind.Move: case Kind.PunchPosition: if (local) transform.localPosition = value; else transform.position = value; break;
                case Kind.Rotate: if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; break;
                default: transform.localScale = value; break;
            }
        }
    }

    float Arg(string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

    void Begin()
    {
        running = true;
        from = Current;
        Vector3 whole = kind == Kind.Move && args.Contains("position") ? (Vector3)args["position"]
                      : kind == Kind.Scale && args.Contains("scale") ? (Vector3)args["scale"] : from;
        if (kind == Kind.PunchScale || kind == Kind.PunchPosition || args.Contains("add"))
            to = new Vector3(Arg("x", 0), Arg("y", 0), Arg("z", 0));
        else
            to = new Vector3(Arg("x", whole.x), Arg("y", whole.y), Arg("z", whole.z));
        if (args.Contains("add")) to = from + to;
    }

    void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0) return;
            Begin();
        }
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
        if (ease == "punch")
            Current = from + to * (float)(Math.Sin(t * Math.PI * 6) * (1 - t));
        else
            Current = from + (to - from) * Ease(t);
        if (args.Contains("onupdate")) gameObject.SendMessage((string)args["onupdate"], null);
        if (this == null || t < 1f) return;
        if (loop) { elapsed = 0; Current = from; return; }
        Destroy(this);
        destroyed = true;
        if (args.Contains("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case "linear": return t;
            case "easeinoutback":
                const float s = 1.70158f * 1.525f;
                t *= 2;
                if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                t -= 2;
                return 0.5f * (t * t * ((s + 1) * t + s) + 2);
            // Every ease name except linear and easeinoutback falls to this easeOutExpo curve,
            // while iTween has a curve for each of its ease types.
            default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
