// Stand-in for iTween (a tween component driven by Hashtable arguments), written from what src/ calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool rotate, local, started, done;
    float time = 1f, elapsed;
    string ease, onComplete;
    GameObject onCompleteTarget;
    Vector3 from, to;

    /// <summary>
    /// An odd number of arguments drops the last one here; iTween's own Hash logs an error and
    /// returns null instead.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, "position");
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, "rotation");
    }

    static void Launch(GameObject target, Hashtable args, bool rotate, string key)
    {
        iTween it = target.AddComponent<iTween>();
        it.rotate = rotate;
        it.to = (Vector3)args[key];
        it.local = args["islocal"] is bool b && b;
        if (args["time"] != null)
        {
            it.time = Convert.ToSingle(args["time"]);
        }
        it.ease = ((string)args["easetype"]).ToLowerInvariant();
        it.onComplete = args["oncomplete"] as string;
        it.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
    }

    Vector3 Value
    {
        get
        {
            Transform t = transform;
            return rotate ? (local ? t.localEulerAngles : t.eulerAngles) : (local ? t.localPosition : t.position);
        }
        set
        {
            Transform t = transform;
            if (rotate && local) t.localEulerAngles = value;
            else if (rotate) t.eulerAngles = value;
            else if (local) t.localPosition = value;
            else t.position = value;
        }
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (!started)
        {
            started = true;
            from = Value;
            if (rotate)
            {
                to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
            }
        }
        float p = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        float e = p >= 1f ? 1f : Curve(ease, p);
        Value = from + (to - from) * e;
        if (p >= 1f)
        {
            done = true;
            Destroy(this);
            if (onComplete != null)
            {
                onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    static float Turn(float a, float b)
    {
        float d = (b - a) % 360f;
        return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
    }

    /// <summary>
    /// Only these three ease names work in this stub, and any other throws; iTween itself also
    /// offers curves such as linear.
    /// </summary>
    static float Curve(string name, float p)
    {
        switch (name)
        {
            case "easeoutelastic":
                return (float)(Math.Pow(2, -10 * p) * Math.Sin((p - 0.075) * 2 * Math.PI / 0.3) + 1);
            case "easeoutback":
                float q = p - 1f;
                return q * q * (2.70158f * q + 1.70158f) + 1f;
            case "easeinoutcubic":
                return p < 0.5f ? 4f * p * p * p : 1f - (float)Math.Pow(2 - 2 * p, 3) / 2f;
            default:
                throw new NotSupportedException("iTween ease " + name);
        }
    }
}
