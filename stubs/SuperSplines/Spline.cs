// Stand-in for SuperSplines: a spline through its node transforms, parameterised 0..1 by arc length.
// Between nodes it is piecewise linear; orientation looks along the segment with the up vector
// blended between the two nodes' rotations. autoClose adds the segment back to the first node and
// wraps parameters outside 0..1.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    public enum InterpolationMode { Hermite }
    public enum RotationMode { None, Tangent }
    public enum TangentMode { UseNormalizedTangents }
    public enum NormalMode { UseGlobalSplineNormal }
    public enum UpdateMode { DontUpdate }

    public bool autoClose;
    public InterpolationMode interpolationMode;
    public RotationMode rotationMode = RotationMode.Tangent;
    public TangentMode tangentMode;
    public NormalMode normalMode;
    public UpdateMode updateMode;

    // Nodes in order; when empty, the SplineNode children of this object are the nodes.
    public List<SplineNode> splineNodesArray = new List<SplineNode>();

    public SplineNode[] SplineNodes
    {
        get
        {
            List<SplineNode> nodes = new List<SplineNode>();
            if (splineNodesArray.Count > 0)
            {
                foreach (SplineNode node in splineNodesArray)
                    if (node != null) nodes.Add(node);
                return nodes.ToArray();
            }
            foreach (Transform child in transform)
            {
                SplineNode node = child.GetComponent<SplineNode>();
                if (node != null) nodes.Add(node);
            }
            return nodes.ToArray();
        }
    }

    public float Length
    {
        get
        {
            List<Vector3> points = Points();
            float length = 0f;
            for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
            return length;
        }
    }

    public GameObject AddSplineNode()
    {
        GameObject go = new GameObject("SplineNode");
        go.transform.parent = transform;
        splineNodesArray.Add(go.AddComponent<SplineNode>());
        return go;
    }

    public Vector3 GetPositionOnSpline(float param)
    {
        List<Vector3> points = Points();
        if (points.Count == 0) return transform.position;
        int segment;
        float f;
        Locate(points, param, out segment, out f);
        if (segment < 0) return points[0];
        return Vector3.Lerp(points[segment], points[segment + 1], f);
    }

    public Quaternion GetOrientationOnSpline(float param)
    {
        List<Vector3> points = Points();
        SplineNode[] nodes = SplineNodes;
        if (points.Count == 0) return transform.rotation;
        int segment;
        float f;
        Locate(points, param, out segment, out f);
        if (segment < 0) return nodes[0].Rotation;
        Quaternion from = nodes[segment % nodes.Length].Rotation;
        Quaternion to = nodes[(segment + 1) % nodes.Length].Rotation;
        Vector3 up = Quaternion.Slerp(from, to, f) * Vector3.up;
        Vector3 tangent = points[segment + 1] - points[segment];
        if (rotationMode == RotationMode.None || tangent.sqrMagnitude < 1e-10f) return Quaternion.Slerp(from, to, f);
        return Quaternion.LookRotation(tangent, up);
    }

    public float ConvertNormalizedParameterToDistance(float param)
    {
        return param * Length;
    }

    public float ConvertDistanceToNormalizedParameter(float distance)
    {
        float length = Length;
        return length > 0f ? distance / length : 0f;
    }

    // Samples start..end by step, then refines around the best sample iterations times.
    public float GetClosestPointParam(Vector3 point, int iterations = 5, float start = 0f, float end = 1f, float step = 0.01f)
    {
        return ClosestParam(p => (GetPositionOnSpline(p) - point).sqrMagnitude, iterations, start, end, step);
    }

    public float GetClosestPointParamToRay(Ray ray, int iterations = 5, float start = 0f, float end = 1f, float step = 0.01f)
    {
        return ClosestParam(p =>
        {
            Vector3 v = GetPositionOnSpline(p) - ray.origin;
            return Vector3.Cross(ray.direction, v).sqrMagnitude;
        }, iterations, start, end, step);
    }

    float ClosestParam(System.Func<float, float> distance, int iterations, float start, float end, float step)
    {
        if (step <= 0f) step = 0.01f;
        float best = start;
        float bestDistance = distance(start);
        for (float p = start + step; p <= end + step * 0.5f; p += step)
        {
            float q = Mathf.Min(p, end);
            float d = distance(q);
            if (d < bestDistance)
            {
                best = q;
                bestDistance = d;
            }
        }
        for (int i = 0; i < iterations; i++)
        {
            step *= 0.5f;
            float lower = Mathf.Max(start, best - step);
            float upper = Mathf.Min(end, best + step);
            float dl = distance(lower);
            float du = distance(upper);
            if (dl < bestDistance) { best = lower; bestDistance = dl; }
            if (du < bestDistance) { best = upper; bestDistance = du; }
        }
        return best;
    }

    List<Vector3> Points()
    {
        List<Vector3> points = new List<Vector3>();
        foreach (SplineNode node in SplineNodes) points.Add(node.Position);
        if (autoClose && points.Count > 1) points.Add(points[0]);
        return points;
    }

    // Finds the segment and the fraction inside it for a 0..1 parameter (segment -1: a single point).
    void Locate(List<Vector3> points, float param, out int segment, out float f)
    {
        segment = -1;
        f = 0f;
        if (points.Count < 2) return;
        param = autoClose ? param - Mathf.Floor(param) : Mathf.Clamp01(param);
        float total = 0f;
        for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
        float target = param * total;
        float walked = 0f;
        for (int i = 1; i < points.Count; i++)
        {
            float length = Vector3.Distance(points[i - 1], points[i]);
            if (walked + length >= target || i == points.Count - 1)
            {
                segment = i - 1;
                f = length > 0f ? Mathf.Clamp01((target - walked) / length) : 0f;
                return;
            }
            walked += length;
        }
    }
}

public class SplineNode : MonoBehaviour
{
    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion Rotation
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }
}
