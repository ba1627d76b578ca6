// Stand-in for the Unity engine (UnityEngine): Debug logging (silent unless UNITY_LOG=1; always raised on Engine.LogMessage).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Log("Log", message); }
        public static void LogFormat(string format, params object[] args) { Engine.Log("Log", string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Log("Warning", message); }
        public static void LogWarningFormat(string format, params object[] args) { Engine.Log("Warning", string.Format(format, args)); }
        public static void LogError(object message) { Engine.Log("Error", message); }
        public static void LogException(Exception exception) { Engine.Log("Exception", exception); }

        /// <summary>
        /// Draws nothing; Unity draws the ray in the Scene view for duration seconds.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
