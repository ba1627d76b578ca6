/*
 * Scales the object from its scale at enable time to targetScale with a DOTween tween on unscaled
 * time after Delay seconds. On disable it rewinds the tween and restores the captured scale, so
 * the next enable replays the scaling.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using DG.Tweening;

namespace BloomixQuest.UI.Popup
{
    public class ScaleAnimUI : MonoBehaviour
    {
        private bool isInit;

        [SerializeField] 
        private Vector3 targetScale = Vector3.zero;

        [SerializeField]
        private float duration = 2.0f;

        [SerializeField]
        private float delay = 0.3f;

        Tweener scaleTween;

        [SerializeField]
        private Ease easeType = Ease.Linear;

        [SerializeField] 
        private Vector3 storedScale = Vector3.zero;

        /// <summary>
        /// A new value takes effect only when the next tween is created, on Start or the next
        /// enable; a running tween keeps its old delay.
        /// </summary>
        public float Delay
        {
            get { return delay;}
            set { delay = value;}
        }

        private void OnEnable()
        {
            storedScale = transform.localScale;

            if (isInit)
            {
                scaleTween = transform.DOScale(targetScale, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            }

        }

        private void Start()
        {
            scaleTween = transform.DOScale(targetScale, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            isInit = true;
        }

        private void OnDisable()
        {
            scaleTween.Rewind(true);
            transform.localScale = storedScale;
        }
    }
}
