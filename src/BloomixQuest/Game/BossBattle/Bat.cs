/*
 * Drives one boss-battle bat: it faces its target player every frame, lunges at it with HOTween
 * position tweens, and deals a Weak Attack through the player's TakingDamage. It also glides
 * between points and drops to the ground when killed. SetTarget must run before Attack, because
 * Attack reads the player's position and calls into the player.
 */
using System;
using BloomixQuest.Game.BossBattle;
using Holoville.HOTween;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BloomixQuest.Game.BossBattle
{
    public class Bat : MonoBehaviour
    {
        /// <summary>
        /// Evaluates to 0.5 seconds of HOTween delay between the attack trigger and the start of
        /// the lunge.
        /// </summary>
        private const float delaybeforeAttack = 500f / 1000;
        [SerializeField]
        private Animator _animator;
		
		[SerializeField]
        private Transform _shadowBat;

		[SerializeField]
	    private ParticleSystem _deathEffect; 
	    private PlayerBehaviour _player;

	    [SerializeField]
	    private SoundItem soundFly;

	    public Transform ShadowBat {
		    get { return _shadowBat; }
	    }

	    public void SetTarget(PlayerBehaviour player)
	    {
	        _player = player;
	    }

	    void Start()
	    {
	        // Each bat gets its own animation speed, somewhere between 0.9 and 1.1.
	        _animator.speed = Random.Range(0.9f, 1.1f);

	        PlaySounFly();
	    }

        public void Attack()
        {
            _animator.SetTrigger("Attack");

            // The lunge starts after 0.5 s and lasts 1 s; the return tween to the parent's
            // position starts after 1 s and also lasts 1 s. Damage and the bite effect happen only
            // when the lunge completes.
            TweenParms tp = new TweenParms();
            tp.Prop("position",  _player.transform.position);
            tp.Delay(delaybeforeAttack);
            tp.OnComplete(() =>
            {
                SendAttack();
                _player.PlayBiteEffect();
            });

            HOTween.To(transform, 1, tp);
            TweenParms tp2 = new TweenParms();
            tp2.Prop("position", transform.parent.position);
            tp2.Delay(1);

            HOTween.To(transform, 1, tp2);
        }

        private void SendAttack()
        {            
            Attack attack = new Attack(BloomixQuest.Game.BossBattle.Attack.Type.Weak);
            _player.TakingDamage(attack);
        }

        void Update()
        {
            if (_player != null)
				transform.LookAt(_player.transform);
        }

        public void Move(Vector3 destPoint, Transform parent)
        {
            TweenParms tp = new TweenParms();
            tp.Prop("position", destPoint);
            // The bat is reparented only on arrival, at the end of the 2-second eased flight.
            tp.OnComplete(() =>
            {
                transform.parent = parent;
            });
            tp.Ease(EaseType.EaseOutCubic);
            HOTween.To(transform, 2, tp);
        }

        public void Die()
        {
            _animator.SetTrigger("Crash");
            _deathEffect.Play();
            // The bat is detached first so that the parent's movement does not carry the fall.
            transform.parent = null;
            TweenParms tp = new TweenParms();
            tp.Prop("position", new Vector3(transform.position.x, 0, transform.position.z));

            // Fall time scales with height: at y = 5 the fall takes 2 seconds, and at y = 0 it is
            // instant.
            HOTween.To(transform, transform.position.y * 0.4f, tp);
        }

	    private void PlaySounFly() {
			if (soundFly != null) soundFly.PlayAtPosition(transform.position, transform.rotation);
			else MonoLog.Log(MonoLog.Channel.All, "ShadowBat : soundFly is NULL.");
		}
    }
}
