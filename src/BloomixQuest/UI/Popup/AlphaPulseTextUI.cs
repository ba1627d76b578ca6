/*
 * Pulses a TextMesh's alpha between fromAlpha and targetAlpha with a looping back-and-forth
 * DOTween color tween on unscaled time. It follows the same Awake, Start, OnEnable and OnDisable
 * flow as the sprite version. Here the rest alpha is 0, both in Awake and after stopping.
 * LaunchAnimation starts or stops the pulse on demand.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using DG.Tweening;

namespace BloomixQuest.UI.Popup
{
    public class AlphaPulseTextUI : MonoBehaviour
    {

        [SerializeField]
        private bool autostart = true;

        [SerializeField]
        private float targetAlpha = 1.0f;
        [SerializeField]
        private float fromAlpha;

        [SerializeField]
        private float delay;

        [SerializeField]
        private float duration = 1.0f;

        [SerializeField]
        private int loops = -1;

        [SerializeField]
        private Ease easeType = Ease.InOutSine;

        [SerializeField]
        private TextMesh text;

        public float TextColorAlpha
        {
            get { return text.color.a; }
            set
            {
                Color col = text.color;
                col.a = value;
                text.color = col;
            }
        }


        private void Awake()
        {
            if (text != null)
            {
                text.gameObject.SetActive(true);
                TextColorAlpha = 0;
            }
        }

        private bool isInit;
        private bool isStarted;
        private void OnEnable()
        {

            // No null check on text is needed here, because isInit only becomes true in Start when
            // text is assigned.
            if (isInit)
            {
                if (autostart || isStarted)
                {
                    Tween();
                }
            }
        }

        private void Start()
        {
            if (text != null)
            {
                if (autostart)
                {
                    Tween();
                }
                isInit = true;
            }
        }

        private Tweener tweener;

        private void OnDisable()
        {
            if (isInit)
            {
                StopAnimation();
            }
            // This stays true after a disable, so the next enable restarts the pulse even when
            // autostart is off.
            isStarted = true;
        }

        private void StopAnimation()
        {
            if (tweener != null)
            {
                tweener.Kill(true);
                tweener = null;
            }

            TextColorAlpha = 0;
            isStarted = false;
        }

        /// <summary>
        /// Unlike OnEnable, this does not go through isInit, so text must be assigned before
        /// calling it.
        /// </summary>
        public void LaunchAnimation(bool isOn = true)
        {
            if (isOn)
            {
                Tween();
            }
            else
            {
                StopAnimation();
            }

        }

        private void Tween()
        {
            if (tweener != null)
            {
                tweener.Kill(true);
                tweener = null;
            }

            text.gameObject.SetActive(true);
            TextColorAlpha = fromAlpha;
            Color c = text.color;
            c.a = targetAlpha;
            // The target keeps the current RGB and changes only alpha, so the tween fades alpha
            // alone. Kill(true) above first completes any running pulse.
            tweener = text.DOColor(c, duration).SetLoops(loops, LoopType.Yoyo).SetDelay(delay).SetUpdate(true);
            isStarted = true;
        }

    }
}
