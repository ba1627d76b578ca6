/*
 * Maps an attack's strength to a small, middle or large damage particle system.
 */
using UnityEngine;

namespace BossBattle {
	public class FireHydraEffect : MonoBehaviour {
		[SerializeField]
		private ParticleSystem _damageEffectSmall;
		[SerializeField]
		private ParticleSystem _damageEffectMiddle;
		[SerializeField]
		private ParticleSystem _damageEffectLarge;

		public ParticleSystem GetDamageEffect(Attack attack) {
			ParticleSystem result = null;

			switch(attack.AttackType) {
			case Attack.Type.Weak:
				result = _damageEffectSmall;
				break;
			case Attack.Type.Medium:
				result = _damageEffectMiddle;
				break;
			case Attack.Type.Strong:
				result = _damageEffectLarge;
				break;
			// Any type other than Weak, Medium or Strong, Super included, logs a warning and
			// returns null, so callers must handle a missing effect.
			default:
				Debug.LogWarning("Wrong attack type");
				break;
			}

			return result;
		}
	}
}
