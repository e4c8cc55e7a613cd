// Stand-in for the iTween plug-in, which no registry serves. Each tween is an iTween component on
// its object: after "delay", over "time", it brings the position, scale, z angle or renderer alpha
// to its target (linearly: easing is not reproduced), calls "onstart" and "oncomplete" through
// SendMessage and removes itself; looptype pingPong goes back and forth until it is destroyed. The
// camera fade is an object that keeps its amount, 0 to 1, which the host reads as CameraFadeAmount.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private static GameObject cameraFade;
    private static float fadeAmount;

    private string kind;
    private Hashtable args;
    private float time, delay, elapsed;
    private bool running, pingPong;
    private float[] from, to;
    private Renderer[] faded;

    /// <summary>The host's part: how dark the camera fade is, 0 (clear) to 1 (black).</summary>
    public static float CameraFadeAmount
    {
        get { return cameraFade != null ? fadeAmount : 0f; }
    }

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scalefrom", args); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "scaleby", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "punch", args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, "fadefrom", args); }

    public static void CameraFadeAdd()
    {
        if (cameraFade != null) return;
        cameraFade = new GameObject("iTween Camera Fade");
        fadeAmount = 0f;
    }

    public static void CameraFadeTo(Hashtable args)
    {
        CameraFadeAdd();
        Launch(cameraFade, "camerafade", args);
    }

    public static void CameraFadeFrom(Hashtable args)
    {
        CameraFadeAdd();
        Launch(cameraFade, "camerafadefrom", args);
    }

    public static int Count(GameObject target)
    {
        return target.GetComponents<iTween>().Length;
    }

    private static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        tween.pingPong = args.ContainsKey("looptype") && args["looptype"].ToString().ToLowerInvariant() == "pingpong";

        // A "from" tween shows its start at once and goes back to what the object had.
        if (kind == "scalefrom" || kind == "fadefrom" || kind == "camerafadefrom")
        {
            tween.Capture();
            float[] start = tween.to;
            tween.to = tween.from;
            tween.from = start;
            tween.Apply(0f);
        }
    }

    private static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    /// <summary>Takes the current values as the start and the arguments as the target.</summary>
    private void Capture()
    {
        Vector3 p = transform.position, s = transform.localScale;
        switch (kind)
        {
            case "move":
                Vector3 target = args.ContainsKey("position") ? (Vector3)args["position"] : p;
                from = new[] { p.x, p.y, p.z };
                to = new[] { Number(args, "x", target.x), Number(args, "y", target.y), Number(args, "z", target.z) };
                break;
            case "scale":
            case "scalefrom":
                from = new[] { s.x, s.y, s.z };
                to = new[] { Number(args, "x", s.x), Number(args, "y", s.y), Number(args, "z", s.z) };
                break;
            case "scaleby":
                from = new[] { s.x, s.y, s.z };
                to = new[] { s.x * Number(args, "x", 1f), s.y * Number(args, "y", 1f), s.z * Number(args, "z", 1f) };
                break;
            case "rotate":
            case "punch":
                // Only the z angle is tweened in this stub, where the real RotateTo and
                // PunchRotation also take x and y.
                float z = transform.rotation.eulerAngles.z;
                from = new[] { z };
                to = new[] { kind == "rotate" ? Number(args, "z", z) : z + Number(args, "z", 0f) };
                break;
            case "fade":
            case "fadefrom":
                faded = GetComponentsInChildren<Renderer>();
                from = faded.Select(r => r.material.color.a).ToArray();
                float alpha = Number(args, "alpha", Number(args, "amount", 0f));
                to = faded.Select(r => alpha).ToArray();
                break;
            default:
                from = new[] { fadeAmount };
                to = new[] { Number(args, "amount", 0f) };
                break;
        }
    }

    private void Apply(float t)
    {
        float[] v = from.Select((f, i) => f + (to[i] - f) * t).ToArray();
        // Punch swings once out to the offset and back along a half sine, where iTween's punch
        // shakes back and forth and dies down.
        if (kind == "punch") v[0] = from[0] + (to[0] - from[0]) * (float)Math.Sin(Math.PI * t);

        switch (kind)
        {
            case "move":
                transform.position = new Vector3(v[0], v[1], v[2]);
                break;
            case "scale":
            case "scalefrom":
            case "scaleby":
                transform.localScale = new Vector3(v[0], v[1], v[2]);
                break;
            case "rotate":
            case "punch":
                transform.rotation = Quaternion.Euler(0f, 0f, v[0]);
                break;
            case "fade":
            case "fadefrom":
                for (int i = 0; i < faded.Length; i++)
                {
                    Color c = faded[i].material.color;
                    faded[i].material.color = new Color(c.r, c.g, c.b, v[i]);
                }
                break;
            default:
                fadeAmount = v[0];
                break;
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;

        if (!running)
        {
            running = true;
            if (from == null) Capture();
            Message("onstart");
        }

        float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        Apply(t);
        if (t < 1f) return;

        if (pingPong)
        {
            float[] start = from;
            from = to;
            to = start;
            elapsed = delay;
            return;
        }

        Destroy(this);
        Message("oncomplete");
    }

    private void Message(string key)
    {
        // The message goes to the tweened object with no argument; the real iTween also honours
        // oncompletetarget and oncompleteparams, which this stub ignores.
        if (args.ContainsKey(key)) gameObject.SendMessage((string)args[key]);
    }
}
