// A small replacement for the iTween plug-in, not iTween itself: written from its callers in src/Assets,
// with only the members that they call. A tween is a component on the moved object that advances with
// the engine's frames, lands exactly on its target and then sends "oncomplete" to the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool rotation;
    Vector3 from, to;
    float time, delay, elapsed;
    string easeType, loopType, oncomplete;

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        Launch(target, args, false, (Vector3)args["position"]);
    }

    public static void RotateTo(GameObject target, Hashtable args) {
        Launch(target, args, true, (Vector3)args["rotation"]);
    }

    public static void MoveBy(GameObject target, Hashtable args) {
        Launch(target, args, false, target.transform.position + new Vector3(Convert.ToSingle(args["x"]), 0, 0));
    }

    // "x" counts whole turns about x.
    public static void RotateBy(GameObject target, Hashtable args) {
        Launch(target, args, true, target.transform.eulerAngles + new Vector3(Convert.ToSingle(args["x"]) * 360, 0, 0));
    }

    static void Launch(GameObject target, Hashtable args, bool rotation, Vector3 to) {
        iTween tween = target.AddComponent<iTween>();
        tween.rotation = rotation;
        tween.from = rotation ? target.transform.eulerAngles : target.transform.position;
        tween.to = to;
        tween.time = Convert.ToSingle(args["time"] ?? 1);
        tween.delay = Convert.ToSingle(args["delay"] ?? 0);
        tween.easeType = (string)args["easetype"];
        tween.loopType = (string)args["looptype"];
        tween.oncomplete = (string)args["oncomplete"];
    }

    void Update() {
        elapsed += Time.deltaTime;
        if (elapsed < delay) {
            return;
        }
        float t = Math.Min(1, (elapsed - delay) / time);
        Vector3 value = t < 1 ? from + (to - from) * Ease(t) : to;
        if (rotation) {
            transform.eulerAngles = value;
        } else {
            transform.position = value;
        }
        if (t < 1) {
            return;
        }
        if (loopType == "pingPong") {
            Vector3 back = from;
            from = to;
            to = back;
            elapsed = delay;
            return;
        }
        Destroy(this);
        if (oncomplete != null) {
            gameObject.SendMessage(oncomplete);
        }
    }

    // The share of the way done at t, the share of the time gone.
    float Ease(float t) {
        switch (easeType) {
            case "easeInOutExpo":
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1 - (float)Math.Pow(2, 10 - 20 * t) / 2;
            case "easeInOutBack":
                const float overshoot = 1.70158f * 1.525f;
                float u = 2 * t;
                if (u < 1) {
                    return u * u * ((overshoot + 1) * u - overshoot) / 2;
                }
                u -= 2;
                return (u * u * ((overshoot + 1) * u + overshoot) + 2) / 2;
            default:
                return t;
        }
    }
}
