// Stand-in for the Unity engine (UnityEngine): colliders with world bounds from the transform,
// and Physics: each frame overlapping collider bounds (at least one a trigger) send OnTriggerEnter/Stay/Exit.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get; set; }

        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

        /// <summary>
        /// The box is the axis-aligned hull of the eight transformed corners of the local box, so a
        /// rotated collider gets a larger box than its shape; Unity tests the collider's real
        /// shape.
        /// </summary>
        internal Bounds WorldBounds()
        {
            Transform t = transform;
            Bounds local = LocalBox();
            Vector3 c = local.center, e = local.extents;
            Bounds world = new Bounds(t.TransformPoint(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                world.Encapsulate(t.TransformPoint(corner));
            }
            return world;
        }

        /// <summary>
        /// Tests the ray against the world box from WorldBounds, not the collider's real shape as
        /// Unity does, and a ray starting inside that box hits at distance 0.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float distance;
            if (!Physics.RayHitsBox(ray, WorldBounds(), maxDistance, out distance)) return false;
            hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.GetPoint(distance) };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Unlike Unity, which tests a true sphere, this collider is a box with sides of twice the
        /// radius, so points near the box corners count as inside.
        /// </summary>
        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * (radius * 2f)); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBox()
        {
            Vector3 size = Vector3.one * (radius * 2f);
            // The capsule becomes a box that is as long as the height, or the diameter if that is
            // greater, along the chosen axis; Unity keeps the rounded ends.
            size[direction] = Mathf.Max(height, radius * 2f);
            return new Bounds(center, size);
        }
    }

    /// <summary>
    /// With no mesh, this collider keeps the base unit cube centred on the transform, whereas
    /// Unity's MeshCollider takes its shape from its mesh.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    public struct Ray
    {
        Vector3 m_origin;
        Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
        public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
        public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset() { s_contacts.Clear(); }

        static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_destroyed || go.m_deferred || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    Collider col = c as Collider;
                    if (col != null && !col.m_destroyed && col.m_enabled) list.Add(col);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike Unity, no Rigidbody is needed on either collider and the layer collision matrix
        /// is not checked; only two colliders on the same GameObject are skipped, and all exits go
        /// out before any enters and stays.
        /// </summary>
        internal static void ProcessTriggers()
        {
            List<Collider> colliders = ActiveColliders();
            int n = colliders.Count;
            Bounds[] bounds = new Bounds[n];
            for (int i = 0; i < n; i++) bounds[i] = colliders[i].WorldBounds();
            int[] order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            System.Array.Sort(order, (a, b) => bounds[a].min.x.CompareTo(bounds[b].min.x));

            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                float maxX = bounds[i].max.x;
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (bounds[j].min.x > maxX) break;
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.m_gameObject == b.m_gameObject) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    if (a.m_id > b.m_id) { Collider t = a; a = b; b = t; }
                    now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                }
            }

            List<KeyValuePair<Collider, Collider>> exits = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> old in s_contacts)
                if (!now.ContainsKey(old.Key)) exits.Add(old.Value);
            List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> stays = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now)
                (s_contacts.ContainsKey(p.Key) ? stays : enters).Add(p.Value);
            s_contacts.Clear();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now) s_contacts.Add(p.Key, p.Value);

            foreach (KeyValuePair<Collider, Collider> p in exits) Notify("OnTriggerExit", p.Key, p.Value);
            foreach (KeyValuePair<Collider, Collider> p in enters) Notify("OnTriggerEnter", p.Key, p.Value);
            foreach (KeyValuePair<Collider, Collider> p in stays) Notify("OnTriggerStay", p.Key, p.Value);
        }

        static long Key(Collider a, Collider b) { return ((long)a.m_id << 32) | (uint)b.m_id; }

        static void Notify(string message, Collider a, Collider b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        /// <summary>
        /// Messages reach only MonoBehaviours on the collider's own GameObject; Unity also sends
        /// them to the GameObject of the attached Rigidbody.
        /// </summary>
        static void Deliver(string message, Collider self, Collider other)
        {
            if (self.m_destroyed || self.m_gameObject == null || self.m_gameObject.m_destroyed) return;
            if (!Object.IsAlive(other) && message != "OnTriggerExit") return;
            foreach (Component c in self.m_gameObject.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed && mb.m_awoken) Engine.Send(mb, message, other);
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        /// <summary>
        /// The distance is measured to the world box, not to the collider's real shape as in Unity,
        /// so box corners can fall within the radius when the true shape does not.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in ActiveColliders())
                if (InMask(c, layerMask) && c.WorldBounds().SqrDistance(position) <= radius * radius) hits.Add(c);
            return hits.ToArray();
        }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.m_gameObject.layer)) != 0; }

        internal static bool RayHitsBox(Ray ray, Bounds box, float maxDistance, out float distance)
        {
            distance = 0f;
            float tMin = 0f, tMax = maxDistance;
            Vector3 o = ray.origin, d = ray.direction, lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1E-08f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }
    }
}
