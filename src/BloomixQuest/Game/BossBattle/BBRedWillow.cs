/*
 * Adds two particle attacks and an idle reset to the base boss, and turns the willow toward the
 * player over one second whenever the player changes position.
 */
using UnityEngine;
using UnityEngine.UI;
using BloomixQuest.UI.Game.BossBattle;
using Holoville.HOTween;

namespace BloomixQuest.Game.BossBattle
{
    public class BBRedWillow : BossBehaviour
    {
        [SerializeField]
        ParticleSystem _willowWipeAttack;

        [SerializeField]
        ParticleSystem _willowAcidAttack;

        protected override void PlayerPositionChangedHandler()
        {
            StartCoroutine(RotateToPlayer(1f));
        }

        /// <summary>
        /// Logs instead of throwing when the effect was left unassigned in the inspector.
        /// </summary>
        void PlayWillowWipeAttack()
        {
            if(_willowWipeAttack != null)
            {
                _willowWipeAttack.Play();
            }
            else
            {
                MonoLog.Log(MonoLog.Channel.Boss, "Willow Wipe Attack is Null");
            }
        }

        /// <summary>
        /// Same pattern as the wipe attack, for the acid effect.
        /// </summary>
        void PlayWillowAcidAtack()
        {
            if(_willowAcidAttack != null)
            {
                _willowAcidAttack.Play();
            }
            else
            {
                MonoLog.Log(MonoLog.Channel.Boss, "Willow Acid Attack is Null");
            }
        }

        /// <summary>
        /// Forces Idle only while the model is in Rest; in other states the current animation
        /// continues.
        /// </summary>
        void ResetWillowAttack()
        {
            if(_model.CurrentState == BossBattleModel.State.Rest)
            {
                _animator.Play("Idle");
            }
        }

    }
}
