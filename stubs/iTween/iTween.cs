// Stand-in for the iTween tween library: Hash, MoveTo (along a path or to a position, by time or
// speed, with delay, onupdate and oncomplete callbacks) and ShakePosition, run frame by frame.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each MoveTo or ShakePosition call adds one iTween component, which moves or shakes its object in
/// Update and removes itself when done. Unlike iTween, which defaults to easeOutExpo, movement here
/// is linear in time with no easing. Keys such as easetype, looptype and onstart are never read.
/// </summary>
public class iTween : MonoBehaviour
{
    enum Kind { Move, Shake }

    Kind kind;
    Vector3[] points;
    Vector3 amount;
    Vector3 origin;
    float time;
    float delay;
    float elapsed;
    bool islocal;
    string onUpdate;
    object onUpdateTarget;
    string onComplete;
    object onCompleteTarget;
    object onCompleteParams;

    /// <summary> Builds the argument table from name/value pairs. </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Moves target through "path" (Vector3[] or Transform[]) or to "position" over "time"
    /// seconds (or at "speed" units a second), after "delay" seconds.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = Kind.Move;
        tween.islocal = GetBool(args, "islocal");
        List<Vector3> list = new List<Vector3>();
        list.Add(tween.islocal ? target.transform.localPosition : target.transform.position);
        object path = args["path"];
        if (path is Vector3[])
        {
            list.AddRange((Vector3[])path);
        }
        else if (path is Transform[])
        {
            foreach (Transform t in (Transform[])path)
            {
                if (t != null)
                {
                    list.Add(tween.islocal ? t.localPosition : t.position);
                }
            }
        }
        else if (args["position"] is Vector3)
        {
            list.Add((Vector3)args["position"]);
        }
        else if (args["position"] is Transform)
        {
            Transform t = (Transform)args["position"];
            list.Add(tween.islocal ? t.localPosition : t.position);
        }
        tween.points = list.ToArray();
        tween.time = GetFloat(args, "time", -1f);
        if (tween.time < 0f)
        {
            float speed = GetFloat(args, "speed", 0f);
            tween.time = speed > 0f ? PathLength(tween.points) / speed : 1f;
        }
        tween.Setup(args);
    }

    /// <summary> Shakes target by up to "amount" around where it stands for "time" seconds. </summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = Kind.Shake;
        tween.islocal = true;
        tween.origin = target.transform.localPosition;
        tween.amount = args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero;
        tween.time = GetFloat(args, "time", 1f);
        tween.Setup(args);
    }

    void Setup(Hashtable args)
    {
        delay = GetFloat(args, "delay", 0f);
        onUpdate = args["onupdate"] as string;
        onUpdateTarget = args["onupdatetarget"];
        onComplete = args["oncomplete"] as string;
        onCompleteTarget = args["oncompletetarget"];
        onCompleteParams = args["oncompleteparams"];
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (kind == Kind.Move)
        {
            Place(PointOnPath(points, t));
        }
        else
        {
            Vector3 shake = t < 1f
                ? new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * (1f - t)
                : Vector3.zero;
            transform.localPosition = origin + shake;
        }
        // onupdateparams is never read, so the update callback always gets null here, whereas
        // iTween passes that argument.
        Call(onUpdateTarget, onUpdate, null);
        if (t >= 1f)
        {
            Destroy(this);
            Call(onCompleteTarget, onComplete, onCompleteParams);
        }
    }

    void Place(Vector3 pos)
    {
        if (islocal)
        {
            transform.localPosition = pos;
        }
        else
        {
            transform.position = pos;
        }
    }

    void Call(object target, string method, object param)
    {
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject go = target as GameObject;
        if (go == null && target is Component)
        {
            go = ((Component)target).gameObject;
        }
        else if (go == null && target != null)
        {
            // A plain object (a window's controller) gets the call on itself.
            System.Reflection.MethodInfo m = target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { param });
            }
            return;
        }
        if (go == null)
        {
            go = gameObject;
        }
        go.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }

    static float PathLength(Vector3[] pts)
    {
        float length = 0f;
        for (int i = 1; i < pts.Length; i++)
        {
            length += Vector3.Distance(pts[i - 1], pts[i]);
        }
        return length;
    }

    /// <summary> The point at fraction t of the path's length (straight lines between points). </summary>
    static Vector3 PointOnPath(Vector3[] pts, float t)
    {
        if (pts.Length == 0)
        {
            return Vector3.zero;
        }
        float total = PathLength(pts);
        if (pts.Length == 1 || total <= 0f)
        {
            return pts[pts.Length - 1];
        }
        float want = total * t;
        for (int i = 1; i < pts.Length; i++)
        {
            float seg = Vector3.Distance(pts[i - 1], pts[i]);
            if (want <= seg && seg > 0f)
            {
                return Vector3.Lerp(pts[i - 1], pts[i], want / seg);
            }
            want -= seg;
        }
        return pts[pts.Length - 1];
    }

    static float GetFloat(Hashtable args, string key, float fallback)
    {
        object v = args[key];
        if (v is float) return (float)v;
        if (v is double) return (float)(double)v;
        if (v is int) return (int)v;
        return fallback;
    }

    static bool GetBool(Hashtable args, string key)
    {
        object v = args[key];
        return v is bool && (bool)v;
    }
}
