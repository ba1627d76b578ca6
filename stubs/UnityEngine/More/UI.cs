// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): RectTransform and the uGUI widgets the game
// holds. Nothing is laid out or drawn; text and positions are kept.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        // The stand-in has no layout, so the anchored position is the object's local x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(transform.localPosition.x, transform.localPosition.y); }
            set { transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
    }
}
