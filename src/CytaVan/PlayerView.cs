/*
 * Exposes the player's inspector-assigned parts to PlayerController: animation, appearance
 * building, the pivots for height and lane, the spline mover, crystal dropping, bonuses, the
 * flight trail and the jump curve. It holds no logic. Animator and Builder can be replaced at
 * runtime, while the rest are read-only.
 */
using UnityEngine;

namespace CytaVan
{
    public class PlayerView : MonoBehaviour
    {
        [SerializeField] private PlayerAnimatorController _animator;
        [SerializeField] private PlayerBuilder _builder;
        [SerializeField] private Light _light;
        /// <summary>
        /// Its local y carries jumps and flight; landing and Finish put its local position back at
        /// zero.
        /// </summary>
        [SerializeField] private Transform _pivotVertical;
        /// <summary>
        /// Moved to the chosen lane's localPos entry on every lane change.
        /// </summary>
        [SerializeField] private Transform _pivotHorizontal;
        [SerializeField] private PlayerSplineAnimator _playerSplineAnimator;
        [SerializeField] private CrystalDropper _crystalDropper;
        [SerializeField] private BonusController _bonusController;
        [SerializeField] private Transform _rightHand;
        [SerializeField] private TrailRenderer _flightTrail;
        /// <summary>
        /// Sampled over 0..1 by the Jump coroutine, and its value becomes the pivot's local height.
        /// </summary>
        [SerializeField] private AnimationCurve _jumpCurve;

        public PlayerAnimatorController Animator
        {
            get
            {
                return _animator;
            }
            set
            {
                _animator = value;
            }
        }

        public PlayerBuilder Builder
        {
            get
            {
                return _builder;
            }
            set
            {
                _builder = value;
            }
        }

        public Light Light
        {
            get
            {
                return _light;
            }
        }

        public Transform PivotVertical
        {
            get
            {
                return _pivotVertical;
            }
        }

        public Transform PivotHorizontal
        {
            get
            {
                return _pivotHorizontal;
            }
        }

        public PlayerSplineAnimator PlayerSplineAnimator
        {
            get
            {
                return _playerSplineAnimator;
            }
        }

        public CrystalDropper CrystalDropper
        {
            get
            {
                return _crystalDropper;
            }
        }

        public BonusController BonusController
        {
            get
            {
                return _bonusController;
            }
        }

        public Transform RightHand
        {
            get
            {
                return _rightHand;
            }
        }

        public TrailRenderer FlightTrail
        {
            get
            {
                return _flightTrail;
            }
        }

        public AnimationCurve JumpCurve
        {
            get
            {
                return _jumpCurve;
            }
        }
    }
}
