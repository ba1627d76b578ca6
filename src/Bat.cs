/*
 * Drives one bat minion: each frame it turns to face its assigned player, and on Attack it flies
 * to the player, lands a weak bite and returns to its parent. Move glides it to a new point and
 * takes that parent only after arriving. Die drops it to the ground. Attack reads the player's
 * position, so SetTarget must have been called before it.
 */
using Holoville.HOTween;
using UnityEngine;
using BossBattle;

public class Bat : MonoBehaviour {
	const float delaybeforeAttack = 0.5f;

	[SerializeField]
	Animator _animator;

	[SerializeField]
	Transform _shadowBat;

	public Transform ShadowBat {
		get {
			return _shadowBat;
		}
	}

	[SerializeField]
	ParticleSystem _deathEffect;

	PlayerBehaviour _player;

	public void SetTarget (PlayerBehaviour player) {
		_player = player;
	}

	[SerializeField] SoundItem soundFly;

	void Start()
	{
		// A random speed between 0.9 and 1.1 keeps bats that spawn together from flapping in step.
		_animator.speed = Random.Range(0.9f, 1.1f);
		PlaySounFly();
	}

	public void Attack() {
		_animator.SetTrigger ("Attack");
		TweenParms parms = new TweenParms();
		// The player's position is read once, here, so the bat flies to where the player stood
		// when Attack began.
		parms.Prop ("position", _player.transform.position);
		parms.Delay (delaybeforeAttack);


		parms.OnComplete(() => 
			{
				SendAttack();
				this._player.PlayBiteEffect();
			});

		HOTween.To (transform, 1f, parms);
		//now return back
		TweenParms parmsBack = new TweenParms ();
		parmsBack.Prop ("position", transform.parent.position);
		parmsBack.Delay (1f);

		HOTween.To (transform, 1f, parmsBack);
	}

	void SendAttack(){
		BossBattle.Attack attack = new BossBattle.Attack (BossBattle.Attack.Type.Weak);
		_player.TakingDamage (attack);
	}

	void Update()
	{
		if (_player != null) 
		{
			transform.LookAt (_player.transform);
		}
	}

	public void Move(Vector3 destPoint,Transform parent)
	{
		TweenParms parms = new TweenParms();
		parms.Prop ("position", destPoint);
		parms.OnComplete (() => 
			{
				// The bat travels in world space and is re-parented only on arrival.
				transform.parent = parent;
			});
		parms.Ease(EaseType.EaseOutCubic);
		HOTween.To (transform, 2f, parms);
	}

	public void Die()
	{
		_animator.SetTrigger ("Crash");
		_deathEffect.Play ();
		transform.parent = null;

		TweenParms parms = new TweenParms ();
		parms.Prop ("position",new Vector3(transform.position.x,0,transform.position.z));

		// The fall time scales with height: from y = 5 the drop to y = 0 takes 2 s.
		HOTween.To (transform, transform.position.y * 0.4f, parms);
	}

	private void PlaySounFly()
	{
		if (this.soundFly != null)
		{
			this.soundFly.PlayAtPosition(this.transform.position, this.transform.rotation);
		}
		else
		{
			MonoLog.Log(MonoLog.Channel.All, "ShadowBat : soundFly is NULL.");
		}
	}
}
