/*
 * Plays the pursuit monster's attack, defend and damaged sounds by name through SoundManager. Each
 * method sets spatialBlend to 0 on the returned source, which makes the sound fully 2D so its
 * volume doesn't depend on the listener's position, and skips that step when no source comes back.
 */
using UnityEngine;

public class PursuitMonsterSoundBank : MonoBehaviour {

	[SerializeField] private string attackSoundSimple = string.Empty;
	[SerializeField] private string attackSoundHard = string.Empty;
	[SerializeField] private string defendSound = string.Empty;
	[SerializeField] private string damagedSound = string.Empty;

	public void PlayAttackSoundSimple() {
		AudioSource source = SoundManager.PlaySFX(this.attackSoundSimple);
		if (source != null) {
			source.spatialBlend = 0.0f;
		}
	}

	public void PlayAttackSoundHard() {
		AudioSource source = SoundManager.PlaySFX(this.attackSoundHard);
		if (source != null) {
			source.spatialBlend = 0.0f;
		}
	}

	public void PlayDefendSound() {
		AudioSource source = SoundManager.PlaySFX(this.defendSound);
		if (source != null) {
			source.spatialBlend = 0.0f;
		}
	}

	public void PlayDamagedSound() {
		AudioSource source = SoundManager.PlaySFX(this.damagedSound);
		if (source != null) {
			source.spatialBlend = 0.0f;
		}
	}
}
