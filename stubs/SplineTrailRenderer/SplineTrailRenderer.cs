// Stand-in for the Spline Trail Renderer asset: the trail component and the spline class whose
// SubKnot the asset's Knot (in the game's sources) holds. Nothing is drawn; the trail records the
// points its object passes through each frame, and Clear empties it.
using System.Collections.Generic;
using UnityEngine;

public class SplineTrailRenderer : MonoBehaviour
{
    public float segmentLength = 0.2f;

    readonly List<Vector3> points = new List<Vector3>();

    public void Clear()
    {
        points.Clear();
    }

    void Update()
    {
        Vector3 position = transform.position;
        if (points.Count == 0 || Vector3.Distance(points[points.Count - 1], position) >= segmentLength)
            points.Add(position);
    }
}

public class CatmullRomSpline
{
    public struct SubKnot
    {
        public Vector3 position;
    }
}
