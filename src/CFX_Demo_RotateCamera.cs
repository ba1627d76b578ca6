/*
 * While the shared static flag allows it, orbits this object around rotationCenter on the world up
 * axis at speed degrees per second.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
    public Transform rotationCenter;

    public float speed = 30;
    public static bool rotating = true;

    void Update()
    {
        if (rotating)
        {
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
        }
    }
}
