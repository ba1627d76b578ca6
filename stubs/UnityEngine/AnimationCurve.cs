// Stand-in for the Unity engine (UnityEngine): AnimationCurve (keys evaluated by linear interpolation) and Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_keys.ToArray(); }
            set
            {
                m_keys.Clear();
                if (value != null) m_keys.AddRange(value);
                m_keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        /// <summary>
        /// Evaluate never reads inTangent or outTangent, whereas Unity evaluates between keys as a
        /// cubic Hermite curve shaped by those tangents, so values between keys differ unless the
        /// curve is a straight line.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_keys.Count == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            Keyframe last = m_keys[m_keys.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < m_keys.Count; i++)
            {
                Keyframe a = m_keys[i - 1], b = m_keys[i];
                if (time > b.time) continue;
                float span = b.time - a.time;
                return span <= 0f ? b.value : a.value + (b.value - a.value) * ((time - a.time) / span);
            }
            return last.value;
        }
    }
}
