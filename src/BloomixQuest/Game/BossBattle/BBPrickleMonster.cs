/*
 * Makes the prickle monster turn toward the player over one second whenever the player moves, and
 * after each attack countdown wait for its bullets and switch to rest; only the first such switch
 * passes true, later ones pass false.
 */
using System.Collections;
using BloomixQuest.UI.Game.BossBattle;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class BBPrickleMonster : BossBehaviour
    {
        private bool playTapTutorOnce;

        protected override void PlayerPositionChangedHandler()
        {
            StartCoroutine(RotateToPlayer(1f));
        }

        protected override IEnumerator CountdownAttackState(float attackTime)
        {
            _isAttackCountdownCoroutineStarted = true;

            yield return new WaitForSeconds(attackTime);

            // In any other state the countdown ends without switching to rest.
            if (_model.CurrentState == BossBattleModel.State.Play ||
                _model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
            {
                if (!playTapTutorOnce)
                {
                    playTapTutorOnce = true;
                    yield return StartCoroutine(WaitForBulletsAndSwitchToRest(true));
                    yield break;
                }
                
                yield return StartCoroutine(WaitForBulletsAndSwitchToRest(false));
            }
        }
    }
}
