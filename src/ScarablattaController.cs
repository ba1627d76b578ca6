/*
 * Keeps a monster frozen until ActionLogic starts its animator and portal effect. When the appear
 * animation ends, the portal stops, the attack sound event fires and the monster container tweens
 * to the run destination over ten seconds. ResetLogic kills that tween and stops the portal.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class ScarablattaController : MonoBehaviour, IAction, IResetableAction
{
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private ParticleSystem _portal;

	[SerializeField]
	private SoundItem soundGetDamage;

	[SerializeField]
	private Transform _runDestination;

	[SerializeField]
	private SoundItem soundAttack;

	[SerializeField]
	private Transform _monsterContainer;

	public event Action soundAttackEvent;

	private void OnEnable()
	{
		_animator.speed = 0f;
	}

	public void ActionLogic()
	{
		_animator.speed = 1f;
		_portal.Play();
	}

	public void OnAppearAnimEndedEvent()
	{
		_portal.Stop();
		PlaySoundAttack();
		TweenParms tweenParms = new TweenParms();
		tweenParms.Prop("position", _runDestination.position);
		tweenParms.OnComplete(delegate
		{
		});
		HOTween.To(_monsterContainer, 10f, tweenParms);
	}

	private void PlaySoundAttack()
	{
		if (this.soundAttackEvent != null)
		{
			this.soundAttackEvent();
		}
	}

	private void PlaySoundGetDamage()
	{
	}

	public void ResetLogic()
	{
		HOTween.Kill(_monsterContainer);
		_portal.Stop();
	}
}
