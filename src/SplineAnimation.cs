/*
 * Moves copies of a prefab along a path made of the SplinePoint children of this object. Each
 * child owns one curve segment that lasts duration divided by the number of children. Start
 * gathers the points and spreads the copies along the path by interval. Update waits out the
 * initial delay, then advances every copy, and asks SplinePoint to rebuild its cached curve when
 * this transform has moved since the last frame. An optional camera hides copies outside its
 * padded view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class SplineAnimation : MonoBehaviour
{

    [SerializeField]
    private float 	duration = 1f;

    [SerializeField]
    private float 	delay;

    [SerializeField, Range(0, 1000)]
    private int 	numCopies = 1;

    [SerializeField]
    private float 	interval = 1f;

    [SerializeField]
    private bool 	loop = true;

    [SerializeField]
    private GameObject attachedPrefab;

    private float 	localDuration = 100f;
    private float 	invLocalDuration = 100f;
    private List<SplinePoint> points = new List<SplinePoint>();

    /// <summary>
    /// Per-copy progress: currentPoint is the segment index and time is the seconds spent in it;
    /// animated turns false when a non-looping copy reaches the end.
    /// </summary>
    private class AttachedObject
    {
        public         bool       animated;
        public         float      time;
        public         float      delay;
        public         GameObject obj;
        public         Vector3    position = Vector3.zero;
        public         int        currentPoint;
    }

    private Bounds   camBounds                             = default(Bounds);
    [SerializeField]
    private Camera   clampToCamera;
    private Vector3  cameraPadding                         = new Vector3(5f, 5f, 1000f);

    private Vector3  lastPosition                          = Vector3.zero;

    List<AttachedObject> attachedObjects                   = new List<AttachedObject>();

    void Start()
    {
        // Every child is expected to carry a SplinePoint, and child order sets the path order.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            points.Add(child.GetComponent<SplinePoint>());
        }
        localDuration    = duration / points.Count;
        invLocalDuration = 1 / localDuration;

        for (int i = 0; i < numCopies; ++i)
        {
            AttachedObject newObject = new AttachedObject();
            newObject.animated           = true;
            // Staggers copies along the path: with duration 1 and 4 points, localDuration is 0.25,
            // so copy 3 at interval 0.1 starts 0.3 s in, on segment (int)(0.3*4) = 1 with 0.05 s
            // already spent.
            newObject.currentPoint = (int)((interval * i) * invLocalDuration) % points.Count;
            newObject.time               = (interval * i) % localDuration;
            newObject.delay              = 0f;
            newObject.obj                = Instantiate(attachedPrefab) as GameObject;
            attachedObjects.Add(newObject);
        }
        // With no copies, the attachedPrefab object itself is moved instead of an instantiated
        // clone.
        if (numCopies == 0)
        {
            AttachedObject newObject  = new AttachedObject();
            newObject.animated        = true;
            newObject.currentPoint    = 0;
            newObject.time            = 0f;
            newObject.obj = attachedPrefab;
            attachedObjects.Add(newObject);
        }

        lastPosition                  = transform.position;
    }

    /// <summary>
    /// Progress over the whole path as a fraction of points.Count - 1 segments; with 4 points,
    /// halfway through segment 1 gives (0.5 + 1) / 3 = 0.5. A stopped copy reports 1, and an
    /// unknown id or a path with fewer than two points reports 0.
    /// </summary>
    public float GetProgress(int objectId = 0)
    {
        if (objectId >= attachedObjects.Count || points.Count < 2)
            return 0;

        float prog = 0;

        AttachedObject a = attachedObjects[objectId];
        if (a.animated==false)
            return 1f;
        else
        {
            prog  = a.time * invLocalDuration + a.currentPoint;
        }

        return prog / (float)(points.Count-1);
    }

    private void UpdatePosition(float dt)
    {
        if (clampToCamera != null)
        {
            // The bounds are rebuilt every frame around the camera, and cameraPadding widens them
            // on every axis, most of all on z.
            camBounds = new Bounds(clampToCamera.transform.position, Utils.CameraSize(clampToCamera) + cameraPadding);
        }
        foreach (AttachedObject attachedObject in attachedObjects)
        {
            if (attachedObject.animated == false)
            {
                continue;
            }
            attachedObject.time += dt;
            if (clampToCamera != null)
            {
                attachedObject.obj.SetActive(camBounds.Contains(attachedObject.position));
            }
            // GetPoint fails when a segment has no curve, such as a last point with no connected
            // point. The time step is then undone so the copy waits there; at the last point it
            // stops or wraps to segment 0.
            if (points[attachedObject.currentPoint].GetPoint(ref attachedObject.position, attachedObject.time * invLocalDuration, updatePoints) == false)
            {
                attachedObject.time -= Time.deltaTime;
                if (attachedObject.currentPoint == points.Count-1)
                {
                    if (loop == false)
                    {
                        attachedObject.animated = false;
                    }
                    else
                    {
                        attachedObject.currentPoint = 0;
                    }
                }
                continue;
            }


            if (attachedObject.obj.activeSelf)
                attachedObject.obj.transform.position = attachedObject.position;
            // Overflow time carries into the next segment so a long frame loses no time; then the
            // segment index advances or, at the last point, wraps or stops.
            if (attachedObject.time >= localDuration)
            {
                attachedObject.time -= localDuration;
                if (attachedObject.currentPoint == points.Count-1)
                {
                    if (loop == false)
                    {
                        attachedObject.animated = false;
                    }
                    else
                    {
                        attachedObject.currentPoint = 0;
                    }
                }
                else
                {
                    attachedObject.currentPoint += 1;
                }
            }
        }
    }
    private bool updatePoints = false;

    void Update()
    {
        if (points.Count < 2)
            return;
        // Once the delay runs out mid-frame, the copies move in that same frame: 0.02 s left with
        // a 0.03 s frame clamps to 0 and falls through.
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            if (delay < 0)
                delay = 0f;
            else
                return;
        }
        updatePoints = (lastPosition != transform.position);
        UpdatePosition(Time.deltaTime);
        lastPosition = transform.position;
    }
}
