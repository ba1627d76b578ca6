// Stand-in for NGUI: the button and the UI camera (UIButton, UICamera). They keep their state.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    private bool _isEnabled = true;

    public bool isEnabled
    {
        get { return enabled && _isEnabled; }
        set { _isEnabled = value; }
    }
}

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    public static ControlScheme currentScheme = ControlScheme.Touch;
}
