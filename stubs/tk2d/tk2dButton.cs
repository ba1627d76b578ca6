// Stand-in for 2D Toolkit (tk2d): tk2dButton, the legacy button. It keeps its camera and message name;
// the host calls the game's handlers directly, so nothing here raises a press.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandler(tk2dButton source);

    public Camera viewCamera;
    public string messageName = "";

    public event ButtonHandler ButtonPressedEvent;
}
