/*
 * Moves each listed object in a straight line toward the end transform's local position. When an
 * object arrives, it jumps to the start transform's position and sets off again, which loops
 * without end. Tween duration is the remaining x distance multiplied by _speed, so a larger _speed
 * means slower motion.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class MapMovableObjectManager : MonoBehaviour
{
    private const float _deltaPosition = 20.33f;

    [SerializeField]
    private Transform _startPosition;

    [SerializeField]
    private Transform _endPosition;

    [SerializeField]
    private float _speed;

    [SerializeField]
    private List<GameObject> _objectsToMove = new List<GameObject>();

    private void Start()
    {
        foreach (GameObject element in _objectsToMove)
        {
            StartTween(element);
        }
    }

    private void ResetPosition(TweenEvent e)
    {
        if (e.parms != null)
        {
            // The element was passed as the callback parameter, so it is parms[0].
            GameObject element = e.parms[0] as GameObject;
            element.transform.position = _startPosition.position;
            StartTween(element);
        }
    }

    private void StartTween(GameObject element)
    {        
        TweenParms to = new TweenParms().
            Prop("localPosition", _endPosition.localPosition).
            Ease(global::Holoville.HOTween.EaseType.Linear).
            OnComplete(new TweenDelegate.TweenCallbackWParms(ResetPosition), element);
        // Example: end x 30, object x 10 and _speed 0.5 give abs(20 × 0.5) = 10 seconds. Only the
        // x distance counts toward the duration.
        HOTween.To(
            element.transform, 
            Mathf.Abs((_endPosition.localPosition.x - element.transform.localPosition.x) * _speed), 
            to
        );
    }
}
