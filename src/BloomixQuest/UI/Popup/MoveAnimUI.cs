/*
 * Slides the object's local position from where it sits when enabled to targetPosition, using one
 * DOTween tween per axis on unscaled time after a delay. Each disable rewinds the tweens and puts
 * the object back at the position captured on enable, so every later enable replays the same
 * slide. Z moves only when isUseZ is set.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using DG.Tweening;

namespace BloomixQuest.UI.Popup
{
    public class MoveAnimUI : MonoBehaviour
    {
        private bool isInit;

        public Vector3 TargetPosition
        {
            get {return targetPosition; }
        }

        [SerializeField] 
        private Vector3 targetPosition = Vector3.zero;

        [SerializeField]
        private float duration = 2.0f;

        [SerializeField] 
        private float delay = 0.3f;

        Tweener moveTweenX;
        Tweener moveTweenY;
        Tweener moveTweenZ;

        [SerializeField]
        private bool isUseZ;

        [SerializeField]
        private Ease easeType = Ease.Linear;

        [SerializeField] 
        private Vector3 storedPosition = Vector3.zero;

        private void OnEnable()
        {
            // The position is captured before the tweens start so OnDisable can restore it, and
            // this overwrites the serialized value.
            storedPosition = transform.localPosition;

            // The first enable comes before Start and is skipped, so Start builds the first set of
            // tweens.
            if (isInit)
            {
                moveTweenX = transform.DOLocalMoveX(targetPosition.x, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
                moveTweenY = transform.DOLocalMoveY(targetPosition.y, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
                if (isUseZ)
                {
                    moveTweenZ = transform.DOLocalMoveZ(targetPosition.z, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
                }

            }

        }

        private void Start()
        {
            moveTweenX = transform.DOLocalMoveX(targetPosition.x, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            moveTweenY = transform.DOLocalMoveY(targetPosition.y, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            if(isUseZ)
            {
                moveTweenZ = transform.DOLocalMoveZ(targetPosition.z, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            }
            isInit = true;
        }

        private void OnDisable()
        {
            moveTweenX.Rewind(true);
            moveTweenY.Rewind(true);

            if (isUseZ)
            {
                moveTweenZ.Rewind(true);
            }
            // Rewind returns the tweens to their start state, and the stored position is then
            // written back explicitly.
            transform.localPosition = storedPosition;
        }
    }
}
