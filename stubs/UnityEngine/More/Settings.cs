// Stand-in for the Unity engine (UnityEngine): global render and quality settings, the memory profiler
// and the download cache. Values are kept; nothing is rendered.
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing;
        static int level;

        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Material skybox;
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
        public static uint GetTotalReservedMemory() { return (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue); }
    }

    public static class Caching
    {
        // Nothing is ever downloaded, so there is nothing to clean.
        public static bool CleanCache() { return true; }
    }
}
