/*
 * Collects the player's parts assigned in the inspector, such as the animator, builder, light,
 * pivots, hand, trail, jump curve and the spline, crystal and bonus components, so other code can
 * reach them through one component. The animator and builder can be swapped at runtime, while the
 * other references are read-only. Because the fields are serialized and assigned nowhere in this
 * class, a field left empty in the inspector returns null.
 */
using UnityEngine;

namespace BloomixQuest.Game
{
    public class PlayerView : MonoBehaviour
    {
        [SerializeField] private PlayerAnimatorController _animator;
        [SerializeField] private PlayerBuilder _builder;
        [SerializeField] private Light _light;
        [SerializeField] private Transform _pivotVertical;
        [SerializeField] private Transform _pivotHorizontal;
        [SerializeField] private PlayerSplineAnimator _playerSplineAnimator;
        [SerializeField] private CrystalDropper _crystalDropper;
        [SerializeField] private BonusController _bonusController;
        [SerializeField] private Transform _rightHand;
        [SerializeField] private TrailRenderer _flightTrail;
        [SerializeField] private AnimationCurve _jumpCurve;

        /// <summary>
        /// Settable, so replacing the animator here changes what every later reader of this view
        /// gets.
        /// </summary>
        public PlayerAnimatorController Animator
        {
            get { return _animator; }
            set { _animator = value; }
        }

        public PlayerBuilder Builder
        {
            get { return _builder; }
            set { _builder = value; }
        }

        public Light Light
        {
            get { return _light; }
        }

        public Transform PivotVertical
        {
            get { return _pivotVertical; }
        }

        public Transform PivotHorizontal
        {
            get { return _pivotHorizontal; }
        }

        /// <summary>
        /// Returns the component that drives the player's movement along the track splines and its
        /// speed.
        /// </summary>
        public PlayerSplineAnimator PlayerSplineAnimator
        {
            get { return _playerSplineAnimator; }
        }

        public CrystalDropper CrystalDropper
        {
            get { return _crystalDropper; }
        }

        public BonusController BonusController
        {
            get { return _bonusController; }
        }

        public Transform RightHand
        {
            get { return _rightHand; }
        }

        public TrailRenderer FlightTrail
        {
            get { return _flightTrail; }
        }

        public AnimationCurve JumpCurve
        {
            get { return _jumpCurve; }
        }
    }
}
