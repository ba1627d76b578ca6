/*
 * Static helpers for measuring the camera's view and testing visibility, stepping a value toward a
 * target, checking Unity objects, finding root objects in the active scene, picking the UI camera
 * and evaluating Bezier curves of two to four points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Utils
{
    /// <summary>
    /// Measures the world-space span from viewport corner 0 to corner 1. An orthographic camera of
    /// size 5 at 16:9 gives about 17.8 wide and 10 high.
    /// </summary>
    public static Vector3 CameraSize(Camera cam)
    {
        var size = cam.ViewportToWorldPoint(Vector3.one);
        var orig = cam.ViewportToWorldPoint(Vector3.zero);

        return size - orig;
    }

    public static bool IsVisibleFrom(Camera cam, Bounds bounds)
    {
        var planes = GeometryUtility.CalculateFrustumPlanes(cam);
        return GeometryUtility.TestPlanesAABB(planes, bounds);
    }

    /// <summary>
    /// Moves from toward to by time and clamps so it never passes the target. From 0 to 1 with time
    /// 0.3 gives 0.3, and from 0.9 gives 1.0. Returns false only when the value is already equal.
    /// </summary>
    public static bool MoveValue(ref float from, float to, float time)
    {
        if (from != to)
        {
            float direction = from > to ? -1 : 1;

            from += time * direction;

            if (direction < 0)
            {
                from = Mathf.Max(from, to);
            }
            else
            {
                from = Mathf.Min(from, to);
            }

            return true;
        }

        return false;
    }

    public static bool ValidObject(UnityEngine.Object obj)
    {
        // Unity overrides equality so that destroyed objects compare equal to null, and both
        // checks go through that.
        return obj != null && !obj.Equals(null);
    }

    /// <summary>
    /// Returns the first root object in scene order whose name equals name, or contains it when
    /// substr is true. Returns null if none matches.
    /// </summary>
    public static GameObject GetRootGO(string name, bool substr = false)
    {
        Scene scene = SceneManager.GetActiveScene();
        GameObject[] rootObjects = scene.GetRootGameObjects();
        if (substr == true)
        {
            foreach (var go in rootObjects)
            {
                if (go.name.Contains(name))
                {
                    return go;
                }
            }
        }
        else
        {
            foreach (var go in rootObjects)
            {
                if (go.name == name)
                {
                    return go;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Camera.allCameras lists only enabled cameras, so a disabled "UICamera" is skipped and
    /// Camera.main is returned.
    /// </summary>
    public static Camera UICamera()
    {
        foreach (var camera in Camera.allCameras)
        {
            if (camera.name == "UICamera")
            {
                return camera;
            }
        }
        return Camera.main;
    }

    /// <summary>
    /// Uses Bernstein weights: 2 points give a line, 3 a quadratic with middle weight 2t(1-t), and
    /// 4 a cubic with inner weights 3t(1-t)^2 and 3t^2(1-t). For three points at t = 0.5 the
    /// weights are 0.25, 0.5 and 0.25. Other lengths throw.
    /// </summary>
    public static Vector3 BezierCurve(Vector3[] points, float t)
    {
        if (points.Length < 2 || points.Length > 4)
            throw new UnityException("Utils.BezierCurve(): invalid arguments!");

        int n = points.Length - 1;
        float t1 = Mathf.Pow(1.0f - t, n);
        float t2 = Mathf.Pow(t, n);
        Vector3 pw = points[0] * t1 + points[n] * t2; // primary part

        if (points.Length > 2) // quadratic bezier
        {
            float ccminOne = Mathf.Pow(1.0f - t, n - 1) * n * t;
            pw = pw + (points[1] * ccminOne);
        }

        if (points.Length > 3) // cubic bezier
        {
            float ccminTwo = Mathf.Pow(t, n - 1) * n * (1.0f - t);
            pw = pw + (points[2] * ccminTwo);
        }

        return pw;
    }
}
