// Stand-in for the Unity engine (UnityEngine): Object, the base of engine objects, with the engine's null semantics
// (a destroyed object compares equal to null and converts to false), Instantiate, Destroy and the Find functions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;

        internal bool m_destroyed;
        internal int m_id = ++s_nextId;
        string m_name;

        public virtual string name
        {
            get { return m_name ?? ""; }
            set { m_name = value; }
        }

        public int GetInstanceID() { return m_id; }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xa = IsAlive(x), ya = IsAlive(y);
            if (!xa || !ya) return xa == ya;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Copies every field, with references shared and m_destroyed carried over, and gives the
        /// copy a new id; Unity's Object has no such member.
        /// </summary>
        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = ++s_nextId;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, true, position, rotation); }

        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { Engine.MarkDontDestroy(target); }

        public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindFirst(typeof(T), false); }
        public static Object FindObjectOfType(Type type) { return Engine.FindFirst(type, false); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> all = Engine.FindAll(typeof(T), false);
            T[] result = new T[all.Count];
            for (int i = 0; i < all.Count; i++) result[i] = (T)all[i];
            return result;
        }
        // The array is made of the type asked for, so callers may cast it to that array type.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> all = Engine.FindAll(type, false);
            Object[] result = (Object[])Array.CreateInstance(type, all.Count);
            for (int i = 0; i < all.Count; i++) result[i] = all[i];
            return result;
        }
    }
}
