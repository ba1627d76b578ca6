// Stand-in for NGUI: input controls and the UI camera (UIButton, UIToggle, UIInput, UICamera).
// They keep their state; a toggle runs its onChange delegates when its value changes.
using System.Collections.Generic;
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

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (value == _value)
                return;
            _value = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIInput : MonoBehaviour
{
    private string _value = "";

    public string value
    {
        get { return _value; }
        set { _value = value ?? ""; }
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
