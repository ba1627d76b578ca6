/*
 * Defines one cubic Bezier segment from this point to connectedPoint, shaped by this point's
 * control child and the connected point's control child. GetPoint caches the four curve points and
 * rebuilds them when the cache is empty or the caller asks. The editor gizmo redraws the segment
 * and refreshes the same cache.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SplinePoint : MonoBehaviour
{
    [SerializeField]
    private SplinePoint connectedPoint;

    private GameObject controlPoint;

    private Vector3[] points = new Vector3[0];

    void Start()
    {
        // Keeps the first child as the control handle and destroys any others, or creates a handle
        // at this point's position when there are no children.
        if (transform.childCount > 0)
        {
            controlPoint = transform.GetChild(0).gameObject;
            for (int i = 1; i < transform.childCount; ++i)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
        else
        {
            controlPoint = new GameObject();
            controlPoint.transform.parent = transform;
            controlPoint.transform.localPosition = Vector3.zero;
        }
        controlPoint.name = gameObject.name + "_ctrl";
    }

    public SplinePoint GetConnectedPoint()
    {
        return connectedPoint;
    }
    public GameObject GetControlPoint()
    {
        return controlPoint;
    }

    public bool GetPoint(ref Vector3 point, float t, bool updatePoints = false)
    {
        // If the connected point's control is not created yet, the cache stays as it is, so a
        // failed rebuild keeps the previous curve, and an empty cache makes the call return false.
        if (points.Length == 0 || updatePoints)
        {
            if (connectedPoint!=null)
            {
                GameObject cp = connectedPoint.GetControlPoint();
                if (cp != null)
                {
                    // The second curve point mirrors this point's handle through the point, 2P -
                    // C: a point at (0,0,0) with its handle at (1,0,0) leaves toward (-1,0,0).
                    points = new Vector3[] {transform.position, transform.position - (controlPoint.transform.position - transform.position), cp.transform.position, connectedPoint.transform.position };
                }
            }
        }
        if (points.Length == 0)
            return false;
        point = BezierCurve(points, t);
        return true;
    }

    void OnDrawGizmos()
    {
        // In edit mode, gizmos can be drawn before Start has run, so the control handle is set up
        // here first.
        if (controlPoint == null)
            Start();

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.1f);

        if (connectedPoint != null)
        {
            GameObject cp = connectedPoint.GetControlPoint();
            if (cp != null)
            {
                Vector3 currPoint = transform.position;
                points = new Vector3[] { transform.position, transform.position - (controlPoint.transform.position - transform.position), cp.transform.position, connectedPoint.transform.position};
                const float step = 0.01f;
                for (float t = step; t <= 1.0f; t+=step)
                {
                    Vector3 bpoint = BezierCurve(points, t);
                    Gizmos.DrawLine(currPoint, bpoint);
                    currPoint = bpoint;
                }
            }
        }

        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(controlPoint.transform.position, 0.1f);
    }

    /// <summary>
    /// Bernstein form for 2 to 4 points; with 4 points at t = 0.5 the weights are 0.125, 0.375,
    /// 0.375 and 0.125.
    /// </summary>
    Vector3 BezierCurve(Vector3[] points, float t)
    {
        if (points.Length < 2 || points.Length > 4)
            throw new UnityException("BezierCurve(): invalid arguments!");
        int n = points.Length - 1;
        float a = Mathf.Pow((1 - t), n);
        float b = Mathf.Pow(t, n);
        Vector3 result = points[0] * a + points[n] * b;
        if (points.Length > 2)
        {
            float pwr = Mathf.Pow((1 - t), (n - 1)) * n * t;
            result += points[1] * pwr;
        }
        if (points.Length > 3)
        {
            float pwr = Mathf.Pow(t, (n - 1)) * n * (1 - t);
            result += points[2] * pwr;
        }
        return result;
    }
}
