/*
 * Controls a monster that stays frozen until the first ActionLogic call starts its animator, then
 * runs toward a destination once the appear animation reports its end. A second ActionLogic call,
 * if no attack has happened, can slow game time, stops the run tween and triggers an attack
 * animation. OnAttackEvent then hits the player only if the player is on the monster's track and
 * not sliding, restores the time scale and marks the attack done. ResetLogic clears flags and
 * effects, and restores time scale only if it was slowed without an attack. Calls made while the
 * player flies are ignored.
 */
using BloomixQuest.Game.Actions;
using Holoville.HOTween;
using System;
using UnityEngine;

namespace BloomixQuest.Game
{
	public class MastiffController : MonoBehaviour, IAction, IResetableAction
	{
		private bool _attacked;

		private bool _startRun;

		private bool _timeSlowed;

		[SerializeField]
		private bool _isSlowMotionEnabled = true;

		[Range(0f, 1f)]
		[SerializeField]
		private float _slowMotionSpeed = 0.5f;

		[SerializeField]
		private bool _needSetupSplineNumber;

		[SerializeField]
		private int _mastiffSplineNumber;

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private SkinnedMeshRenderer _renderer;

		[SerializeField]
		private ActionCollideWithObsctacle _actionCollide;

		[SerializeField]
		private GameObject _whirlEffect;

		[SerializeField]
		private Transform _runDestanation;

		[SerializeField]
		private Transform _monsterContainer;

		public event Action soundAttack;

		public event Action soundSpawn;

		public void OnAppearingEndedEvent()
		{
			TweenParms tweenParms = new TweenParms();
			tweenParms.Prop("position", _runDestanation.position);
			tweenParms.OnComplete(delegate
			{
			});
			PlaySoundSpawn();
			HOTween.To(_monsterContainer, 5f, tweenParms);
		}

		public void OnAttackEvent()
		{
			PlayerController playerController = CommonFacade.Instance.View.PlayerController;
			// A hit plays the attack sound, runs the collision action, shows the whirl effect and
			// hides the mesh when the 1.2 s tween completes.
			if (_mastiffSplineNumber == playerController.Model.CurrentPlayerTrackOnRoadPart && !playerController.Model.IsSlide)
			{
				PlaySounAttack();
				if (_actionCollide != null)
				{
					_actionCollide.ActionLogic();
				}
				_whirlEffect.SetActive(true);
				TweenParms tweenParms = new TweenParms();
				tweenParms.Prop("localScale", Vector3.one);
				tweenParms.OnComplete(delegate
				{
					_renderer.enabled = false;
				});
				HOTween.To(_monsterContainer, 1.2f, tweenParms);
				TweenParms tweenParms2 = new TweenParms();
				tweenParms2.Prop("localScale", Vector3.one);
				HOTween.To(_monsterContainer, 4f, tweenParms2);
			}
			_attacked = true;
			if (_isSlowMotionEnabled)
			{
				// Undoes the slow motion set in ActionLogic; ResetLogic undoes it if this event
				// never fires.
				Time.timeScale = 1f;
			}
		}

		public void ActionLogic()
		{
			PlayerController playerController = CommonFacade.Instance.View.PlayerController;
			if (playerController.Model.IsFlight)
			{
				return;
			}
			// The first call only starts the run, and later calls attempt the attack.
			if (!_startRun)
			{
				_animator.speed = 1f;
				_startRun = true;
			}
			else
			{
				if (_attacked)
				{
					return;
				}
				if (_isSlowMotionEnabled)
				{
					Time.timeScale = _slowMotionSpeed;
					_timeSlowed = true;
				}
				HOTween.Kill(_monsterContainer);
				_animator.SetTrigger("Attack" + UnityEngine.Random.Range(1, 2));
			}
		}

		public void ResetLogic()
		{
			HOTween.Kill(_monsterContainer);
			if (_timeSlowed && !_attacked)
			{
				Time.timeScale = 1f;
			}
			_timeSlowed = false;
			_renderer.enabled = true;
			_whirlEffect.SetActive(false);
			_startRun = false;
			_attacked = false;
		}

		private void SetupSplineNumber()
		{
			if (_needSetupSplineNumber)
			{
				// Local x is clamped and rounded to -1, 0 or 1 and shifted to a track from 0 to 2.
				// For example, x = 0.7 gives track 2 and x = -3 gives track 0.
				int num = Mathf.RoundToInt(Mathf.Clamp(base.transform.localPosition.x, -1f, 1f));
				Debug.Log(num);
				_mastiffSplineNumber = num + 1;
			}
		}

		private void PlaySounAttack()
		{
			if (this.soundAttack != null)
			{
				this.soundAttack();
			}
		}

		private void PlaySoundSpawn()
		{
			if (this.soundSpawn != null)
			{
				this.soundSpawn();
			}
		}

		/// <summary>
		/// Recomputes the track when the object is spawned from the pool at a new position.
		/// </summary>
		private void OnSpawned(object param)
		{
			SetupSplineNumber();
		}

		/// <summary>
		/// Freezes the animator until ActionLogic sets its speed back to 1.
		/// </summary>
		private void OnEnable()
		{
			_animator.speed = 0f;
			SetupSplineNumber();
		}
	}
}
