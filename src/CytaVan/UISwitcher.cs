/*
 * Two-state toggle view. Each change tweens the knob between two anchor positions and cross-fades
 * two background sprites. The tweens ignore time scale, so the toggle still animates while the
 * game is paused.
 */
using Holoville.HOTween;
using UnityEngine;

namespace CytaVan
{
    public class UISwitcher : MonoBehaviour {
        [SerializeField] private UISprite _button;

        [SerializeField] private Transform _rightPos;

        [SerializeField] private Transform _leftPos;

        [SerializeField] private UISprite _enabledBg;

        [SerializeField] private UISprite _disabledBg;

        /// <summary>
        /// Set at once when a turn begins, not when its tween ends, so a second OnSwitch during the
        /// 0.25 s animation starts the opposite tweens.
        /// </summary>
        private bool _isOn = true;

        /// <summary>
        /// Runs the same tweens as a tap, so the initial state also animates rather than snapping
        /// into place.
        /// </summary>
        public void SetStartState(bool isOn)
        {
            if (isOn)
            {
                TurnOn();
            }
            else
            {
                TurnOff();
            }
        }

        public void OnSwitch()
        {
            if (_isOn)
            {
                TurnOff();
            }
            else
            {
                TurnOn();
            }
        }

        private void TurnOff()
        {
            // The knob moves to the local position of _leftPos. Both anchors should share the
            // button's parent, or the target lands in a different space.
            HOTween.To(_button.transform, 0.25f, new TweenParms().Prop("localPosition", _leftPos.localPosition).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(_enabledBg, 0.25f, new TweenParms().Prop("alpha", 0f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(_disabledBg, 0.25f, new TweenParms().Prop("alpha", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            _isOn = false;
        }

        private void TurnOn()
        {
            HOTween.To(_button.transform, 0.25f, new TweenParms().Prop("localPosition", _rightPos.localPosition).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(_enabledBg, 0.25f, new TweenParms().Prop("alpha", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(_disabledBg, 0.25f, new TweenParms().Prop("alpha", 0f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            _isOn = true;
        }
    }
}
