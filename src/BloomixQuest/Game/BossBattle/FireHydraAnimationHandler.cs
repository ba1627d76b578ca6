/*
 * Relays the five head-attack animation events to BBFireHydra, which does the aiming and firing.
 * Unity calls animation events by method name on the animated object, so these names must match
 * the events in the clips, and _bossBehaviour must be assigned.
 */
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class FireHydraAnimationHandler : MonoBehaviour
    {

        [SerializeField]
        BBFireHydra _bossBehaviour;

        public void OnLeftHeadAttackEvent()
        {
            _bossBehaviour.OnLeftHeadAttackEvent();
        }

        public void OnRightHeadAttackEvent()
        {
            _bossBehaviour.OnRightHeadAttackEvent();
        }

        public void OnCentralHeadAttackEvent()
        {
            _bossBehaviour.OnCentralHeadAttackEvent();
        }

        public void OnBackLeftHeadAttackEvent()
        {
            _bossBehaviour.OnBackLeftHeadAttackEvent();
        }

        public void OnBackRightHeadAttackEvent()
        {
            _bossBehaviour.OnBackRightHeadAttackEvent();
        }
    }
}
