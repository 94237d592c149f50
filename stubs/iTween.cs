// Stand-in for the iTween asset, not the real one: a small working replacement of MoveTo, RotateTo and
// ScaleTo as the game's scripts call them. It runs as a behaviour on its target, in scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { linear, easeOutElastic, easeOutBounce }

    public string method;
    Hashtable args;
    Vector3 from, to;
    float elapsed;
    bool running;

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        Launch(target, "MoveTo", args);
    }

    public static void RotateTo(GameObject target, Hashtable args) {
        Launch(target, "RotateTo", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args) {
        Launch(target, "ScaleTo", args);
    }

    static void Launch(GameObject target, string method, Hashtable args) {
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = args;
    }

    float Get(string key, float value) {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : value;
    }

    Vector3 value {
        get {
            if (method == "MoveTo") {
                return transform.localPosition;
            }
            return method == "RotateTo" ? transform.eulerAngles : transform.localScale;
        }
        set {
            if (method == "MoveTo") {
                transform.localPosition = value;
            } else if (method == "RotateTo") {
                transform.eulerAngles = value;
            } else {
                transform.localScale = value;
            }
        }
    }

    void Update() {
        elapsed += Time.deltaTime;
        float delay = Get("delay", 0f);
        if (elapsed < delay) {
            return;
        }
        if (!running) {
            running = true;
            from = value;
            to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
        }
        float t = Math.Min((elapsed - delay) / Get("time", 1f), 1f);
        // A tween made without an easetype fails on this cast, where iTween falls back to its
        // default ease.
        float eased = Ease((EaseType)args["easetype"], t);
        value = new Vector3(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased, from.z + (to.z - from.z) * eased);
        if (t >= 1f) {
            gameObject.components.Remove(this);
            // An oncomplete without an oncompletetarget fails on the cast below, where iTween
            // sends it to the tweened object.
            if (args.Contains("oncomplete")) {
                ((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
            }
        }
    }

    static float Ease(EaseType type, float t) {
        if (t >= 1f) {
            return 1f;
        }
        if (type == EaseType.easeOutElastic) {
            return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
        }
        if (type == EaseType.easeOutBounce) {
            if (t < 1f / 2.75f) {
                return 7.5625f * t * t;
            } else if (t < 2f / 2.75f) {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            } else if (t < 2.5f / 2.75f) {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
        return t;
    }
}
