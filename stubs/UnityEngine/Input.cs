// Stand-in for the Unity engine (UnityEngine): Input, fed by the host through Engine.PressKey / Engine.Touch;
// a pressed key or a tap lasts one frame (down on the next Step, up on the one after).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input holds the keys and taps the host queues. Each BeginFrame makes the queued keys this
    /// frame's downs, and last frame's downs that are not pressed again its ups. It turns queued
    /// touches into Began touches and a left-button press at the last one, and these become Ended
    /// touches the next frame. The left button counts as held only in the frame a tap was queued,
    /// unlike Unity, where it stays held while pressed.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<KeyCode> s_queuedKeys = new List<KeyCode>();
        static readonly List<Vector3> s_queuedTouches = new List<Vector3>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly List<Touch> s_touches = new List<Touch>();
        static bool s_mouseDown, s_mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return s_touches.Count; } }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && s_mouseDown; }

        internal static void QueueKey(KeyCode key) { s_queuedKeys.Add(key); }
        internal static void QueueTouch(Vector3 screenPos) { s_queuedTouches.Add(screenPos); }

        internal static void Reset()
        {
            s_queuedKeys.Clear();
            s_queuedTouches.Clear();
            s_down.Clear();
            s_up.Clear();
            s_touches.Clear();
            s_mouseDown = s_mouseUp = false;
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_down);
            s_down.Clear();
            s_down.UnionWith(s_queuedKeys);
            s_up.ExceptWith(s_down);
            s_queuedKeys.Clear();

            List<Touch> ended = new List<Touch>();
            foreach (Touch t in s_touches)
                if (t.phase == TouchPhase.Began) ended.Add(new Touch { fingerId = t.fingerId, position = t.position, rawPosition = t.rawPosition, tapCount = 1, phase = TouchPhase.Ended, deltaTime = Time.unscaledDeltaTime });
            s_touches.Clear();
            s_mouseUp = s_mouseDown;
            s_mouseDown = false;
            if (s_queuedTouches.Count > 0)
            {
                for (int i = 0; i < s_queuedTouches.Count; i++)
                {
                    Vector3 p = s_queuedTouches[i];
                    s_touches.Add(new Touch { fingerId = i, position = p, rawPosition = p, tapCount = 1, phase = TouchPhase.Began, deltaTime = Time.unscaledDeltaTime });
                }
                mousePosition = s_queuedTouches[s_queuedTouches.Count - 1];
                s_mouseDown = true;
                s_mouseUp = false;
                s_queuedTouches.Clear();
            }
            else s_touches.AddRange(ended);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
