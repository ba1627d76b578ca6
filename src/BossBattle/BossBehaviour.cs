/*
 * Runs a boss's side of the battle by observing a BossBattleModel. State changes call
 * StartAttacking or StopAttacking, which start or stop an attack-loop coroutine and a countdown
 * coroutine. After a random interval the countdown waits for bullets and attacks to finish and
 * sets the model to Rest. Player hits arrive through a static PlayerBehaviour event; they cut HP,
 * spawn crystals and count toward a streak that returns the battle to Play. SetModel must run
 * before Update or any state change, since both read _model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using CytaVan.Domain.Observer;

namespace BossBattle
{
	/// <summary>
	/// Carries one player hit to TakingDamage: its type picks the damage handler, and the particle
	/// system is optional.
	/// </summary>
	public class Attack
	{
		private Type _currentAttackType;
		private ParticleSystem _fireball;

		public Attack(Type type,ParticleSystem fireball = null)
		{
			AttackType = type;
			Fireball = fireball;
		}

		public ParticleSystem Fireball
		{
			get{ return _fireball;}
			private set{ _fireball = value;}
		}

		public enum Type
		{
			/// <summary>
			/// TakingDamage chooses a handler by member; the numeric values are not read here.
			/// </summary>
			Weak = 10,Medium = 20,Strong = 40,Super = 60
		}

		public Type AttackType
		{
			get{ return _currentAttackType;}
			private set{_currentAttackType = value;}
		}
	}

	public abstract class BossBehaviour : MonoBehaviour, IObserver
	{
		/// <summary>
		/// Animator parameter names; they must match the parameters in the Animator controller.
		/// </summary>
		protected const string IsMoving = "IsMoving";
		protected const string Attack1 = "Attack_1";
		protected const string Attack2 = "Attack_2";
		protected const string IsDead = "IsDead";
		protected const string TakingDamageLight = "TakingDamageLight";
		protected const string TakingDamageMedium = "TakingDamageMedium";
		protected const string TakingDamageHard = "TakingDamageHard";

		[SerializeField]
		protected BossBattleController _controller;

		[SerializeField]
		protected Transform _lookAtTarget;

		[SerializeField]
		protected Transform _boss;

		public Transform BossObject
		{
			get{ return _boss;}
		}

		[SerializeField]
		protected Animator _animator;

		[SerializeField]
		protected GameObject _bullet;

		[SerializeField]
		protected ParticleSystem _fireBallExplosionSmall;

		[SerializeField]
		protected ParticleSystem _fireBallExplosionMedium;

		[SerializeField]
		protected ParticleSystem _fireBallExplosionLarge;

		[SerializeField]
		protected ParticleSystem _crystalsSpawnParticle;

		[SerializeField]
		protected Transform bulletSpawnPoint;

		[SerializeField, Range(0,1000)]
		protected int _hp;

		/// <summary>
		/// Values above 1000 are ignored and the old HP is kept. Negative values are accepted, and
		/// TakingDamage treats HP at or below zero as defeat.
		/// </summary>
		public int HP
		{
			get {return _hp;}
			set 
			{ 
				if(value <= 1000)
					_hp = value;
			}
		}

		/// <summary>
		/// The number of loops in FireBullet's tween; each loop spawns one bullet, so a volley is 3
		/// bullets.
		/// </summary>
		protected int _bulletsCount = 3;
		/// <summary>
		/// Destroyed bullets compare equal to null in Unity and stay in the list until
		/// ManageBullets prunes them.
		/// </summary>
		protected List<GameObject> _bullets = new List<GameObject>();
		/// <summary>
		/// Set when an attack starts and cleared when a bullet lands or the boss is hit; while it
		/// is set, Rest is not entered and RotateToPlayer waits.
		/// </summary>
		protected bool _isAttacking;
		/// <summary>
		/// Makes StopAttacking run once per rest phase; StartAttacking clears it.
		/// </summary>
		protected bool _isRest;

		/// <summary>
		/// Both flags keep repeated model notifications from starting duplicate coroutines;
		/// StopAttacking resets them.
		/// </summary>
		protected bool _isAttackCoroutineStarted;
		protected bool _isAttackCountdownCoroutineStarted;

		protected Coroutine _attackCoroutine;
		protected Coroutine _countdownCoroutine;

		protected BossBattleModel _model;
		protected bool _isPlayStoppingCoroutineStarted;

		/// <summary>
		/// Caps quest-object drops at 4 for the whole battle.
		/// </summary>
		protected int _droppedQuestItemsCount;

		void Start()
		{
			// If the configured bossHP is above 1000, the HP setter keeps the serialized value
			// instead.
			HP = LevelSettings.Instance.bossHP;
			SelfStart();
		}

		protected virtual void SelfStart()
		{
		}

		protected virtual void StartAttacking()
		{
			_isRest = false;
			_controller.View.ViewBossHP(false);
			// In Tutorial_Swipe only the tip is shown. An attack loop that is already running
			// keeps going, because Attack also accepts this state.
			if(_model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
			{
				BossBattleFacade.Instance.Controller.View.ShowTip("tip3", "", Vector3.zero, PanelTutorial.ExpectedAction.SwipeHorizontal);
				return;
			}

			if(!_isAttackCoroutineStarted)
			{
				_attackCoroutine = StartCoroutine(Attack());
			}

			if(!_isAttackCountdownCoroutineStarted)
			{
				//Wait and activate rest mode
				float attackTime = Random.Range(LevelSettings.Instance.bossAttackStateIntervalMin, LevelSettings.Instance.bossAttackStateIntervalMax);
				_countdownCoroutine = StartCoroutine(CountdownAttackState(attackTime));
			}
		}

		protected virtual IEnumerator CountdownAttackState(float attackTime)
		{
			_isAttackCountdownCoroutineStarted = true;

			yield return new WaitForSeconds(attackTime);

			// If the state is no longer Play when time runs out, the coroutine just ends, and its
			// flag stays set until StopAttacking clears it.
			if(_model.CurrentState == BossBattleModel.State.Play)
			{
				yield return StartCoroutine(WaitForBulletsAndSwitchToRest());
			}
		}
		/// <summary>
		/// Loops until the model leaves Play and Tutorial_Swipe, then clears its flag and exits so
		/// StartAttacking can start it again. While paused it keeps polling without attacking.
		/// </summary>
		protected virtual IEnumerator Attack()
		{
			_isAttackCoroutineStarted = true;

			BossBattleFacade.Instance.Controller.View.ShowTip("tip2", 
				CytaVan.MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("evade_text"), 
				Vector3.zero, 
				PanelTutorial.ExpectedAction.SwipeHorizontal);

			yield return new WaitForSeconds(1f);

			bool isBusy = true;
			while (true)
			{
				var waitTime = LevelSettings.Instance.bossAttackIntervalMax;
				// Below half HP the interval is halved but never drops under the minimum: with max
				// 4 and min 1.5 it is 2; with max 2 and min 1.5 it is 1.5.
				if(this.HP < LevelSettings.Instance.bossHP*0.5f)
					waitTime = Mathf.Max(LevelSettings.Instance.bossAttackIntervalMin, LevelSettings.Instance.bossAttackIntervalMax * 0.5f);
				
				// After a skipped attempt, and on the first pass, the next check comes one frame
				// later instead of after a full interval.
				if (isBusy)
				{
					yield return new WaitForEndOfFrame();
					isBusy = false;

				}
				else
				{
					yield return new WaitForSeconds(waitTime);
				}

				if(_model.CurrentState == BossBattleModel.State.Play 
					|| _model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
				{
					if(!_model.IsPaused && !_isPlayStoppingCoroutineStarted)
					{
						var stateInfo = this._animator.GetCurrentAnimatorStateInfo(0);
						// The hard-hit animation blocks new attacks, except for FireHydra bosses.
						if (!stateInfo.IsName(TakingDamageHard) || this._controller.View.BossBattleType == BossBattleType.FireHydra)
						{
							// A running tween on the boss, such as FireBullet's volley, or any
							// animator state other than Idle makes the loop retry next frame.
							if (HOTween.IsTweening(transform) || !_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
							{
								isBusy = true;
								continue;
							}

							_isAttacking = true;
							AttackToward();
						}
					}
				}
				else
				{
					if(_model.CurrentState != BossBattleModel.State.Play 
						&& _model.CurrentState != BossBattleModel.State.Tutorial_Swipe)
					{
						_isAttackCoroutineStarted = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Picks attack animation 1 or 2 at random. FireHydra only animates and fires nothing from
		/// here.
		/// </summary>
		protected virtual void AttackToward()
		{
			if(_model.IsInputBlocked)
				return;
			
			MonoLog.Log(MonoLog.Channel.Boss, " Simple boss attack ");

			var attackType = NGUITools.RandomRange(1, 2);
			_animator.SetTrigger("Attack" + attackType);

			if (this._controller.View.BossBattleType == BossBattleType.FireHydra)
				return;

			if(this._controller.View.BossBattleType == BossBattleType.RedWillow)
			{
				if(attackType == 2)
				{
					// RedWillow's second attack fires nothing; this timer clears _isAttacking
					// after one bullet-flight time, as if a bullet had flown.
					HOTweenUtility.TweenTimer(LevelSettings.Instance.bulletFlightTime, 1, () => 
						{
							_isAttacking = false;
						});
					return;
				}
			}

			FireBullet();
		}

		/// <summary>
		/// Tweens the boss's scale to one with _bulletsCount loops of 1 s each. At the end of each
		/// loop one bullet spawns, so three bullets leave at 1 s intervals. The boss counts as
		/// tweening meanwhile, so the attack loop holds off.
		/// </summary>
		protected virtual void FireBullet()
		{
			if(	_model.CurrentState == BossBattleModel.State.Completed 
				|| _model.CurrentState == BossBattleModel.State.Defeated )
			{
				return;
			}

			TweenParms parms = new TweenParms();
			parms.Loops (_bulletsCount);
			parms.Prop("localScale", Vector3.one);

			bool isCenterShoot = Random.Range(0,2) == 1;
			int index = 0;
			int center = _controller.View.MovingManager.GetCurrentNodeIndex ();
			parms.OnStepComplete(() =>
				{
					// The tutorial tip is shown only with the first bullet of the volley.
					if(index == 0)
					if(this._model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
					{
						BossBattleFacade.Instance.Controller.View.ShowTip("tip3", 
							string.Empty, 
							Vector3.zero, 
							PanelTutorial.ExpectedAction.SwipeHorizontal);
					}

					var bull = Instantiate(this._bullet, Vector3.zero, Quaternion.identity) as GameObject;
					_bullets.Add(bull);
					bull.transform.position = BossObject.position;
					if(this.bulletSpawnPoint != null)
					{
						bull.transform.position = bulletSpawnPoint.position;
					}
					// The bullet is destroyed 0.1 s after its flight ends; it then reads as null,
					// and ManageBullets removes it.
					Destroy(bull,LevelSettings.Instance.bulletFlightTime+0.1f);

					var bullParms = new TweenParms();
					bullParms.Prop("position", this._controller.View.MovingManager.GetNodePosition(0,-1000));
					index++;
					// Each landing clears _isAttacking even while later bullets are still in
					// flight; the switch to Rest still waits because _bullets is not empty.
					bullParms.OnComplete(()=>{
						_isAttacking = false;
					});
					HOTween.To(bull.transform, LevelSettings.Instance.bulletFlightTime, bullParms);

				});
			HOTween.To(transform, 1f, parms);
		}

		/// <summary>
		/// Entries stay in the list and turn null; ManageBullets removes them later.
		/// </summary>
		public void DestroyAllBullets()
		{
			foreach (var b in _bullets)
			{
				if (b != null)
				{
					Destroy(b);
				}
			}
		}

		protected void ManageBullets()
		{
			// Walking backwards means RemoveAt never shifts an entry that has not been checked
			// yet.
			for(int i = _bullets.Count - 1;i >= 0; i--)
			{
				if(_bullets[i] == null)
				{
					_bullets.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Checks every frame until no bullets remain, no attack is running and the animator is in
		/// Idle, then sets Rest. The model's notification reaches StopAttacking, which clears the
		/// guard flag.
		/// </summary>
		protected virtual IEnumerator WaitForBulletsAndSwitchToRest(bool isTutorial = false)
		{
			if(_isPlayStoppingCoroutineStarted)
				yield break;

			_isPlayStoppingCoroutineStarted = true;

			while(true)
			{
				ManageBullets();

				if(_bullets.Count==0 && !_isAttacking)
				{
					if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
					{
						_model.CurrentState = BossBattleModel.State.Rest;

						yield break;
					}
				}

				yield return null;
			}

		}

		/// <summary>
		/// Subscribing only while enabled keeps a disabled boss from receiving player moves or
		/// hits.
		/// </summary>
		void OnEnable()
		{
			PlayerBehaviour.OnPositionChanged 	+= PlayerPositionChangedHandler;
			PlayerBehaviour.OnPlayerAttack 		+= TakingDamage;
		}
		void OnDisable()
		{
			PlayerBehaviour.OnPositionChanged 	-= PlayerPositionChangedHandler;
			PlayerBehaviour.OnPlayerAttack 		-= TakingDamage;
		}
			
		void Update()
		{
			if (!_model.IsGameStarted)
				return;

			SelfUpdate();
		}

		protected virtual void SelfUpdate()
		{
		}

		protected virtual void PlayerPositionChangedHandler()
		{
		}

		/// <summary>
		/// Waits for any attack to finish, then turns the animator's transform toward
		/// _lookAtTarget, keeping the boss's own height so it does not tilt. IsMoving blocks an
		/// overlapping turn and is cleared when the tween completes.
		/// </summary>
		protected virtual IEnumerator RotateToPlayer(float rotationTime = 1f)
		{
			while(_isAttacking)
				yield return null;

			if(!_animator.GetBool(IsMoving))
			{
				_animator.SetBool(IsMoving, true);

				Vector3 tPos = _lookAtTarget.position;
				Vector3 v3 = new Vector3(tPos.x, _animator.transform.position.y, _lookAtTarget.position.z);

				TweenParms parms = new TweenParms();
				parms.Prop("rotation",Quaternion.LookRotation(
					v3 - _animator.transform.position).eulerAngles);

				parms.OnComplete(()=> 
					{
						_animator.SetBool(IsMoving,false);
					});

				HOTween.To(_animator.transform,rotationTime,parms);
			}
		}

		/// <summary>
		/// Hits are ignored once the battle is over. A hit cancels the current attack flag, which
		/// lets the Rest switch proceed.
		/// </summary>
		protected virtual void TakingDamage(Attack recievedAttack)
		{
			if(_model.CurrentState == BossBattleModel.State.Defeated 
				|| _model.CurrentState == BossBattleModel.State.Completed)
			{
				return;
			}

			_isAttacking = false;

			switch(recievedAttack.AttackType)
			{
				case BossBattle.Attack.Type.Weak:

					TakeWeakDamage();
					this.CheckDamageLimit();

					break;

				case BossBattle.Attack.Type.Medium:

					TakeMediumDamage();
					this.CheckDamageLimit();

					break;

				case BossBattle.Attack.Type.Strong:

					TakeStrongDamage();
					this.CheckDamageLimit();

					break;

				case BossBattle.Attack.Type.Super:

					// Super deals strong damage and starts the mini-game without counting toward
					// the streak.
					TakeStrongDamage();
					_model.CurrentState = BossBattleModel.State.MiniGameStarted;

					break;

				default:
					// An undefined type returns here, skipping the crystal effect and the death
					// check.
					return;
			}

			if (this._crystalsSpawnParticle != null)
			{
				this._crystalsSpawnParticle.Play();
			}

			// With HP 10 and weak damage 15, HP becomes -5 and the state becomes Completed, which
			// stops attacks through the observer.
			if(_hp <= 0)
			{
				MonoLog.Log(MonoLog.Channel.Boss, "BossBattle level finish");
				_animator.SetTrigger(BossBehaviour.IsDead);
				_model.CurrentState = BossBattleModel.State.Completed;
			}
		}

		/// <summary>
		/// Counts each hit toward the seal streak. The limit is MaxStreak in Rest and 3 in
		/// Tutorial_Tap; in every other state it is 0, so any hit reaches it. For example, in Rest
		/// with MaxStreak 5 the fifth hit resets the streak, may drop a quest object and sets Play,
		/// which restarts attacks.
		/// </summary>
		protected virtual void CheckDamageLimit()
		{
			BossBattleFacade.Instance.Controller.View.BossSeal.LastStreak++;

			var tutorialAttackStreakLimit = 0;
			switch (this._model.CurrentState)
			{
				case BossBattleModel.State.Rest:
					tutorialAttackStreakLimit = BossBattleFacade.Instance.Controller.View.BossSeal.MaxStreak;
				break;

				case BossBattleModel.State.Tutorial_Tap:
					tutorialAttackStreakLimit = 3;
				break;
			}

			if(BossBattleFacade.Instance.Controller.View.BossSeal.LastStreak >= tutorialAttackStreakLimit)
			{
				BossBattleFacade.Instance.Controller.View.BossSeal.LastStreak = 0;
				if(this._droppedQuestItemsCount < 4 && this._model.CurrentState != BossBattleModel.State.Tutorial_Tap)
				{
					this._droppedQuestItemsCount++;
					this._controller.GenerateQuestObject();
				}

				this._model.CurrentState = BossBattleModel.State.Play;
			}
		}

		public void SetModel(BossBattleModel model)
		{
			this._model = model;
			// Registering here is what routes every later state change to OnObjectChanged.
			_model.AddObserver(this);
		}

		public virtual void OnObjectChanged(object observable) 
		{
			// The observable is assumed to be a BossBattleModel; any state not listed leaves the
			// boss unchanged.
			var model = (BossBattleModel)observable;

			switch (model.CurrentState)
			{
				case BossBattleModel.State.Start:
				case BossBattleModel.State.Play:
				case BossBattleModel.State.Tutorial_Swipe:
					StartAttacking();
					break;

				case BossBattleModel.State.Completed:
				case BossBattleModel.State.Defeated:
				case BossBattleModel.State.Tutorial_Tap:
				case BossBattleModel.State.Rest:
					StopAttacking();
					break;
			}
		}

		/// <summary>
		/// Shows the HP bar. Starts the seal puzzle in Rest or Tutorial_Tap and stops it otherwise.
		/// Then stops both coroutines and clears all three flags so the next StartAttacking begins
		/// fresh.
		/// </summary>
		protected virtual void StopAttacking()
		{
			if(this._isRest)
				return;

			this._isRest = true;
			_controller.View.ViewBossHP(true);
			if(_model.CurrentState == BossBattleModel.State.Rest 
				|| _model.CurrentState == BossBattleModel.State.Tutorial_Tap)
			{
				BossBattleFacade.Instance.Controller.View.BossSeal.StartSealSolve(false);
			}
			else
			{
				BossBattleFacade.Instance.Controller.View.BossSeal.StopSealSolve();
			}

			if(_attackCoroutine != null)
				StopCoroutine(_attackCoroutine);
			_attackCoroutine = null;
			this._isAttackCoroutineStarted = 
				_isAttackCountdownCoroutineStarted = 
					_isPlayStoppingCoroutineStarted = false;

			if(_countdownCoroutine != null)
				this.StopCoroutine(_countdownCoroutine);
			_countdownCoroutine = null;
		}

		/// <summary>
		/// A hit animation plays only from Idle. Crystals are withheld in Tutorial_Tap, and HP is
		/// untouched while the boss is set immortal; the medium and strong handlers follow the same
		/// pattern.
		/// </summary>
		protected virtual void TakeWeakDamage()
		{
			if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				_animator.SetTrigger(BossBehaviour.TakingDamageLight);
			}

			_fireBallExplosionSmall.Play();

			if(_model.CurrentState != BossBattleModel.State.Tutorial_Tap)
			{
				_controller.GenerateCrystals(LevelSettings.Instance.crystalsForAttackLight);
			}

			if(!LevelSettings.Instance.isBossImmortal)
			{
				HP-=LevelSettings.Instance.playerWeakAttackHPDamage;
			}
		}

		protected virtual void TakeMediumDamage()
		{
			if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
				_animator.SetTrigger(BossBehaviour.TakingDamageMedium);
			
			_fireBallExplosionMedium.Play();

			if(_model.CurrentState != BossBattleModel.State.Tutorial_Tap)
				_controller.GenerateCrystals(LevelSettings.Instance.crystalsForAttackMedium);

			if(!LevelSettings.Instance.isBossImmortal)
			{
				HP-=LevelSettings.Instance.playerMediumAttackHPDamage;
			}
		}

		protected virtual void TakeStrongDamage()
		{
			if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
				_animator.SetTrigger(BossBehaviour.TakingDamageHard);

			_fireBallExplosionLarge.Play();

			if(_model.CurrentState != BossBattleModel.State.Tutorial_Tap)
				_controller.GenerateCrystals(LevelSettings.Instance.crystalsForAttackHard);

			if(!LevelSettings.Instance.isBossImmortal)
			{
				HP-=LevelSettings.Instance.playerStrongAttackHPDamage;
			}
		}

		/// <summary>
		/// The method is virtual so that a derived boss can return a different target transform.
		/// </summary>
		public virtual Transform GetAttackTarget()
		{
			return _boss;
		}

	}
}
