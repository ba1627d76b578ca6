// Stand-in for the Unity engine (UnityEngine): Random, over System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static float value { get { return (float)s_random.NextDouble(); } }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_random.Next(min, max);
        }

        /// <summary>
        /// NextDouble stays below 1, so this never returns max, while Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * Mathf.PI * 2f, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
            }
        }
    }
}
