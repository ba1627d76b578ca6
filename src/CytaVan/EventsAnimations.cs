/*
 * Toggles an obstacle between needing a jump and needing a slide. Each call flips the flags on the
 * sibling ActionCollideWithObsctacle and recolors every beam's particles to match.
 */
using UnityEngine;

/// <summary>
/// describe Event Animation for obstacles
/// </summary>
namespace CytaVan
{
    public class EventsAnimations : MonoBehaviour
    {
        public GameObject[] beams;
        public Color jumpColor;
        public Color slipColor;

        private ActionCollideWithObsctacle _beamsActionCollide;
        /// <summary>
        /// Starts true, so the first toggle switches the obstacle to slide mode.
        /// </summary>
        private bool _isJumpNeed = true;


        private void Awake()
        {
            _beamsActionCollide = GetComponent<ActionCollideWithObsctacle>();
        }

        void ChangeStateMoveElectricBarrier()
        {
            _isJumpNeed = !_isJumpNeed;
            // After each toggle the jump and slide flags are opposite to each other.
            _beamsActionCollide.CanBeJumpedOver = _isJumpNeed;
            _beamsActionCollide.CanBeSlidedUnder = !_isJumpNeed;

            foreach (var c in beams)
            {
                // Each beam object must carry a ParticleSystem, because GetComponent is used
                // without a null check.
                c.GetComponent<ParticleSystem>().startColor = _isJumpNeed ? jumpColor : slipColor;
            }
        }
    }
}
