// Stand-in for the Unity engine (UnityEngine): TextMesh, 3D text. Draws nothing; keeps its text and look.
namespace UnityEngine
{
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
        public TextAlignment alignment;
    }
}
