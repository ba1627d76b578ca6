/*
 * Turns toward the player whenever the player moves, plays the wipe or acid particle attacks, and
 * logs when either one is unassigned.
 */
using UnityEngine;

namespace BossBattle {
	public class BBRedWillow : BossBehaviour {
		[SerializeField]
		private ParticleSystem _willowWipeAttack;

		[SerializeField]
		private ParticleSystem _willowAcidAttack;

		protected override void PlayerPositionChangedHandler() {
			StartCoroutine(RotateToPlayer(1f));
		}

		private void PlayWillowWipeAttack() {
			if(_willowWipeAttack != null) {
				_willowWipeAttack.Play();
			} else {
				MonoLog.Log(MonoLog.Channel.Boss, "Willow Wipe Attack is Null");
			}
		}

		private void PlayWillowAcidAtack() {
			if(_willowAcidAttack != null) {
				_willowAcidAttack.Play();
			} else {
				MonoLog.Log(MonoLog.Channel.Boss, "Willow Acid Attack is Null");
			}
		}

		private void ResetWillowAttack() {
			// The animator goes back to Idle only while the model is in the Rest state.
			if(_model.CurrentState == BossBattleModel.State.Rest) {
				_animator.Play("Idle");
		}
	}
}
}
