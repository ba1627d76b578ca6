// Stand-in for hoMove (Rebound Games' path mover): moves its object through the waypoints of a path
// container (its child transforms, in order) at a constant speed with the frame step, playing the
// walk clip while moving and the idle clip when paused or done.
using System.Collections.Generic;
using UnityEngine;

public class hoMove : MonoBehaviour
{
    public Transform pathContainer;
    public float speed = 5f;
    public Animation anim;
    public AnimationClip idleAnim;
    public AnimationClip walkAnim;

    readonly List<Vector3> waypoints = new List<Vector3>();
    int next;
    bool moving;

    public void SetPath(Transform newPath)
    {
        pathContainer = newPath;
        StartMove();
    }

    public void StartMove()
    {
        waypoints.Clear();
        if (pathContainer != null)
            foreach (Transform child in pathContainer)
                waypoints.Add(child.position);
        if (waypoints.Count == 0) return;
        transform.position = waypoints[0];
        next = 1;
        moving = true;
        PlayClip(walkAnim);
    }

    public void Pause()
    {
        moving = false;
        PlayClip(idleAnim);
    }

    public void Reset()
    {
        moving = false;
        next = 0;
        if (waypoints.Count > 0) transform.position = waypoints[0];
    }

    void Update()
    {
        if (!moving) return;
        float step = speed * Time.deltaTime;
        while (step > 0f && next < waypoints.Count)
        {
            Vector3 to = waypoints[next];
            float distance = Vector3.Distance(transform.position, to);
            if (distance > step)
            {
                transform.position = Vector3.MoveTowards(transform.position, to, step);
                return;
            }
            transform.position = to;
            step -= distance;
            next++;
        }
        if (next >= waypoints.Count) Pause();
    }

    void PlayClip(AnimationClip clip)
    {
        if (anim != null && clip != null) anim.Play(clip.name);
    }
}
