// Stand-in for FingerGestures 3 (global namespace): the FingerGestures singleton, its fingers and
// cluster manager, and the host-facing input simulation. There is no touch screen: the host calls
// SimulateSwipe / SimulateTap, which raise the same detector events and recognizer messages the
// plug-in raises for a real finger (FingerDown, FingerMotion Started/Updated/Ended, FingerUp; "OnDrag"
// from DragRecognizers during a swipe, "OnTap" from TapRecognizers on a tap). Selections come from a
// ray through the main camera against the enabled colliders.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        None,
        Right,
        Left,
        Up,
        Down,
        UpperLeftDiagonal,
        UpperRightDiagonal,
        LowerRightDiagonal,
        LowerLeftDiagonal
    }

    public class Finger
    {
        public readonly List<GestureRecognizer> GestureRecognizers = new List<GestureRecognizer>();

        public Finger(int index) { Index = index; }

        public int Index { get; private set; }
        public Vector2 Position { get; internal set; }
        public bool IsMoving { get; internal set; }

        public override string ToString() { return "Finger" + Index; }
    }

    // A simulated swipe covers this share of the shorter screen side in this many seconds.
    const float SwipeScreenShare = 0.25f;
    const float SwipeSeconds = 0.1f;

    static FingerGestures instance;
    static readonly List<Finger> touches = new List<Finger>();

    public int MaxFingers = 5;

    public static FingerGestures Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("FingerGestures");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FingerGestures>();
            }
            return instance;
        }
    }

    public static IList<Finger> Touches { get { return touches; } }

    public static FingerClusterManager DefaultClusterManager
    {
        get
        {
            FingerClusterManager manager = Instance.GetComponent<FingerClusterManager>();
            return manager != null ? manager : Instance.gameObject.AddComponent<FingerClusterManager>();
        }
    }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    // One finger put down at the screen centre, moved in that direction and lifted.
    public static void SimulateSwipe(SwipeDirection direction)
    {
        Vector2 start = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Vector2 end = start + Offset(direction) * (Mathf.Min(Screen.width, Screen.height) * SwipeScreenShare);
        Finger finger = Press(start);
        ScreenRaycastData hit = Raycast(start);

        finger.IsMoving = true;
        Raise<FingerMotionDetector, FingerMotionEvent>(new FingerMotionEvent(finger, start, FingerGesturesPhase.Started, 0f));
        SendDrag(finger, start, hit, FingerGesturesPhase.Started);
        finger.Position = end;
        Raise<FingerMotionDetector, FingerMotionEvent>(new FingerMotionEvent(finger, end, FingerGesturesPhase.Updated, SwipeSeconds));
        SendDrag(finger, end, hit, FingerGesturesPhase.Updated);
        finger.IsMoving = false;
        Raise<FingerMotionDetector, FingerMotionEvent>(new FingerMotionEvent(finger, end, FingerGesturesPhase.Ended, SwipeSeconds));
        SendDrag(finger, end, hit, FingerGesturesPhase.Ended);

        Release(finger);
    }

    // One finger put down and lifted at a screen position.
    public static void SimulateTap(Vector2 position)
    {
        Finger finger = Press(position);
        Release(finger);
        ScreenRaycastData hit = Raycast(position);
        foreach (TapRecognizer recognizer in Object.FindObjectsOfType<TapRecognizer>())
        {
            if (!recognizer.isActiveAndEnabled) continue;
            TapGesture gesture = new TapGesture();
            gesture.Fill(finger, position, hit);
            recognizer.gameObject.SendMessage(recognizer.EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }

    static Finger Press(Vector2 position)
    {
        Finger finger = new Finger(touches.Count);
        finger.Position = position;
        touches.Add(finger);
        Raise<FingerDownDetector, FingerDownEvent>(new FingerDownEvent(finger, position));
        return finger;
    }

    static void Release(Finger finger)
    {
        Raise<FingerUpDetector, FingerUpEvent>(new FingerUpEvent(finger, finger.Position));
        touches.Remove(finger);
    }

    static void SendDrag(Finger finger, Vector2 position, ScreenRaycastData hit, FingerGesturesPhase phase)
    {
        foreach (DragRecognizer recognizer in Object.FindObjectsOfType<DragRecognizer>())
        {
            if (!recognizer.isActiveAndEnabled) continue;
            DragGesture gesture = new DragGesture(phase);
            gesture.Fill(finger, position, hit);
            recognizer.gameObject.SendMessage(recognizer.EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }

    static void Raise<TDetector, TEvent>(TEvent e) where TDetector : FingerEventDetector<TEvent> where TEvent : FingerEvent
    {
        foreach (TDetector detector in Object.FindObjectsOfType<TDetector>())
            if (detector.isActiveAndEnabled) detector.Raise(e);
    }

    static Vector2 Offset(SwipeDirection direction)
    {
        const float d = 0.70710678f;
        switch (direction)
        {
            case SwipeDirection.Right: return new Vector2(1f, 0f);
            case SwipeDirection.Left: return new Vector2(-1f, 0f);
            case SwipeDirection.Up: return new Vector2(0f, 1f);
            case SwipeDirection.Down: return new Vector2(0f, -1f);
            case SwipeDirection.UpperLeftDiagonal: return new Vector2(-d, d);
            case SwipeDirection.UpperRightDiagonal: return new Vector2(d, d);
            case SwipeDirection.LowerRightDiagonal: return new Vector2(d, -d);
            case SwipeDirection.LowerLeftDiagonal: return new Vector2(-d, -d);
            default: return Vector2.zero;
        }
    }

    // The nearest enabled collider on the ray through the main camera at that screen point.
    static ScreenRaycastData Raycast(Vector2 position)
    {
        ScreenRaycastData data = new ScreenRaycastData();
        Camera camera = Camera.main;
        if (camera == null) return data;
        Ray ray = camera.ScreenPointToRay(position);
        float nearest = float.MaxValue;
        foreach (Collider collider in Object.FindObjectsOfType<Collider>())
        {
            RaycastHit hit;
            if (!collider.enabled || !collider.Raycast(ray, out hit, nearest) || hit.distance >= nearest) continue;
            nearest = hit.distance;
            data.Hit3D = hit;
            data.GameObject = collider.gameObject;
        }
        return data;
    }
}

public class FingerClusterManager : MonoBehaviour
{
    public class Cluster
    {
        public readonly List<FingerGestures.Finger> Fingers = new List<FingerGestures.Finger>();
        public int Id;
    }

    readonly List<Cluster> clusters = new List<Cluster>();
    readonly List<Cluster> pool = new List<Cluster>();

    public List<Cluster> Clusters { get { return clusters; } }
    public List<Cluster> GetClustersPool() { return pool; }
}

// A ray pick at the gesture's screen position; Hit3D is the default hit when nothing was picked.
public struct ScreenRaycastData
{
    public RaycastHit Hit3D;
    public GameObject GameObject;
}

public class ScreenRaycaster : MonoBehaviour
{
}

// FingerGestures Toolbox: drag to rotate a view. Drags are not modelled; the game only switches it on and off.
public class TBDragView : MonoBehaviour
{
}
