// Stand-in for FingerGestures 3 (global namespace): the FingerGestures singleton, its fingers and
// cluster manager, and the host-facing input simulation. There is no touch screen: the host calls
// SimulateSwipe / SimulateDrag / SimulateTap, which raise the same detector events and recognizer
// messages the plug-in raises for a real finger (FingerDown, FingerMotion Started/Updated/Ended,
// FingerUp; "OnDrag" from DragRecognizers during a swipe or drag, "OnTap" from TapRecognizers on a
// tap). Each recognizer picks its selection through its Raycaster (ScreenRaycaster) at the point
// where the finger went down.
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
    // A simulated drag reports the finger's move every this many pixels, one report a frame.
    const float DragStepPixels = 10f;
    const float DragStepSeconds = 1f / 30f;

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
        Move(start, new[] { end }, SwipeSeconds);
    }

    // One finger put down at from, moved in small steps to to and lifted.
    public static void SimulateDrag(Vector2 from, Vector2 to)
    {
        int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(from, to) / DragStepPixels));
        Vector2[] path = new Vector2[steps];
        for (int i = 1; i <= steps; i++) path[i - 1] = Vector2.Lerp(from, to, (float)i / steps);
        Move(from, path, steps * DragStepSeconds);
    }

    static void Move(Vector2 start, Vector2[] path, float seconds)
    {
        Finger finger = Press(start);

        finger.IsMoving = true;
        Raise<FingerMotionDetector, FingerMotionEvent>(new FingerMotionEvent(finger, start, FingerGesturesPhase.Started, 0f));
        SendDrag(finger, start, start, FingerGesturesPhase.Started);
        for (int i = 0; i < path.Length; i++)
        {
            finger.Position = path[i];
            Raise<FingerMotionDetector, FingerMotionEvent>(new FingerMotionEvent(finger, path[i], FingerGesturesPhase.Updated, seconds * (i + 1) / path.Length));
            SendDrag(finger, start, path[i], FingerGesturesPhase.Updated);
        }
        finger.IsMoving = false;
        Raise<FingerMotionDetector, FingerMotionEvent>(new FingerMotionEvent(finger, finger.Position, FingerGesturesPhase.Ended, seconds));
        SendDrag(finger, start, finger.Position, FingerGesturesPhase.Ended);

        Release(finger);
    }

    // One finger put down and lifted at a screen position.
    public static void SimulateTap(Vector2 position)
    {
        Finger finger = Press(position);
        Release(finger);
        foreach (TapRecognizer recognizer in Object.FindObjectsOfType<TapRecognizer>())
        {
            if (!recognizer.isActiveAndEnabled) continue;
            TapGesture gesture = new TapGesture();
            gesture.Fill(finger, position, Raycast(recognizer, position));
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

    static void SendDrag(Finger finger, Vector2 start, Vector2 position, FingerGesturesPhase phase)
    {
        foreach (DragRecognizer recognizer in Object.FindObjectsOfType<DragRecognizer>())
        {
            if (!recognizer.isActiveAndEnabled) continue;
            DragGesture gesture = new DragGesture(phase);
            gesture.Fill(finger, position, Raycast(recognizer, start));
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

    // The recognizer's pick: through the cameras of its Raycaster in their order, the first enabled
    // one whose ray at that screen point meets an enabled collider; with no Raycaster or no cameras
    // listed, through the main camera.
    static ScreenRaycastData Raycast(GestureRecognizer recognizer, Vector2 position)
    {
        ScreenRaycastData data = new ScreenRaycastData();
        Camera[] cameras = recognizer.Raycaster != null ? recognizer.Raycaster.Cameras : null;
        if (cameras == null || cameras.Length == 0) cameras = new Camera[] { Camera.main };
        foreach (Camera camera in cameras)
        {
            if (camera == null || !camera.enabled || !camera.gameObject.activeInHierarchy) continue;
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
            if (data.GameObject != null) return data;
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

// What the recognizers that name it pick through: these cameras in order (none listed: the main camera).
public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;
}
