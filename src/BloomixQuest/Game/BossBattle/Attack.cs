/*
 * Describes one hit as a strength level plus an optional fireball particle system; both are fixed
 * by the constructor and can only be read afterwards.
 */
using System;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class Attack
    {
        private Type _currentAttackType;
        private ParticleSystem _fireball;

        public Attack(Type type, ParticleSystem fireball = null)
        {
            AttackType = type;
            Fireball = fireball;
        }

        //Fireball
        public ParticleSystem Fireball
        {
            get { return _fireball; }
            private set { _fireball = value; }
        }

        public Type AttackType
        {
            get { return _currentAttackType; }
            private set { _currentAttackType = value; }
        }

        /// <summary>
        /// Each member has an explicit integer value, so casting one to int gives 10, 20, 40 or 60.
        /// </summary>
        public enum Type
        {
            Weak = 10,
            Medium = 20,
            Strong = 40,
            Super = 60
        }
    }
}
