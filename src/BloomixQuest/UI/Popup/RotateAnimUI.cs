/*
 * Turns the object's local rotation to targetRotation with a DOTween tween on unscaled time after
 * a delay. It replays the turn on each enable after Start, and when _loop is set it repeats
 * without end. A disable rewinds the tween and restores the rotation captured on enable.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using DG.Tweening;

namespace BloomixQuest.UI.Popup
{
    public class RotateAnimUI : MonoBehaviour
    {
        private bool isInit;

        [SerializeField] 
        private Vector3 targetRotation = Vector3.zero;

        [SerializeField]
        private float duration = 2.0f;

        [SerializeField] 
        private float delay = 0.3f;

        [SerializeField]
        private Ease easeType = Ease.Linear;

        Quaternion storedRotation = Quaternion.identity;
		
		[SerializeField]
		private bool _loop;

		private Tweener rotateTween;

        private void OnEnable()
        {
            storedRotation = transform.localRotation;
            if (isInit)
            {
                // FastBeyond360 lets turns of more than a full circle play out instead of taking
                // the shortest path.
                rotateTween = transform.DOLocalRotate(targetRotation, duration, RotateMode.FastBeyond360).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            }
			if(_loop)
			{
				rotateTween.SetLoops(-1);
			}
        }

        private void Start()
        {
            rotateTween = transform.DOLocalRotate(targetRotation, duration, RotateMode.FastBeyond360).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            if(_loop)
			{
				rotateTween.SetLoops(-1);
			}
            isInit = true;
        }

        private void OnDisable()
        {
            rotateTween.Rewind(true);
            transform.localRotation = storedRotation;
        }
    }
}
