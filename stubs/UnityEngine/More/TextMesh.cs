// Stand-in for the Unity engine (UnityEngine): TextMesh, 3D text. Draws nothing; keeps its text and look.
namespace UnityEngine
{
    public enum TextAlignment { Left = 0 }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
        public TextAlignment alignment;
    }
}
