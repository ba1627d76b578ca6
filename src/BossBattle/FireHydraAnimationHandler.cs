/*
 * Relays each head attack call to the method of the same name on the serialized BBFireHydra, so a
 * component on another object can make the hydra's heads fire.
 */
using UnityEngine;

namespace BossBattle {
	public class FireHydraAnimationHandler : MonoBehaviour {
		[SerializeField]
		private BBFireHydra _bossBehaviour;

		public void OnLeftHeadAttackEvent() {
			_bossBehaviour.OnLeftHeadAttackEvent();
		}

		public void OnRightHeadAttackEvent() {
			_bossBehaviour.OnRightHeadAttackEvent();
		}

		public void OnCentralHeadAttackEvent() {
			_bossBehaviour.OnCentralHeadAttackEvent();
		}

		public void OnBackLeftHeadAttackEvent() {
			_bossBehaviour.OnBackLeftHeadAttackEvent();
		}

		public void OnBackRightHeadAttackEvent() {
			_bossBehaviour.OnBackRightHeadAttackEvent();
		}
	}
}
