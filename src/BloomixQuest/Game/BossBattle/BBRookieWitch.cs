/*
 * Keeps the witch facing the player every frame, turning only around the vertical axis by reusing
 * the animator's own height.
 */
using Holoville.HOTween;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class BBRookieWitch : BossBehaviour
    {
        protected override void SelfUpdate()
        {
            // всегда смотрим на игрока
            _boss.LookAt(new Vector3(_lookAtTarget.position.x,
                _animator.transform.position.y, _lookAtTarget.position.z));
        }
    }
}
