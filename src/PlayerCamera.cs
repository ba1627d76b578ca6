/*
 * Smoothly turns this object to face a look target, and mirrors the target's local X and world Z
 * angles. Awake finds the target by tag if none is assigned, then aims once. Update eases the
 * rotation toward the target every frame. SetLookTarget swaps the target, and a null target pauses
 * the turning.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private Transform lookTarget;
    [SerializeField] private Camera _mainCamera;

    /// <summary>
    /// Added to the target position to get the aim point. Nothing in this class changes it after it
    /// starts at zero.
    /// </summary>
    private Vector3 centerOffset = Vector3.zero;

    [SerializeField] private float _speedRotation = 3f;

    public float SpeedRotation
    {
        get { return _speedRotation; }
        set { _speedRotation = value; }
    }

    private void Awake()
    {
        if (lookTarget == null)
        {
            lookTarget = GameObject.FindGameObjectWithTag("CameraFollow").transform;
        }
        Apply(transform, centerOffset);
        // Matches the camera clear colour to the fog, so distant geometry fades into the
        // background.
        _mainCamera.backgroundColor = RenderSettings.fogColor;
    }

    /// <summary>
    /// Rotates dummyTarget part of the way toward the target's centre.
    /// </summary>
    private void Apply(Transform dummyTarget, Vector3 dummyCenter)
    {
        Vector3 targetCenter = lookTarget.position + dummyCenter;
        Vector3 targetOffset = targetCenter - dummyTarget.position;
        float directionSpeed = targetOffset.magnitude;
        // If the object sits almost exactly on the target, the direction is too short to give a
        // usable LookRotation, so the rotation is left alone.
        if (directionSpeed > 0.001f)
        {
            Quaternion qq = Quaternion.LookRotation(targetOffset);
            qq *= Quaternion.Euler(lookTarget.localRotation.eulerAngles.x, 0, lookTarget.rotation.eulerAngles.z);
            // Slerp is weighted by speed times deltaTime. Example: speed 3 at 0.02 s per frame
            // closes 6% of the remaining angle each frame.
            dummyTarget.rotation = Quaternion.Slerp(dummyTarget.rotation, qq, _speedRotation*Time.deltaTime);
        }
    }

    public void SetLookTarget(Transform newTarget)
    {
        lookTarget = newTarget;
        // A null target still replaces the old one. It then stops Update from aiming until a new
        // target is set.
        if (!lookTarget)
        {
            return;
        }
        Apply(transform, centerOffset);
    }

    private void Update()
    {
        if (!lookTarget)
        {
            return;
        }
        Apply(transform, centerOffset);
    }

    public Vector3 GetCenterOffset()
    {
        return centerOffset;
    }

    public Camera GetCamera()
    {
        return _mainCamera;
    }
}
