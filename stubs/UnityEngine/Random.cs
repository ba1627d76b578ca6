// Stand-in for the Unity engine (UnityEngine): Random, over a seedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static void InitState(int seed) { s_random = new System.Random(seed); }
        public static int seed { set { InitState(value); } }

        public static float value { get { return (float)s_random.NextDouble(); } }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_random.Next(min, max);
        }

        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * Mathf.PI * 2f, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), angle = value * Mathf.PI * 2f, r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, z);
            }
        }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

        public static Color ColorHSV() { return new Color(value, value, value, 1f); }
    }
}
