// Stand-in for the Unity engine (UnityEngine): Time, advanced by Engine.Step with a fixed simulated frame delta.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Returns the simulated unscaled time that Advance adds up frame by frame, not the
        /// wall-clock time since start-up that Unity reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static float levelLoadTime;

        internal static void Reset()
        {
            s_timeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            levelLoadTime = 0f;
        }

        internal static void Advance(float frameDelta)
        {
            unscaledDeltaTime = frameDelta;
            unscaledTime += frameDelta;
            deltaTime = frameDelta * s_timeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}
