/*
 * Spins the attached transform around its Z axis without end at a constant speed, with the speed
 * and direction set in the inspector.
 */
using Holoville.HOTween;
using UnityEngine;


public class ShiningBehaviour : MonoBehaviour
{

    #pragma warning disable 0649
    [SerializeField]
    private float _rotationTime;
    [SerializeField]
    private bool _isClockDirection;
    #pragma warning restore 0649

    private void Start()
    {
        TweenParms tp = new TweenParms();
        // The final true makes the 360° relative, so each loop adds a full turn from the current
        // angle, and a negative value reverses the spin.
        tp.Prop("rotation", new Vector3(0, 0, _isClockDirection ? -360 : 360), true);
        tp.Ease(EaseType.Linear);
        tp.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        // A loop count of -1 repeats forever, and _rotationTime is the length of one full turn.
        tp.Loops(-1);
        HOTween.To(transform, _rotationTime, tp);
    }
}
