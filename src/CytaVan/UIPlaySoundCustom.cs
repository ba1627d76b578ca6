/*
 * Plays a named sound effect through SoundManager when the chosen NGUI event reaches this object.
 * Each event handler checks trigger and canPlay. Hover and press remember their last state in
 * mIsOver, so a repeated state plays nothing. Play can also be called directly, and that is the
 * only way the Custom trigger produces sound.
 */
using UnityEngine;

namespace CytaVan {
    public class UIPlaySoundCustom : MonoBehaviour {
        public enum Trigger {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease,
            Custom,
            OnEnable,
            OnDisable
        }

        public string soundName = "Tap";
        public Trigger trigger = Trigger.OnClick;

        [Range(0f, 1f)]
        public float volume = 1f;

        [Range(0f, 2f)]
        public float pitch = 1f;

        bool mIsOver = false;

        /// <summary>
        /// Returns false when this component is disabled or when an attached UIButton is disabled.
        /// Without a UIButton, only the component's own enabled state counts.
        /// </summary>
        bool canPlay {
            get {
                if (!base.enabled)
                    return false;

                UIButton uIButton = base.GetComponent<UIButton>();

                if (uIButton != null && !uIButton.isEnabled)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// The OnEnable and OnDisable triggers play without checking canPlay.
        /// </summary>
        void OnEnable() {
            if (trigger == Trigger.OnEnable) {
                Play();
            }
        }

        void OnDisable() {
            if (trigger == Trigger.OnDisable) {
                Play();
            }
        }

        void OnHover(bool isOver) {
            if (trigger == Trigger.OnMouseOver) {
                // mIsOver is shared by the hover and press triggers, and only the selected trigger
                // updates it. Two OnHover(true) calls in a row therefore play once.
                if (mIsOver == isOver) return;

                mIsOver = isOver;
            }

            if (canPlay) {
                if (isOver && trigger == Trigger.OnMouseOver ||
                    !isOver && trigger == Trigger.OnMouseOut) {
                    Play();
                }
            }
        }

        void OnPress(bool isPressed) {
            if (trigger == Trigger.OnPress) {
                if (mIsOver == isPressed) return;

                mIsOver = isPressed;
            }

            if (canPlay) {
                if (isPressed && trigger == Trigger.OnPress ||
                    !isPressed && trigger == Trigger.OnRelease) {
                    Play();
                }
            }
        }

        void OnClick() {
            if (canPlay && trigger == Trigger.OnClick) {
                Play();
            }
        }

        void OnSelect(bool isSelected) {
            if (canPlay) {
                // Deselection always reaches OnHover as false. Selection counts as hover only
                // under controller input.
                if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller) {
                    OnHover(isSelected);
                }
            }
        }

        public void Play() {
            AudioSource _source = SoundManager.PlaySFX(soundName, volume: volume, pitch :pitch);

            if(_source != null) {
                // spatialBlend 0 plays the source as fully 2D.
                _source.spatialBlend = 0;
            }
        }
    }
}
