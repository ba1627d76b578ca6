// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, editor gizmos and GUITexture.
// Nothing is drawn: the calls do nothing and settings are only kept.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Label(string text) { }
        public static void Space(float pixels) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }
}
