/*
 * Picks the damage particle for a hit's strength: weak, medium and strong map to the small, middle
 * and large effects.
 */
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class FireHydraEffect : MonoBehaviour
    {
        [SerializeField]
        ParticleSystem _damageEffectSmall;

        [SerializeField]
        ParticleSystem _damageEffectMiddle;

        [SerializeField]
        ParticleSystem _damageEffectLarge;

        /// <summary>
        /// Super and any other type log a warning and return null, as does an unassigned field, so
        /// callers must check the result before playing it.
        /// </summary>
        public ParticleSystem GetDamageEffect(Attack attack)
        {
            ParticleSystem particle = null;
            switch (attack.AttackType)
            {
                case Attack.Type.Weak:
                    particle = _damageEffectSmall;
                    break;
                case Attack.Type.Medium:
                    particle = _damageEffectMiddle;
                    break;
                case Attack.Type.Strong:
                    particle = _damageEffectLarge;
                    break;
                default:
                    Debug.LogWarning("Wrong attack type");
                    break;
            }

            return particle;
        }
    }
}
