/*
 * Drives a track-side mastiff that runs, slows time and attacks the player when triggered.
 * ActionLogic expects two calls: the first enables the Animator, and the second, unless the attack
 * already happened, sets the slow-motion time scale and fires a random attack trigger.
 * OnAttackEvent then hits the player only when the player is on the mastiff's track and not
 * sliding, and it restores the time scale. ResetLogic undoes all of this so the mastiff can be
 * reused.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan;

public class MastiffController : MonoBehaviour, IAction, IResetableAction
{
	[SerializeField]
	bool _needSetupSplineNumber;
	[SerializeField]
	int _mastiffSplineNumber;

	[SerializeField]
	Animator _animator;

	[SerializeField]
	SkinnedMeshRenderer _renderer;
	[SerializeField]
	GameObject _whirlEffect;

	[SerializeField]
	Transform _runDestanation;

	[SerializeField]
	Transform _monsterContainer;

	bool _attacked;
	bool _startRun;
	bool _timeSlowed;

	[SerializeField]
	private ActionCollideWithObsctacle _actionCollide;

	#region Added to lower Mastiff

	[SerializeField]
	private bool _isSlowMotionEnabled = true;

	[SerializeField, Range(0f, 1f)]
	private float _slowMotionSpeed = 0.5f;

	#endregion

	#region sound events

	public event System.Action soundAttack;

	public event System.Action soundSpawn;

	#endregion

	public void OnAppearingEndedEvent ()
	{
		TweenParms tweenParms = new TweenParms ();
		tweenParms.Prop ("position", _runDestanation.position);
		tweenParms.OnComplete (delegate {
		});

		PlaySoundSpawn ();

		HOTween.To (_monsterContainer, 5f, tweenParms);
	}

	public void OnAttackEvent ()
	{
		PlayerController playerController = CommonFacade.Instance.View.PlayerController;

		// A sliding player, or one on another track, avoids the hit, but the attack still counts
		// and time is restored.
		if (_mastiffSplineNumber == playerController.Model.CurrentPlayerTrackOnRoadPart && !playerController.Model.IsSlide) {
			PlaySounAttack ();

			if (_actionCollide != null)
				_actionCollide.ActionLogic ();

			_whirlEffect.SetActive (true);

			TweenParms tweenParams = new TweenParms ();
			tweenParams.Prop ("localScale", Vector3.one);
			tweenParams.OnComplete (() => {
				_renderer.enabled = false;
			});

			HOTween.To (_monsterContainer, 1.2f, tweenParams);

			TweenParms tweenParmsRun = new TweenParms ();
			tweenParmsRun.Prop ("localScale", Vector3.one);

			HOTween.To (_monsterContainer, 4f, tweenParmsRun);
		}

		this._attacked = true;
		if (this._isSlowMotionEnabled) {
			Time.timeScale = 1.0f;
		}
	}

	public void ActionLogic ()
	{
		PlayerController playerController = CommonFacade.Instance.View.PlayerController;

		// Triggers are ignored while the player flies.
		if (playerController.Model.IsFlight) {
			return;
		}

		if (!_startRun) {
			_animator.enabled = true;
			_startRun = true;
		} else {
			if (_attacked) {
				return;
			}

			if (this._isSlowMotionEnabled) {
				// Slow motion lasts from the attack trigger until OnAttackEvent, or ResetLogic if
				// that never fires, restores the time scale to 1.
				Time.timeScale = this._slowMotionSpeed;
				_timeSlowed = true;
			}
			HOTween.Kill (_monsterContainer);
			_animator.SetTrigger ( "Attack" + NGUITools.RandomRange (1, 2) );

		}

	}

	public void ResetLogic ()
	{
		HOTween.Kill (_monsterContainer);

		// Time is restored here only when the attack never came, since OnAttackEvent has already
		// restored it otherwise.
		if (_timeSlowed && !_attacked) {
			Time.timeScale = 1.0f;
		}
		_timeSlowed = false;
		_renderer.enabled = true;

		_animator.enabled = false;
		_whirlEffect.SetActive (false);
		_startRun = false;
		_attacked = false;
	}

	private void SetupSplineNumber ()
	{
		if (this._needSetupSplineNumber) {
			// Maps local x to a track: x is clamped to -1..1, rounded and shifted by 1, so x = 0.7
			// gives track 2 and x = -3 gives track 0.
			int positionNumber = Mathf.RoundToInt ( Mathf.Clamp (this.transform.localPosition.x, -1.0f, 1.0f));
			Debug.Log (positionNumber);
			this._mastiffSplineNumber = positionNumber + 1;
		}
	}

	private void PlaySounAttack ()
	{
		if (this.soundAttack != null) {
			this.soundAttack ();
		}
	}

	private void PlaySoundSpawn ()
	{
		if (this.soundSpawn != null) {
			this.soundSpawn ();
		}
	}

	/// <summary>
	/// Recomputed on pool spawn and on enable, so a reused mastiff picks up its new position.
	/// </summary>
	void OnSpawned (System.Object param)
	{
		this.SetupSplineNumber ();	
	}

	void OnEnable () {
		this.SetupSplineNumber ();	
	}
}
