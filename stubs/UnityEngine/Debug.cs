// Stand-in for the Unity engine (UnityEngine): Debug logging (silent unless UNITY_LOG=1; always raised on Engine.LogMessage).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Engine.Log("Log", message); }
        public static void Log(object message, Object context) { Engine.Log("Log", message); }
        public static void LogFormat(string format, params object[] args) { Engine.Log("Log", string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Log("Warning", message); }
        public static void LogWarning(object message, Object context) { Engine.Log("Warning", message); }
        public static void LogWarningFormat(string format, params object[] args) { Engine.Log("Warning", string.Format(format, args)); }
        public static void LogError(object message) { Engine.Log("Error", message); }
        public static void LogError(object message, Object context) { Engine.Log("Error", message); }
        public static void LogErrorFormat(string format, params object[] args) { Engine.Log("Error", string.Format(format, args)); }
        public static void LogException(Exception exception) { Engine.Log("Exception", exception); }
        public static void LogException(Exception exception, Object context) { Engine.Log("Exception", exception); }

        public static void Assert(bool condition) { if (!condition) Engine.Log("Assert", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Engine.Log("Assert", message); }

        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void Break() { }
    }
}
