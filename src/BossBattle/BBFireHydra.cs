/*
 * Runs a five-headed boss fight in which heads die one by one as the boss's HP percentage drops.
 * TakingDamage applies the hit, works out the HP percentage and passes it to CheckAliveHeads,
 * which kills heads through KillHead by reading positions in _headsAttackOrder. Attack calls
 * arriving from outside make each head that is still in _aliveHeads fire a tweened bullet at a
 * node position. At 60% HP or below, a flag is set, and the next StartAttacking sinks the whole
 * boss once through LowerFireHydra.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

namespace BossBattle {
	public class BBFireHydra : BossBehaviour {
		private const string kDeathHeadLeft = "DeathHeadLeft";
		private const string kDeathHeadRight = "DeathHeadRight";
		private const string kDeathHeadBackLeft = "DeathHeadBackLeft";
		private const string kDeathHeadBackRight = "DeathHeadBackRight";
		private const string kDeathHeadCenter = "DeathHeadCenter";

		[SerializeField]
		private Transform _headLeft;
		[SerializeField]
		private Transform _headRight;
		[SerializeField]
		private Transform _headBackLeft;
		[SerializeField]
		private Transform _headBackRight;
		[SerializeField]
		private Transform _headCentral;

		[SerializeField]
		private Transform _bodyCenter;

		[SerializeField]
		private Transform _target;

		[SerializeField]
		private float _headLeftTime = 0.75f;
		[SerializeField]
		private float _headRightTime = 0.75f;
		[SerializeField]
		private float _headBackLeftTime = 0.75f;
		[SerializeField]
		private float _headBackRightTime = 0.75f;
		[SerializeField]
		private float _headCentralTime = 0.75f;

		[SerializeField]
		private int hpPercentPart1 = 80;
		[SerializeField]
		private int hpPercentPart2 = 60;
		[SerializeField]
		private int hpPercentPart3 = 40;
		[SerializeField]
		private int hpPercentPart4 = 20;

		[SerializeField]
		private List<HeadName> _headsAttackOrder = new List<HeadName> { HeadName.BackLeft, HeadName.BackRight, HeadName.Right, HeadName.Left, HeadName.Center };

		/// <summary>
		/// Holds the heads that can still fire; it is filled in SelfStart, and KillHead removes
		/// from it.
		/// </summary>
		private List<Transform> _aliveHeads = new List<Transform>();

		private ParticleSystem _currentDamageEffect;

		private Vector3 _hydraAttackPosition;

		/// <summary>
		/// Set by TakingDamage and consumed by StartAttacking, so the lowering happens at the start
		/// of the next attack phase rather than in the middle of a hit.
		/// </summary>
		private bool _isFireHydraNeedLow;
		private bool _isFireHydraLow;


		public bool IsFireHydraLow {
			get {
				return _isFireHydraLow;
			}
		}

		public enum HeadName {
			None,
			Left,
			Right,
			BackLeft,
			BackRight,
			Center
		}

		/// <summary>
		/// Registers all five heads as alive; the head attack calls check membership here before
		/// firing.
		/// </summary>
		protected override void SelfStart() {
			_aliveHeads.Add(_headLeft);
			_aliveHeads.Add(_headRight);
			_aliveHeads.Add(_headBackLeft);
			_aliveHeads.Add(_headBackRight);
			_aliveHeads.Add(_headCentral);
		}

		protected override void SelfUpdate() {
			// Keeps the boss's own height as the look height, so it only turns around the vertical
			// axis and never tilts.
			_boss.LookAt(new Vector3(_lookAtTarget.position.x, _animator.transform.position.y, _lookAtTarget.position.z));
		}

		protected override void StartAttacking() {
			_isRest = false;
			_controller.View.ViewBossHP(false);
			// Lowering runs at most once: the need flag is cleared here, and LowerFireHydra sets
			// _isFireHydraLow.
			if(_isFireHydraNeedLow && !_isFireHydraLow) {
				_isFireHydraNeedLow = false;
				LowerFireHydra();
			}
			if(!_isAttackCoroutineStarted) {
				_attackCoroutine = StartCoroutine(Attack());
			}
			if(!_isAttackCountdownCoroutineStarted) {
				// Each coroutine starts only when its started flag is clear, so repeated calls do
				// not stack attack loops or countdowns.
				_countdownCoroutine = StartCoroutine(CountdownAttackState(UnityEngine.Random.Range(LevelSettings.Instance.bossAttackStateIntervalMin, LevelSettings.Instance.bossAttackStateIntervalMax)));
			}
		}

		protected override void TakingDamage(Attack recievedAttack) {

			// Hits after defeat or completion are ignored entirely, with no damage, effects or
			// head deaths.
			if(_model.CurrentState == BossBattleModel.State.Defeated || _model.CurrentState == BossBattleModel.State.Completed) {
				return;
			}

			_isAttacking = false;

			switch(recievedAttack.AttackType) {
			case BossBattle.Attack.Type.Weak:
				TakeWeakDamage();
				CheckDamageLimit();
				break;
			case BossBattle.Attack.Type.Medium:
				TakeMediumDamage();
				CheckDamageLimit();
				break;
			case BossBattle.Attack.Type.Strong:
				TakeStrongDamage();
				CheckDamageLimit();
				break;
			// Super deals strong damage and goes straight to the mini game, skipping
			// CheckDamageLimit.
			case BossBattle.Attack.Type.Super:
				TakeStrongDamage();
				_model.CurrentState = BossBattleModel.State.MiniGameStarted;
				break;
			// Unknown attack types return before the spawn particle or any HP checks run.
			default:
				return;
			}

			if(_crystalsSpawnParticle != null) {
				_crystalsSpawnParticle.Play();
			}

			// Example: HP 295 of bossHP 500 gives 59%. A tiny positive HP, such as 3 of 500, gives
			// 0.6, which is raised to 1 so it does not truncate to 0 while the boss is alive.
			var healthPercent = (Convert.ToSingle(HP) / Convert.ToSingle(LevelSettings.Instance.bossHP)) * 100f;

			if(healthPercent < 1 && HP > 0) {
				healthPercent = 1f;
			}

			var healthPercentInt = (int)healthPercent;

			// This threshold is the literal 60, not hpPercentPart2, so changing the serialized
			// field does not move the lowering point.
			if(healthPercentInt <= 60 && !_isFireHydraLow) {
				_isFireHydraNeedLow = true;
			}

			CheckAliveHeads(healthPercentInt);

			if(HP <= 0) {
				MonoLog.Log(MonoLog.Channel.Boss, "BossBattle level finish");
				_animator.SetTrigger(IsDead);
				_model.CurrentState = BossBattleModel.State.Completed;
			}
		}


		public override Transform GetAttackTarget() {
			return _bodyCenter;
		}



		/// <summary>
		/// Returns the attack order entry for the current HP band, with each threshold overriding
		/// the one above. With the default list, 55% passes the 80 and 60 checks and returns Right.
		/// It needs at least five entries, and it reads only the last five.
		/// </summary>
		private HeadName GetCurrentAttackedHead(int bossHPPercent) {
			var result = _headsAttackOrder[_headsAttackOrder.Count - 5];

			if(bossHPPercent <= hpPercentPart1) {
				result = _headsAttackOrder[_headsAttackOrder.Count - 4];
			}
			if(bossHPPercent <= hpPercentPart2) {
				result = _headsAttackOrder[_headsAttackOrder.Count - 3];
			}
			if(bossHPPercent <= hpPercentPart3) {
				result = _headsAttackOrder[_headsAttackOrder.Count - 2];
			}
			if(bossHPPercent <= hpPercentPart4) {
				result = _headsAttackOrder[_headsAttackOrder.Count - 1];
			}

			return result;
		}

		/// <summary>
		/// Kills every head whose band has been reached, not only the newest one, so a big hit that
		/// skips several bands still removes each passed head. With the default order, 59% kills
		/// BackLeft and BackRight. The last entry in the list is never killed here.
		/// </summary>
		public void CheckAliveHeads(int bossHPPercent) {
			if(bossHPPercent <= hpPercentPart4) {
				KillHead(_headsAttackOrder[_headsAttackOrder.Count - 2]);
			}
			if(bossHPPercent <= hpPercentPart3) {
				KillHead(_headsAttackOrder[_headsAttackOrder.Count - 3]);
			}
			if(bossHPPercent <= hpPercentPart2) {
				KillHead(_headsAttackOrder[_headsAttackOrder.Count - 4]);
			}
			if(bossHPPercent <= hpPercentPart1) {
				KillHead(_headsAttackOrder[_headsAttackOrder.Count - 5]);
			}
		}

		public void OnLeftHeadAttackEvent() {
			// The target is refreshed before the alive check, so it updates even when this head is
			// dead and does not fire.
			_hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);
			if(_aliveHeads.Contains(_headLeft)) {
				Fire(_headLeft, _headLeftTime);
			}
		}

		public void OnRightHeadAttackEvent() {
			_hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);
			if(_aliveHeads.Contains(_headRight)) {
				Fire(_headRight, _headRightTime);
			}
		}

		public void OnCentralHeadAttackEvent() {
			_hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);
			if(_aliveHeads.Contains(_headCentral)) {
				Fire(_headCentral, _headCentralTime);
			}
		}

		public void OnBackLeftHeadAttackEvent() {
			_hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);
			if(_aliveHeads.Contains(_headBackLeft)) {
				Fire(_headBackLeft, _headBackLeftTime);
			}
		}

		public void OnBackRightHeadAttackEvent() {
			_hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);
			if(_aliveHeads.Contains(_headBackRight)) {
				Fire(_headBackRight, _headBackRightTime);
			}
		}

		/// <summary>
		/// Spawns a bullet at the head, aims it slightly above the target and tweens it there over
		/// flighTime.
		/// </summary>
		private void Fire(Transform from, float flighTime) {
			var attack = Instantiate(_bullet, Vector3.zero, Quaternion.identity) as GameObject;
			_bullets.Add(attack);
			attack.transform.position = from.position;
			attack.transform.LookAt(new Vector3(_hydraAttackPosition.x, _hydraAttackPosition.y + 1, _hydraAttackPosition.z));
			// The extra 0.1 seconds lets the object outlive its tween, so the tween reaches its
			// OnComplete before the object is destroyed.
			Destroy(attack, flighTime + 0.1f);

			TweenParms parms = new TweenParms();
			// The end point is pushed 4 units along the bullet's facing direction past the target,
			// raised 0.7 units.
			parms.Prop("position", attack.transform.forward * 4 + new Vector3(_hydraAttackPosition.x, _hydraAttackPosition.y + 0.7f, _hydraAttackPosition.z)); 
			parms.Ease(EaseType.EaseInOutSine);
			parms.OnComplete(() => {
				// _isAttacking is cleared only when _bullets holds exactly one entry at the moment
				// this tween finishes.
				if(_bullets.Count == 1) {
					_isAttacking = false;
				}
			});

			HOTween.To(attack.transform, flighTime, parms);
		}

		/// <summary>
		/// Remove returns false for a head that is already gone, so repeated calls from
		/// CheckAliveHeads fire each death trigger only once.
		/// </summary>
		public void KillHead(HeadName head) {
			switch(head) {
			case HeadName.Left:
				if(_aliveHeads.Remove(_headLeft)) {
					_animator.SetTrigger(kDeathHeadLeft);
				}
				break;
			case HeadName.Right:
				if(_aliveHeads.Remove(_headRight)) {
					_animator.SetTrigger(kDeathHeadRight);
				}
				break;
			case HeadName.BackLeft:
				if(_aliveHeads.Remove(_headBackLeft)) {
					_animator.SetTrigger(kDeathHeadBackLeft);
				}
				break;
			case HeadName.BackRight:
				if(_aliveHeads.Remove(_headBackRight)) {
					_animator.SetTrigger(kDeathHeadBackRight);
				}
				break;
			// The central head has no death handling and stays in _aliveHeads.
			case HeadName.Center:
				break;
			}
		}

		/// <summary>
		/// Destroys quest items parented under the boss, sinks the boss 39 units over 2 seconds,
		/// and blocks input until the nodes have been lowered as well.
		/// </summary>
		public void LowerFireHydra() {
			_isFireHydraLow = true;

			var items = transform.GetComponentsInChildren<QuestItem>();

			foreach(var item in items) {
				Destroy(item.gameObject);

				// The count is decremented once per destroyed item but never goes below zero.
				if(_droppedQuestItemsCount > 0) {
					_droppedQuestItemsCount--;
				}
			}

			TweenParms parms = new TweenParms();
			parms.Prop("position", new Vector3(transform.position.x, transform.position.y - 39, transform.position.z));
			parms.Ease(EaseType.EaseInOutCubic);
			// Input is unblocked only after both the sink tween and the node lowering callback
			// have finished.
			parms.OnComplete(() => {
				_controller.View.MovingManager.LowerNodes(() => {
					_model.IsInputBlocked = false;
				});
			});

			HOTween.To(transform, 2, parms);

			_model.IsInputBlocked = true;
		}
	}
}
