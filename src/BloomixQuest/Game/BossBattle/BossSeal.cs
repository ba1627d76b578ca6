/*
 * Runs the seal that the player must tap during a boss battle. StartSealSolve plays the appear
 * animation and, outside the first tutorial tap, starts a timer that lets the seal disappear
 * unsolved. OnSealCheckStart opens the window in which a tap counts, CheckSeal consumes one tap,
 * and SolveSeal plays the solve or disappear animation and schedules OnSealSolved or
 * OnSealDisappeared after it. Each solved seal raises SolveIndex and speeds up the next seal,
 * chaining seals until MaxStreak, until the coming hit would bring boss HP to zero or below, or
 * until three tutorial solves. _isStarted, _isSolved and _isSolvable guard against repeated starts
 * and taps.
 */
using ExpectedAction = BossBattle.PanelTutorial.ExpectedAction;
using CytaVan;
using CytaVan.Core;
using BloomixQuest.UI.Game.BossBattle;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
	public class BossSeal : MonoBehaviour
	{
		[SerializeField]
		private Animation _anim;
		[SerializeField]
		private Transform _sealFrom;
		[SerializeField]
		private Transform _sealTo;
		[SerializeField]
		private Camera _camera;
		[SerializeField]
		private float _sealDisappearSpeedMultiplier = 1.5f;

		[SerializeField]
		private float _sealDisappearDelay;

		[SerializeField]
		private BossBehaviour _bossBehaviour;

		private bool _isSolvable;

		private bool _isStarted;

		private bool _isSolved;

		private bool _showNextSeal;

		private float _baseDisappearDelay;

		private float _baseDisappearSpeedMultiplier;

		public int MaxStreak = 4;

		private bool _isTutorial;

		public int SolveIndex;

		public int LastStreak;

		/// <summary>
		/// The inspector values are kept as bases, and the live multiplier starts at 1, so the
		/// first seal runs at normal speed and only solved seals speed it up.
		/// </summary>
		private void Awake()
		{
			_baseDisappearDelay = _sealDisappearDelay;
			_baseDisappearSpeedMultiplier = _sealDisappearSpeedMultiplier;
			_sealDisappearSpeedMultiplier = 1f;
			_bossBehaviour = Object.FindObjectOfType<BossBehaviour>();
		}

		private void Start()
		{
		}

		private void OnEnable()
		{
		}

		private void Update()
		{
		}

		public void StopSealSolve()
		{
			if (!_isStarted)
			{
				return;
			}
			SolveSeal(false);
		}

		/// <summary>
		/// isStreak is true when OnSealSolved chains the next seal. In that case the attack tip is
		/// not shown and LastStreak is kept.
		/// </summary>
		public void StartSealSolve(bool isStreak = false)
		{
			if (_isStarted)
			{
				return;
			}
			// The tutorial state is entered only once per component, on the first start in a
			// tutorial-type battle.
			if (BossBattleFacade.Instance.Controller.View.BossBattleType == BossBattleType.Tutorial && !_isTutorial)
			{
				_isTutorial = true;
				BossBattleFacade.Instance.Controller.Model.CurrentState = BossBattleModel.State.Tutorial_Tap;
			}
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
			{
				BossBattleFacade.Instance.Controller.View.InputController.TapBlocked = true;
			}
			if (!isStreak && BossBattleFacade.Instance.Controller.Model.CurrentState != BossBattleModel.State.Tutorial_Tap)
			{
				BossBattleFacade.Instance.Controller.View.ShowTip("tip4", DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("attack_text"), Vector3.zero, ExpectedAction.Tap, false);
				LastStreak = 0;
			}
			_camera.enabled = true;
			_isStarted = true;
			_isSolved = false;
			base.gameObject.SetActive(true);
			StopAllCoroutines();
			_anim.Play("bs_appear");
			// The first tutorial seal gets no timeout, so it waits for the tap. Chained tutorial
			// seals do time out.
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap && !isStreak)
			{
				return;
			}
			// Timeout example: with a 1 s appear clip, multiplier 1.5 and delay 0.4, the seal
			// disappears unsolved after 1/1.5 + 0.4 ≈ 1.07 s, unless a tap has already set
			// _isSolved.
			StartCoroutine(GameUtils.Waiting(_anim["bs_appear"].length / _sealDisappearSpeedMultiplier + _sealDisappearDelay, delegate
			{
				if (!_isSolved)
				{
					_isSolved = true;
					SolveSeal(false);
				}
			}));
		}

		/// <summary>
		/// Returns true only for a tap inside the solvable window. An early tap still marks the
		/// seal solved, so it disappears as failed and the pending timeout does nothing.
		/// </summary>
		public bool CheckSeal()
		{
			if (_isSolved)
			{
				return false;
			}
			// Taps are ignored while the tutorial blocks them, and they do not consume the seal.
			// OnSealCheckStart lifts this block.
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap && BossBattleFacade.Instance.Controller.View.InputController.TapBlocked)
			{
				return false;
			}
			_isSolved = true;
			return SolveSeal(_isSolvable);
		}

		/// <summary>
		/// Whatever the outcome, the solvable window closes and the tip is hidden. The follow-up
		/// callback is scheduled only while the object is active, because Unity cannot start
		/// coroutines on an inactive object.
		/// </summary>
		private bool SolveSeal(bool isSolved)
		{
			_isSolvable = false;
			BossBattleFacade.Instance.Controller.View.HideTip();
			if (isSolved)
			{
				_anim.CrossFade("bs_solve");
				if (base.gameObject.activeSelf)
				{
					StartCoroutine(GameUtils.Waiting(_anim["bs_solve"].length, OnSealSolved));
				}
			}
			else
			{
				_anim.CrossFade("bs_disappear");
				if (base.gameObject.activeSelf)
				{
					StartCoroutine(GameUtils.Waiting(_anim["bs_disappear"].length, OnSealDisappeared));
				}
			}
			return isSolved;
		}

		/// <summary>
		/// A failed tutorial attempt restores boss HP to the boss's starting value and clears the
		/// streak. Both paths restore the base timing.
		/// </summary>
		private void ResetTutorial(bool isFailed = true)
		{
			if (isFailed)
			{
				BossBattleFacade.Instance.Controller.View.Boss.HP = _bossBehaviour.bossHP;
				SolveIndex = 0;
				LastStreak = 0;
			}
			_sealDisappearDelay = _baseDisappearDelay;
			_sealDisappearSpeedMultiplier = 1f;
			_anim["bs_appear"].speed = 1f;
		}

		/// <summary>
		/// Returns the seal to idle so that StartSealSolve can run again.
		/// </summary>
		private void ResetSeal()
		{
			_isStarted = false;
			_camera.enabled = false;
			SolveIndex = 0;
			_sealDisappearDelay = _baseDisappearDelay;
			_sealDisappearSpeedMultiplier = 1f;
			_anim["bs_appear"].speed = 1f;
		}

		/// <summary>
		/// Predicts whether the coming hit finishes the boss. SolveIndex 0, 1, and 2 or more select
		/// weak, medium and strong damage. Example: HP 30 with strong damage 30 leaves 0, so no
		/// next seal is shown.
		/// </summary>
		private void checkForShowNextSeal()
		{
			int num = 0;
			switch (SolveIndex)
			{
			case 0:
				num = _bossBehaviour.playerWeakAttackHPDamage;
				break;
			case 1:
				num = _bossBehaviour.playerMediumAttackHPDamage;
				break;
			default:
				num = _bossBehaviour.playerStrongAttackHPDamage;
				break;
			}
			if (BossBattleFacade.Instance.Controller.View.Boss.HP - num <= 0)
			{
				_showNextSeal = false;
				return;
			}
			_showNextSeal = true;
		}

		private void OnSealCheckStart()
		{
			if (_isSolved)
			{
				return;
			}
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
			{
				BossBattleFacade.Instance.Controller.View.ShowTip("tip1", DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("tap_to_attack_text"), BossBattleFacade.Instance.Controller.View.Boss.BossObject.position, ExpectedAction.Tap, false);
				BossBattleFacade.Instance.Controller.View.InputController.TapBlocked = false;
			}
			_isSolvable = true;
		}

		/// <summary>
		/// A missed seal turns a Rest state back into Play. In the tutorial tap phase the attempt
		/// resets and a fresh seal starts at once; otherwise the seal is hidden.
		/// </summary>
		private void OnSealDisappeared()
		{
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Rest)
			{
				BossBattleFacade.Instance.Controller.Model.CurrentState = BossBattleModel.State.Play;
			}
			ResetSeal();
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
			{
				ResetTutorial();
				StartSealSolve();
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The check runs before the increment, so the damage tier comes from the index of the seal
		/// just solved.
		/// </summary>
		private void OnSealSolved()
		{
			_isStarted = false;
			checkForShowNextSeal();
			SolveIndex++;
			// Speed compounds. With a base multiplier of 1.5 it goes 1, 1.5, 2.25, 3.375, and the
			// delay is the base delay divided by it.
			_sealDisappearSpeedMultiplier *= _baseDisappearSpeedMultiplier;
			_sealDisappearDelay = _baseDisappearDelay / _sealDisappearSpeedMultiplier;
			_anim["bs_appear"].speed = 1f * _sealDisappearSpeedMultiplier;
			if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
			{
				// The tutorial ends after three solves. ResetTutorial(false) keeps HP and
				// SolveIndex but puts the timing back to base, so tutorial seals do not speed up.
				if (SolveIndex == 3)
				{
					ResetSeal();
					base.gameObject.SetActive(false);
					return;
				}
				ResetTutorial(false);
			}
			else if (SolveIndex == MaxStreak)
			{
				// Reaching MaxStreak ends the chain outside the tutorial.
				ResetSeal();
				base.gameObject.SetActive(false);
				return;
			}
			// _showNextSeal was set by checkForShowNextSeal above. When it is false, no further
			// seal is started here.
			if (_showNextSeal)
			{
				StartSealSolve(true);
			}
		}
	}
}
