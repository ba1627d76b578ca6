/*
 * Controls a monster that stays frozen until ActionLogic plays the spawn sound, starts the
 * animator and plays the portal effect. The portal stops when the appear animation ends or on
 * reset. On the attack trigger message the attack sound always plays, and the monster makes a
 * front attack if the player is on its track (0 to 2) or a side attack otherwise. Animation events
 * start the particle effect for each side.
 */
using System;
using UnityEngine;

public class BruteMonsterController : MonoBehaviour, IAction, IResetableAction
{
	private const string attackFrontAttackTrigger = "FrontAttack";

	private const string attackSideAttackTrigger = "SideAttack";

	[SerializeField]
	[Range(0, 2)]
	private int _bruteMonsterTrack;

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private ParticleSystem _portal;

	[SerializeField]
	private ParticleSystem _sideAttackEffectLeft;

	[SerializeField]
	private ParticleSystem _sideAttackEffectRight;

	public event Action soundSpawn;

	public event Action soundAttack;

	private void OnEnable()
	{
		_animator.speed = 0f;
	}

	public void ActionLogic()
	{
		if (this.soundSpawn != null)
		{
			this.soundSpawn();
		}
		_animator.speed = 1f;
		_portal.Play();
	}

	public void ResetLogic()
	{
		_portal.Stop();
	}

	public void OnAppearAnimEndedEvent()
	{
		_portal.Stop();
	}

	public void OnLeftSideAnimEvent()
	{
		_sideAttackEffectLeft.Play();
	}

	public void OnRightSideAnimEvent()
	{
		_sideAttackEffectRight.Play();
	}

	public void OnAttackTriggerMessage()
	{
		if (CommonFacade.Instance.View.PlayerController.Model.CurrentPlayerTrackOnRoadPart == _bruteMonsterTrack)
		{
			PlaySoundAttack();
			_animator.SetTrigger("FrontAttack");
			return;
		}
		PlaySoundAttack();
		_animator.SetTrigger("SideAttack");
	}

	private void PlaySoundAttack()
	{
		if (this.soundAttack != null)
		{
			this.soundAttack();
		}
	}
}
