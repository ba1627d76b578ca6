// Stand-in for FingerGestures 3 (global namespace): per-finger events and their detector
// components, gestures and the recognizer components that send them as messages.
//
// The phase enums (FingerMotionPhase, ContinuousGesturePhase) are in the game's sources, which this
// stand-in cannot see; a phase here is a FingerGesturesPhase value that compares (== / !=) with any
// enum member by its number: None 0, Started 1, Updated 2, Ended 3.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct FingerGesturesPhase
{
    public static readonly FingerGesturesPhase Started = new FingerGesturesPhase(1);
    public static readonly FingerGesturesPhase Updated = new FingerGesturesPhase(2);
    public static readonly FingerGesturesPhase Ended = new FingerGesturesPhase(3);

    readonly int value;

    FingerGesturesPhase(int value) { this.value = value; }

    public static bool operator ==(FingerGesturesPhase phase, Enum other)
    {
        return other != null && Convert.ToInt32(other) == phase.value;
    }

    public static bool operator !=(FingerGesturesPhase phase, Enum other) { return !(phase == other); }

    public override bool Equals(object obj)
    {
        if (obj is FingerGesturesPhase) return ((FingerGesturesPhase)obj).value == value;
        return obj is Enum && this == (Enum)obj;
    }

    public override int GetHashCode() { return value; }

    public override string ToString()
    {
        switch (value)
        {
            case 1: return "Started";
            case 2: return "Updated";
            case 3: return "Ended";
            default: return "None";
        }
    }
}

public abstract class FingerEvent
{
    protected FingerEvent(FingerGestures.Finger finger, Vector2 position)
    {
        Position = position;
    }

    public Vector2 Position { get; private set; }
}

public class FingerDownEvent : FingerEvent
{
    internal FingerDownEvent(FingerGestures.Finger finger, Vector2 position) : base(finger, position) { }
}

public class FingerUpEvent : FingerEvent
{
    internal FingerUpEvent(FingerGestures.Finger finger, Vector2 position) : base(finger, position) { }
}

public class FingerHoverEvent : FingerEvent
{
    internal FingerHoverEvent(FingerGestures.Finger finger, Vector2 position) : base(finger, position) { }
}

public class FingerMotionEvent : FingerEvent
{
    internal FingerMotionEvent(FingerGestures.Finger finger, Vector2 position, FingerGesturesPhase phase, float elapsedTime)
        : base(finger, position)
    {
        Phase = phase;
        ElapsedTime = elapsedTime;
    }

    public FingerGesturesPhase Phase { get; private set; }
    // Seconds since the motion started.
    public float ElapsedTime { get; private set; }
}

public abstract class FingerEventDetector<T> : MonoBehaviour where T : FingerEvent
{
    public delegate void FingerEventHandler(T eventData);

    internal abstract void Raise(T e);
}

public class FingerDownDetector : FingerEventDetector<FingerDownEvent>
{
    public event FingerEventHandler OnFingerDown;

    internal override void Raise(FingerDownEvent e) { if (OnFingerDown != null) OnFingerDown(e); }
}

public class FingerUpDetector : FingerEventDetector<FingerUpEvent>
{
    public event FingerEventHandler OnFingerUp;

    internal override void Raise(FingerUpEvent e) { if (OnFingerUp != null) OnFingerUp(e); }
}

public class FingerHoverDetector : FingerEventDetector<FingerHoverEvent>
{
    public event FingerEventHandler OnFingerHover;

    internal override void Raise(FingerHoverEvent e) { if (OnFingerHover != null) OnFingerHover(e); }
}

public class FingerMotionDetector : FingerEventDetector<FingerMotionEvent>
{
    public event FingerEventHandler OnFingerMove;

    internal override void Raise(FingerMotionEvent e) { if (OnFingerMove != null) OnFingerMove(e); }
}

public abstract class Gesture
{
    public readonly List<FingerGestures.Finger> Fingers = new List<FingerGestures.Finger>();

    public Vector2 Position { get; private set; }
    public ScreenRaycastData Raycast { get; private set; }
    public GameObject Selection { get; private set; }

    internal void Fill(FingerGestures.Finger finger, Vector2 position, ScreenRaycastData raycast)
    {
        Fingers.Add(finger);
        Position = position;
        Raycast = raycast;
        Selection = raycast.GameObject;
    }
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
    internal DragGesture(FingerGesturesPhase phase) { Phase = phase; }

    public FingerGesturesPhase Phase { get; private set; }
}

public abstract class GestureRecognizer : MonoBehaviour
{
    public string EventMessageName;
    // Where its selection is picked (see ScreenRaycaster); none: the main camera.
    public ScreenRaycaster Raycaster;
}

// Sends "OnTap" (TapGesture) to its own object for each tap.
public class TapRecognizer : GestureRecognizer
{
    public TapRecognizer() { EventMessageName = "OnTap"; }
}

// Sends "OnDrag" (DragGesture: Started, Updated, Ended) to its own object while a finger moves.
public class DragRecognizer : GestureRecognizer
{
    public DragRecognizer() { EventMessageName = "OnDrag"; }
}
