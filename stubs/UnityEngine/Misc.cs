// Stand-in for the Unity engine (UnityEngine): Screen (a 1280x720 device), SystemInfo, SleepTimeout, LayerMask,
// UnityException.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Screen and SystemInfo report fixed device values, except processorCount, which comes from
    /// the machine. LayerMask.NameToLayer gives an unknown name a new index while fewer than 32 are
    /// known, where Unity returns -1.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Generic Android Device"; } }
        public static string operatingSystem { get { return "Android OS 7.0 / API-24"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static int graphicsShaderLevel { get { return 30; } }
    }

    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        int m_mask;

        public int value { get { return m_mask; } set { m_mask = value; } }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_names.IndexOf(layerName);
            if (i >= 0) return i;
            if (s_names.Count >= 32) return -1;
            s_names.Add(layerName);
            return s_names.Count - 1;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
