// Stand-in for the iTween tween library: iTween.MoveTo along a path (or to a position) with the
// args from iTween.Hash. The mover is a component put on the moved object; it advances with the
// frame step, moves piecewise-linearly through the points, then sends the "oncomplete" message and
// removes itself.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeOutExpo }

    Vector3[] points;
    float[] lengths;
    float total;
    float time = 1f;
    float delay;
    float elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    string onComplete;
    GameObject onCompleteTarget;
    object onCompleteParams;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        iTween mover = target.AddComponent<iTween>();
        mover.Setup(target, args);
    }

    void Setup(GameObject target, Hashtable args)
    {
        List<Vector3> list = new List<Vector3> { transform.position };
        if (args["path"] is Vector3[]) list.AddRange((Vector3[])args["path"]);
        else if (args["position"] is Vector3) list.Add((Vector3)args["position"]);
        else if (args["position"] is Transform) list.Add(((Transform)args["position"]).position);
        points = list.ToArray();
        lengths = new float[points.Length];
        for (int i = 1; i < points.Length; i++)
        {
            total += Vector3.Distance(points[i - 1], points[i]);
            lengths[i] = total;
        }
        // Only time, delay, easetype, path, position and the three oncomplete keys are read; real
        // iTween also honours MoveTo keys such as speed, islocal, orienttopath and looptype, which
        // this stub ignores.
        if (args.ContainsKey("time")) time = System.Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) delay = System.Convert.ToSingle(args["delay"]);
        object ease = args["easetype"];
        if (ease is EaseType) easeType = (EaseType)ease;
        else if (ease is string) System.Enum.TryParse((string)ease, true, out easeType);
        onComplete = args["oncomplete"] as string;
        onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        onCompleteParams = args["oncompleteparams"];
    }

    void Update()
    {
        if (points == null) return;
        float dt = Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            delay = 0f;
        }
        elapsed += dt;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.position = PointAt(Ease(t) * total);
        if (t < 1f) return;

        points = null;
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
        {
            if (onCompleteParams != null)
                onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
            else
                onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Follows straight segments between the points, with lengths holding the running distance at
    /// each point, whereas real iTween's path movement follows a curve through them.
    /// </summary>
    Vector3 PointAt(float distance)
    {
        for (int i = 1; i < points.Length; i++)
        {
            if (distance > lengths[i] && i < points.Length - 1) continue;
            float segment = lengths[i] - lengths[i - 1];
            float f = segment > 0f ? (distance - lengths[i - 1]) / segment : 1f;
            return Vector3.LerpUnclamped(points[i - 1], points[i], f);
        }
        return points[points.Length - 1];
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default: return t;
        }
    }
}
