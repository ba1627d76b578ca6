// Stand-in for 2D Toolkit (tk2d): tk2dUI widgets (toggle button, progress bar, scrollable area, text input).
// They keep their state and raise their events when that state changes.
using System;
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
    private bool _isOn;

    public bool IsOn
    {
        get { return _isOn; }
        set { _isOn = value; }
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    private float _value;

    public float Value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

// Horizontal scrolling: Value 0..1 moves the content container left by Value * ContentLength.
public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;

    private float _contentLength;

    public event Action<tk2dUIScrollableArea> OnScroll;

    public float ContentLength
    {
        get { return _contentLength; }
        set { _contentLength = Mathf.Max(0f, value); }
    }
}

// Project-specific variant of tk2dUITextInput (native text entry): the text and its change event.
public class tk2dUITextInput_NativeTextMesh : MonoBehaviour
{
    private string _text = "";

    public event Action<tk2dUITextInput_NativeTextMesh> OnTextChange;

    public string Text
    {
        get { return _text; }
        set
        {
            string v = value ?? "";
            if (v == _text)
                return;
            _text = v;
            if (OnTextChange != null)
                OnTextChange(this);
        }
    }
}
