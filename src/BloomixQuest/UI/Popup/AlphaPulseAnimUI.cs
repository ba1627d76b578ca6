/*
 * Pulses a tk2d sprite's alpha between fromAlpha and targetAlpha with a looping DOTween color
 * tween that runs on unscaled time. Awake sets the alpha to its rest value. Start launches the
 * pulse when autostart is set and marks the component initialised. Later enable and disable events
 * restart or stop the pulse, and LaunchAnimation lets other code start or stop it by hand. isInit
 * and isStarted together decide whether OnEnable replays the tween.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using DG.Tweening;

namespace BloomixQuest.UI.Popup
{
    public class AlphaPulseAnimUI : MonoBehaviour
    {

        [SerializeField]
        private bool autostart = true;
        [SerializeField]
        private bool resetToFromValue;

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
        private tk2dBaseSprite sprite;
        public tk2dBaseSprite Sprite
        {
            get { return sprite; }
        }

        public float SpriteAlpha
        {
            // The write goes through a copy because Color is a struct, so only alpha changes and
            // the RGB stays.
            get { return sprite.color.a; }
            set
            {
                Color col = sprite.color;
                col.a = value;
                sprite.color = col;
            }
        }


        private void Awake()
        {
            if (sprite != null)
            {
                sprite.gameObject.SetActive(true);
                SpriteAlpha = resetToFromValue ? fromAlpha : 0;
            }
        }

        private bool isInit;
        private bool isStarted;
        /// <summary>
        /// The first OnEnable comes before Start, while isInit is still false, so only Start
        /// launches the first pulse. After any disable, isStarted is true and the pulse restarts
        /// even with autostart off.
        /// </summary>
        private void OnEnable()
        {
            if (sprite != null && isInit)
            {
                if (autostart || isStarted)
                {
                    Tween();
                }
            }
        }

        private void Start()
        {
            if (sprite != null)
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
            // This is set after StopAnimation has cleared it, so the next enable replays the
            // pulse.
            isStarted = true;
        }

        private void StopAnimation()
        {
            if (tweener != null)
            {
                // Kill(true) completes the tween before killing it, and the alpha is then forced
                // back to the rest value below.
                tweener.Kill(true);
                tweener = null;
            }

            SpriteAlpha = resetToFromValue ? fromAlpha : 0;
            isStarted = false;
        }

        public void LaunchAnimation(bool isOn = true)
        {
            if (sprite == null)
            {
                return;
            }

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

            sprite.gameObject.SetActive(true);
            SpriteAlpha = fromAlpha;
            Color c = sprite.color;
            c.a = targetAlpha;
            // loops -1 repeats forever, Yoyo runs each alternate cycle back toward fromAlpha, and
            // SetUpdate(true) keeps the pulse running while timeScale is zero.
            tweener = sprite.DOColor(c, duration).SetLoops(loops, LoopType.Yoyo).SetDelay(delay).SetUpdate(true);
            isStarted = true;
        }

    }
}
