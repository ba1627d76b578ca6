/*
 * Flips an obstacle between jump-over and slide-under modes, mirrors the mode into the
 * ActionCollideWithObsctacle component found in Awake, and recolors every beam's particles to
 * match.
 */
using BloomixQuest.Game.Actions;
using BloomixQuest.Game.Triggers;
using UnityEngine;

namespace BloomixQuest.Game
{
	public class EventsAnimations : MonoBehaviour
	{
		public GameObject[] beams;
		public Color jumpColor;
		public Color slipColor;
		
		private ActionCollideWithObsctacle _beamsActionCollide;
		private bool _isJumpNeed = true;
		
		void Awake()
		{	
			_beamsActionCollide = GetComponent<ActionCollideWithObsctacle>();		
		}
		
		private void ChangeStateMoveElectricBarrier()
		{
			// The flag starts true, so the first toggle makes the barrier slide-under only and
			// tints the beams with slipColor.
			_isJumpNeed = !_isJumpNeed;			
			_beamsActionCollide.CanBeJumpedOver = _isJumpNeed;
			_beamsActionCollide.CanBeSlidedUnder = !_isJumpNeed;
			foreach(GameObject go in beams) {
				go.GetComponent<ParticleSystem>().startColor = _isJumpNeed ? jumpColor : slipColor ;				
			}
		}
	}
}
