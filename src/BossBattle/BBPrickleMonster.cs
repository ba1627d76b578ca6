/*
 * Turns the boss toward the player over one second whenever the player moves. After the attack
 * countdown, if the state is Play or Tutorial_Swipe, it waits for bullets and switches to rest.
 */
using System.Collections;
using UnityEngine;

namespace BossBattle {
	public class BBPrickleMonster : BossBehaviour {

		private bool playTapTutorOnce = false;
	
		protected override void PlayerPositionChangedHandler() {
			StartCoroutine(RotateToPlayer(1f));
		}

		protected override IEnumerator CountdownAttackState(float attackTime) {
			_isAttackCountdownCoroutineStarted = true;
			yield return new WaitForSeconds(attackTime);
			if(_model.CurrentState == BossBattleModel.State.Play || _model.CurrentState == BossBattleModel.State.Tutorial_Swipe) {
				// Only the first countdown of this instance's life requests the tutorial state
				// change; every later one does not.
				if(!playTapTutorOnce) {
					playTapTutorOnce = true;
					yield return StartCoroutine(WaitForBulletsAndSwitchToRest(tutorialStateChange : true));
				} else {
					yield return StartCoroutine(WaitForBulletsAndSwitchToRest(tutorialStateChange : false));
				}
			}
		}
	}
}
