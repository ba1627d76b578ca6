/*
 * Base behaviour for a battle boss, driven by a BossBattleModel that it observes after SetModel.
 * State changes arrive in OnObjectChanged. Play-type states start an attack coroutine and a
 * random-length countdown, while rest, tap-tutorial and end states stop both and start or stop the
 * seal. The attack loop fires bullets or animation-only attacks at intervals that shorten below
 * half HP, and the countdown later waits for bullets to clear and sets Rest. Player attacks arrive
 * through a static event: they lower HP, grant crystals and count toward a hit streak that sets
 * Play again.
 */
using ExpectedAction = BossBattle.PanelTutorial.ExpectedAction;
using BloomixQuest.UI.Game.BossBattle;
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using Holoville.HOTween;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public abstract class BossBehaviour : MonoBehaviour, IObserver
    {
        //boss animations
        protected const string IsMoving = "IsMoving";
        protected const string Attack1 = "Attack_1", Attack2 = "Attack_2", IsDead = "IsDead";
        protected const string TakingDamageLight = "TakingDamageLight", TakingDamageMedium = "TakingDamageMedium", TakingDamageHard = "TakingDamageHard";

        #region Serialized Fields
        [SerializeField]
        protected BossBattleController _controller;
        [SerializeField]
        protected Transform _lookAtTarget;
        [SerializeField]
        protected Transform _boss;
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

        /// <summary>
        /// The inspector range matches the HP setter, which ignores any value above 1000.
        /// </summary>
        [SerializeField, Range( 0, 1000 )]
        protected int _hp;

        #endregion Serialized Fields

        #region Fields
        /// <summary>
        /// Set when an attack begins and cleared by a bullet's arrival, a timer or any received
        /// hit. The rest coroutine waits for it to be false.
        /// </summary>
        protected bool _isAttacking;
        /// <summary>
        /// These three flags prevent duplicate coroutines. Each is set at the start of its
        /// coroutine, and all three are reset together in StopAttacking.
        /// </summary>
        protected bool _isAttackCoroutineStarted;
        protected bool _isAttackCountdownCoroutineStarted;
        protected bool _isPlayStoppingCoroutineStarted;
        protected Coroutine _attackCoroutine;
        protected Coroutine _countdownCoroutine;
        /// <summary>
        /// Number of bullets per volley.
        /// </summary>
        protected int _bulletsCount = 3;

        /// <summary>
        /// Starting HP, copied into HP in Start. It is also the reference for the half-HP check
        /// that shortens attack intervals.
        /// </summary>
        [SerializeField] public int bossHP = 400;
        [SerializeField] public int bossAttackIntervalMin = 8;
        [SerializeField] public int bossAttackIntervalMax = 15;

        [SerializeField] public float bulletFlightTime = 1.8f;

        [SerializeField] public int playerWeakAttackHPDamage = 10;
        [SerializeField] public int playerMediumAttackHPDamage = 20;
        [SerializeField] public int playerStrongAttackHPDamage = 40;

        [SerializeField] public float bossAttackStateIntervalMin = 10f;
        [SerializeField] public float bossAttackStateIntervalMax = 20f;

        [SerializeField] public int crystalsForAttackLight = 5;
        [SerializeField] public int crystalsForAttackMedium = 10;
        [SerializeField] public int crystalsForAttackHard = 20;

        protected BossBattleModel _model;

        /// <summary>
        /// Counts quest objects dropped so far; CheckDamageLimit stops dropping them after four.
        /// </summary>
        protected int _droppedQuestItemsCount;
        /// <summary>
        /// True while attacks are stopped. It turns repeated StopAttacking calls into no-ops and is
        /// cleared by StartAttacking.
        /// </summary>
        protected bool _isRest;
        protected List<GameObject> _bullets = new List<GameObject>();

        #endregion

        #region Properties
        public Transform BossObject
        {
            get { return _boss; }
        }

        public int HP
        {
            get { return _hp; }
            // Values above 1000 are dropped silently. Negative values are kept, so an overkill hit
            // still reads as HP <= 0 in TakingDamage.
            set
            {
                if ( value <= 1000 )
                {
                    _hp = value;
                }
            }
        }
        #endregion Properties

        #region Methods
        private void Start()
        {
            // Runs before SelfStart, so subclasses see the full starting HP.
            HP = bossHP;
            SelfStart();
        }

        protected virtual void SelfStart()
        {
        }

        /// <summary>
        /// StartCoroutine runs each coroutine up to its first yield, so the started flags are
        /// already set when this returns. A repeated Play notification therefore does not start a
        /// second loop. In Tutorial_Swipe only the swipe tip is shown, and no coroutine starts.
        /// </summary>
        protected virtual void StartAttacking()
        {
            _isRest = false;
            _controller.View.ViewBossHP( false );
            if ( _model.CurrentState == BossBattleModel.State.Tutorial_Swipe )
            {
                BossBattleFacade.Instance.Controller.View.ShowTip( "tip3", String.Empty, Vector3.zero, ExpectedAction.SwipeHorizontal );
            }
            else
            {
                if ( !_isAttackCoroutineStarted )
                    _attackCoroutine = StartCoroutine( Attack() );
                // The countdown length is a float picked between the two interval fields, which is
                // 10 to 20 seconds by default.
                if ( !_isAttackCountdownCoroutineStarted )
                    _countdownCoroutine = StartCoroutine( CountdownAttackState( UnityEngine.Random.Range( bossAttackStateIntervalMin, bossAttackStateIntervalMax ) ) );
            }
        }

        /// <summary>
        /// After the countdown it heads to rest only if the model is still in Play. Otherwise the
        /// coroutine ends, and its flag stays set until StopAttacking.
        /// </summary>
        protected virtual IEnumerator CountdownAttackState( float attackTime )
        {
            _isAttackCountdownCoroutineStarted = true;
            yield return new WaitForSeconds( attackTime );
            if ( _model.CurrentState == BossBattleModel.State.Play )
            {
                yield return StartCoroutine( WaitForBulletsAndSwitchToRest() );
            }
        }

        /// <summary>
        /// Shows the evade tip, waits one second, then loops: it waits, checks state and animation,
        /// and attacks when the boss is free. The loop exits when the model leaves Play and
        /// Tutorial_Swipe.
        /// </summary>
        protected virtual IEnumerator Attack()
        {
            _isAttackCoroutineStarted = true;

            BossBattleFacade.Instance.Controller.View.ShowTip( "tip2", Localization.Instance.GetValueByKey( "evade_text" ), Vector3.zero, ExpectedAction.SwipeHorizontal );

            yield return new WaitForSeconds( 1f );
            bool isBusy = true;
            while ( true )
            {
                // For example, with bossHP 400 and HP 190, the wait becomes max(8, 7.5) = 8
                // seconds instead of 15.
                float waitTime = bossAttackIntervalMax;
                if ( HP < bossHP * .5f ) waitTime = Mathf.Max( bossAttackIntervalMin, bossAttackIntervalMax * .5f );

                // isBusy starts true, so the first attack comes one frame after the opening
                // second. It is set again whenever an attack is postponed, so retries happen every
                // frame rather than after a full interval.
                if ( isBusy )
                {
                    yield return new WaitForEndOfFrame();
                    isBusy = false;
                }
                else
                {
                    yield return new WaitForSeconds( waitTime );
                }

                // Any other state ends the loop and clears its flag, so StartAttacking can run it
                // again.
                if ( _model.CurrentState == BossBattleModel.State.Play || _model.CurrentState == BossBattleModel.State.Tutorial_Swipe )
                {
                    // While the game is paused or once the rest coroutine has begun, the turn is
                    // skipped and the next wait is a full interval.
                    if ( !_model.IsPaused && !_isPlayStoppingCoroutineStarted )
                    {
                        // A boss that is in its hard-hit animation state skips its turn, except
                        // for the FireHydra type.
                        if ( !_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( TakingDamageHard ) ||
                             _controller.View.BossBattleType == BossBattleType.FireHydra )
                        {
                            // The attack is postponed while the boss transform is tweening, which
                            // includes the bullet timer tween, or while the animator is not in
                            // Idle.
                            if ( HOTween.IsTweening( transform ) || !_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Idle" ) )
                            {
                                isBusy = true;
                                continue;
                            }

                            _isAttacking = true;
                            AttackToward();
                        }
                    }
                    continue;
                }

                _isAttackCoroutineStarted = false;
                yield break;
            }
        }

        protected virtual void AttackToward()
        {
            //Attack now
            if ( _model.IsInputBlocked )
                return;
            MonoLog.Log( MonoLog.Channel.Boss, " Simple boss attack " );

            // Integer Random.Range excludes its upper bound, so atkNumber is 1 or 2.
            int atkNumber = UnityEngine.Random.Range( 1, 3 );
            _animator.SetTrigger( "Attack" + atkNumber );

            // FireHydra attacks are animation only; no bullet is fired here.
            if ( _controller.View.BossBattleType == BossBattleType.FireHydra )
            {
                return;
            }
            else if ( _controller.View.BossBattleType == BossBattleType.RedWillow &&
                 atkNumber == 2 )
            {
                // The RedWillow second attack fires nothing and clears _isAttacking after one
                // bullet flight time.
                HOTweenUtility.TweenTimer( bulletFlightTime, 1, () =>
                                                             {
                                                                 _isAttacking = false;
                                                             } );
            }
            else
            {
                //This method utilized the itween and hotween animation.
                FireBullet( atkNumber );
            }
        }

        /// <summary>
        /// Uses a HOTween loop on the boss transform as a one-second timer. Each of the
        /// _bulletsCount steps spawns one bullet, so the first bullet leaves one second after the
        /// call.
        /// </summary>
        protected virtual void FireBullet( int atkNumber )
        {
            if ( _model.CurrentState == BossBattleModel.State.Completed || _model.CurrentState == BossBattleModel.State.Defeated )
                return;

            TweenParms startTimer = new TweenParms();
            startTimer.Loops( _bulletsCount );
            startTimer.Prop( "localScale", Vector3.one );

            int counter = 0;
            int goPointer = _controller.View.MovingManager.GetCurrentNodeIndex();

            startTimer.OnStepComplete( () =>
                                       {
                                           // During the swipe tutorial, only the first bullet
                                           // shows the swipe tip.
                                           if ( counter == 0 )
                                           {
                                               if ( _model.CurrentState == BossBattleModel.State.Tutorial_Swipe )
                                                   BossBattleFacade.Instance.Controller.View.ShowTip( "tip3", String.Empty, Vector3.zero,
                                                       ExpectedAction.SwipeHorizontal );
                                           }

                                           GameObject obj = Instantiate( _bullet, Vector3.zero, Quaternion.identity ) as GameObject;
                                           _bullets.Add( obj );
                                           // The bullet starts at the boss position and moves to
                                           // the spawn point when one is assigned.
                                           obj.transform.position = BossObject.position;
                                           if ( bulletSpawnPoint != null )
                                           {
                                               obj.transform.position = bulletSpawnPoint.position;
                                           }

                                           // The bullet is destroyed 0.1 seconds after its flight
                                           // ends, and ManageBullets then drops it from the list.
                                           Destroy( obj, bulletFlightTime + 0.1f );

                                           TweenParms toPos = new TweenParms();
                                           // Each bullet flies to the position of node 0, read at
                                           // the moment that bullet spawns.
                                           toPos.Prop( "position", _controller.View.MovingManager.GetNodePosition( 0 ) );

                                           counter++;

                                           // Every bullet's arrival clears _isAttacking, so the
                                           // first arrival clears it while later bullets may still
                                           // be flying. The rest coroutine still waits for the
                                           // list to empty.
                                           toPos.OnComplete( () =>
                                                             {
                                                                 {
                                                                     _isAttacking = false;
                                                                 }
                                                             } );

                                           HOTween.To( obj.transform, bulletFlightTime, toPos );
                                       } );
            HOTween.To( transform, 1.0f, startTimer );
        }
        
        /// <summary>
        /// Destroys live bullets but leaves their entries in the list. ManageBullets removes them
        /// once Unity reports them as null.
        /// </summary>
        public void DestroyAllBullets()
        {
            foreach ( GameObject bullet in _bullets )
            {
                if (bullet != null)
                    Destroy( bullet );
            }
        }

        protected void ManageBullets()
        {
            // Walks backwards so that RemoveAt does not shift entries still to be checked. Unity's
            // equality check treats destroyed objects as null.
            for (int i = _bullets.Count - 1; i >= 0; --i)
            {
                if (_bullets[i] == null)
                    _bullets.RemoveAt( i );
            }
        }

        /// <summary>
        /// The flag stops a second call from starting another polling loop, and only StopAttacking
        /// resets it. Each frame the loop prunes destroyed bullets. It sets the model to Rest once
        /// no bullets remain, no attack is running and the base layer is in Idle.
        /// </summary>
        protected virtual IEnumerator WaitForBulletsAndSwitchToRest( bool isTutorial = false )
        {
            if ( !_isPlayStoppingCoroutineStarted )
            {
                _isPlayStoppingCoroutineStarted = true;
                while (true)
                {
                    ManageBullets();
                    if (_bullets.Count == 0 && !_isAttacking)
                    {
                        if (_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Idle" ))
                        {
                            _model.CurrentState = BossBattleModel.State.Rest;
                            yield break;
                        }
                    }

                    yield return null;
                }
            }
        }

        /// <summary>
        /// The events are static, so unsubscribing on disable stops them from calling into a
        /// disabled or destroyed boss.
        /// </summary>
        private void OnEnable()
        {
            PlayerBehaviour.OnPositionChanged += PlayerPositionChangedHandler;
            PlayerBehaviour.OnPlayerAttack += TakingDamage;
        }

        private void OnDisable()
        {
            PlayerBehaviour.OnPositionChanged -= PlayerPositionChangedHandler;
            PlayerBehaviour.OnPlayerAttack -= TakingDamage;
        }

        private void Update()
        {
            // _model is dereferenced without a null check, so SetModel must run before the first
            // frame.
            if ( !_model.IsGameStarted )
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
        /// Waits for the current attack to finish, then turns the animator's transform toward
        /// _lookAtTarget.
        /// </summary>
        protected virtual IEnumerator RotateToPlayer( float rotationTime = 1f )
        {
            if ( _isAttacking )
            {
                while ( _isAttacking )
                {
                    yield return null;
                }
            }
            // The IsMoving parameter also acts as a guard, so overlapping calls do not start a
            // second rotation.
            if ( !_animator.GetBool( IsMoving ) )
            {
                _animator.SetBool( IsMoving, true );

                // The target is flattened to the animator's own height, so only the yaw changes.
                Vector3 direction = new Vector3( _lookAtTarget.position.x, _animator.transform.position.y, _lookAtTarget.position.z );

                TweenParms tweenParms = new TweenParms()
                                        .Prop( "rotation",
                                            Quaternion.LookRotation( direction - _animator.transform.position ).eulerAngles );
                tweenParms.OnComplete( () =>
                                       {
                                           _animator.SetBool( IsMoving, false );
                                       } );
                HOTween.To( _animator.transform, rotationTime, tweenParms );
            }
        }

        protected virtual void TakingDamage( Attack recievedAttack )
        {
            if ( _model.CurrentState == BossBattleModel.State.Defeated || _model.CurrentState == BossBattleModel.State.Completed )
                return;

            // Any hit cancels the attacking flag.
            _isAttacking = false;
            switch ( recievedAttack.AttackType )
            {
                case BloomixQuest.Game.BossBattle.Attack.Type.Weak:
                    TakeWeakDamage();
                    CheckDamageLimit();
                    break;
                case BloomixQuest.Game.BossBattle.Attack.Type.Medium:
                    TakeMediumDamage();
                    CheckDamageLimit();
                    break;
                case BloomixQuest.Game.BossBattle.Attack.Type.Strong:
                    TakeStrongDamage();
                    CheckDamageLimit();
                    break;
                // A super hit deals strong damage and starts the mini game without counting toward
                // the streak.
                case BloomixQuest.Game.BossBattle.Attack.Type.Super:
                    TakeStrongDamage();
                    _model.CurrentState = BossBattleModel.State.MiniGameStarted;
                    break;
                default:
                    // Unknown attack types skip the particles and the death check.
                    return;
            }

            //generate particle effects from crystals
            if ( _crystalsSpawnParticle != null )
            {
                _crystalsSpawnParticle.Play();
            }

            // This is checked after the state changes above, so a killing blow replaces Play or
            // MiniGameStarted with Completed.
            if ( HP <= 0 )
            {
                MonoLog.Log( MonoLog.Channel.Boss, "BossBattle level finish" );
                _animator.SetTrigger( IsDead );
                _model.CurrentState = BossBattleModel.State.Completed;
            }
        }

        /// <summary>
        /// Every counted hit adds to the seal streak. The limit is MaxStreak in Rest, 3 in
        /// Tutorial_Tap and 0 in any other state, so outside those two states the first hit resets
        /// the streak and sets Play. For example, in Rest with MaxStreak 5, the fifth hit resets
        /// the streak, drops a quest object if fewer than four were dropped, and sets Play.
        /// </summary>
        protected virtual void CheckDamageLimit()
        {
            BossBattleFacade.Instance.Controller.View.BossSeal.LastStreak++;
            int damageLimit = 0;

            switch ( _model.CurrentState )
            {
                case BossBattleModel.State.Rest:
                    damageLimit = BossBattleFacade.Instance.Controller.View.BossSeal.MaxStreak;
                    break;
                case BossBattleModel.State.Tutorial_Tap:
                    damageLimit = 3;
                    break;
            }

            if ( BossBattleFacade.Instance.Controller.View.BossSeal.LastStreak >= damageLimit )
            {
                BossBattleFacade.Instance.Controller.View.BossSeal.LastStreak = 0;
                if ( _droppedQuestItemsCount < 4 && _model.CurrentState != BossBattleModel.State.Tutorial_Tap )
                {
                    _droppedQuestItemsCount++;
                    _controller.GenerateQuestObject();
                }
                _model.CurrentState = BossBattleModel.State.Play;
            }
        }

        /// <summary>
        /// Registers for state notifications, after which OnObjectChanged drives the starting and
        /// stopping of attacks.
        /// </summary>
        public void SetModel( BossBattleModel model )
        {
            _model = model;
            _model.AddObserver( this );
        }

        public virtual void OnObjectChanged( object observable )
        {
            // The cast throws InvalidCastException if any other kind of observable calls in.
            BossBattleModel bossBattleModel = (BossBattleModel)observable;

            switch ( bossBattleModel.CurrentState )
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
                // Other states, such as MiniGameStarted, leave the attack loops as they are.
                default:
                    break;
            }
        }

        /// <summary>
        /// _isRest makes repeated stop notifications no-ops until StartAttacking clears it. Rest
        /// and Tutorial_Tap start the seal puzzle, while Completed and Defeated stop it.
        /// </summary>
        protected virtual void StopAttacking()
        {
            if ( _isRest )
                return;

            _isRest = true;

            _controller.View.ViewBossHP( true );
            if ( _model.CurrentState == BossBattleModel.State.Rest || _model.CurrentState == BossBattleModel.State.Tutorial_Tap )
            {
                BossBattleFacade.Instance.Controller.View.BossSeal.StartSealSolve( false );
            }
            else
                BossBattleFacade.Instance.Controller.View.BossSeal.StopSealSolve();

            if ( _attackCoroutine != null )
                StopCoroutine( _attackCoroutine );
            _attackCoroutine = null;
            // Clearing these flags lets the next StartAttacking launch fresh coroutines and lets a
            // new rest countdown run its polling loop.
            _isAttackCoroutineStarted = _isAttackCountdownCoroutineStarted = _isPlayStoppingCoroutineStarted = false;
            if ( _countdownCoroutine != null )
                StopCoroutine( _countdownCoroutine );
            _countdownCoroutine = null;
        }

        /// <summary>
        /// The hit trigger fires only from Idle, so a hit does not cut into an attack or another
        /// reaction animation. Crystals are withheld during the tap tutorial. Medium and strong
        /// hits follow the same steps with their own fields.
        /// </summary>
        protected virtual void TakeWeakDamage()
        {
            if (_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Idle" ))
            {
                _animator.SetTrigger( TakingDamageLight );
            }

            //Generate particel effect on hit
            if (_fireBallExplosionSmall != null)
            {
                _fireBallExplosionSmall.Play();
            }
            
            if ( _model.CurrentState != BossBattleModel.State.Tutorial_Tap )
            {
                _controller.GenerateCrystals( crystalsForAttackLight );
            }
            // For example, with 400 HP a weak hit leaves 390 and a strong hit leaves 360.
            HP -= playerWeakAttackHPDamage;
        }

        protected virtual void TakeMediumDamage()
        {
            if (_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Idle" ))
            {
                _animator.SetTrigger( TakingDamageMedium );
            }

            //Generate particel effect on hit
            if (_fireBallExplosionMedium != null)
            {
                _fireBallExplosionMedium.Play();
            }

            if ( _model.CurrentState != BossBattleModel.State.Tutorial_Tap )
            {
                _controller.GenerateCrystals( crystalsForAttackMedium );
            }
            HP -= playerMediumAttackHPDamage;
        }

        protected virtual void TakeStrongDamage()
        {
            if (_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Idle" ))
            {
                _animator.SetTrigger( TakingDamageHard );
            }   

            //Generate particel effect on hit
            if ( _fireBallExplosionLarge != null )
            {
                _fireBallExplosionLarge.Play();
            }

            if ( _model.CurrentState != BossBattleModel.State.Tutorial_Tap )
            {
                _controller.GenerateCrystals( crystalsForAttackHard );
            }
            HP -= playerStrongAttackHPDamage;
        }

        /// <summary>
        /// Returns the boss transform as the point that player attacks aim at; subclasses may
        /// return another.
        /// </summary>
        public virtual Transform GetAttackTarget()
        {
            return _boss;
        }

        #endregion Methods
    }
}
