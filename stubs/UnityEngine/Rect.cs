// Stand-in for the Unity engine (UnityEngine): Rect, a 2D rectangle value type.
using System;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        float m_x, m_y, m_width, m_height;

        public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_width = width; m_height = height; }

        public float x { get { return m_x; } set { m_x = value; } }
        public float y { get { return m_y; } set { m_y = value; } }
        public float width { get { return m_width; } set { m_width = value; } }
        public float height { get { return m_height; } set { m_height = value; } }
        public float xMin { get { return m_x; } set { float xm = xMax; m_x = value; m_width = xm - m_x; } }
        public float yMin { get { return m_y; } set { float ym = yMax; m_y = value; m_height = ym - m_y; } }
        public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
        public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }
        public Vector2 position { get { return new Vector2(m_x, m_y); } set { m_x = value.x; m_y = value.y; } }

        /// <summary>
        /// Min and max are taken first, so a rect with negative width or height still contains
        /// points; Unity's Contains(Vector2) rejects them and accepts them only with allowInverse.
        /// </summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= Mathf.Min(xMin, xMax) && point.x < Mathf.Max(xMin, xMax) && point.y >= Mathf.Min(yMin, yMax) && point.y < Mathf.Max(yMin, yMax);
        }

        public bool Equals(Rect other) { return m_x == other.m_x && m_y == other.m_y && m_width == other.m_width && m_height == other.m_height; }
        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1); }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height); }
    }
}
