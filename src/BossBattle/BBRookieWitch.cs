/*
 * Turns the boss each frame to face its target around the vertical axis only.
 */
using UnityEngine;

namespace BossBattle {
	public class BBRookieWitch : BossBehaviour {
		protected override void SelfUpdate() {
			_boss.LookAt(new Vector3(_lookAtTarget.position.x, _animator.transform.position.y, _lookAtTarget.position.z));
		}
	}
}
