// Stand-in for the Unity engine (UnityEngine): Plane and GeometryUtility's frustum test, plain geometry.
namespace UnityEngine
{
    /// <summary>
    /// Only these two constructors and GetDistanceToPoint exist here, with normal and distance as
    /// fields; Unity's Plane exposes them as properties and also has Raycast, GetSide,
    /// ClosestPointOnPlane and a normal-and-distance constructor.
    /// </summary>
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }

        public float GetDistanceToPoint(Vector3 point)
        {
            return Vector3.Dot(normal, point) + distance;
        }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; each normal points into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 n00 = camera.ViewportToWorldPoint(new Vector3(0f, 0f, n));
            Vector3 n10 = camera.ViewportToWorldPoint(new Vector3(1f, 0f, n));
            Vector3 n01 = camera.ViewportToWorldPoint(new Vector3(0f, 1f, n));
            Vector3 n11 = camera.ViewportToWorldPoint(new Vector3(1f, 1f, n));
            Vector3 f00 = camera.ViewportToWorldPoint(new Vector3(0f, 0f, f));
            Vector3 f10 = camera.ViewportToWorldPoint(new Vector3(1f, 0f, f));
            Vector3 f01 = camera.ViewportToWorldPoint(new Vector3(0f, 1f, f));
            Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (n + f) * 0.5f));
            return new[]
            {
                Facing(new Plane(n00, n01, f00), inside),
                Facing(new Plane(n10, f10, n11), inside),
                Facing(new Plane(n00, f00, n10), inside),
                Facing(new Plane(n01, n11, f01), inside),
                Facing(new Plane(n00, n10, n01), inside),
                Facing(new Plane(f00, f01, f10), inside),
            };
        }

        // False when the box lies wholly behind any one plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 c = bounds.center, e = bounds.extents;
                float reach = Mathf.Abs(p.normal.x) * e.x + Mathf.Abs(p.normal.y) * e.y + Mathf.Abs(p.normal.z) * e.z;
                if (p.GetDistanceToPoint(c) + reach < 0f) return false;
            }
            return true;
        }

        static Plane Facing(Plane p, Vector3 inside)
        {
            if (p.GetDistanceToPoint(inside) < 0f)
            {
                p.normal = -p.normal;
                p.distance = -p.distance;
            }
            return p;
        }
    }
}
