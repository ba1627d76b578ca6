/*
 * Drives the player character in a boss battle by observing a battle model, taking damage and
 * collecting items through trigger collisions, throwing fireball attacks at the boss and following
 * a spline during the mini-game. SetModel has to be called before the first Update, because Update
 * and most handlers read the model. Energy is refilled from 0 to 100 by a tween that restarts on
 * level start, on damage and on each attack. Attack or SuperAttack picks the current attack, and
 * OnRegularAttack or OnStrongAttack later launches it; the small handler class at the end forwards
 * its own event methods to these two. A fireball that reaches its target is reported through the
 * static OnPlayerAttack event.
 */
using System;
using System.Collections;
using BloomixQuest.App;
using BloomixQuest.Game;
using BloomixQuest.Game.BossBattle;
using BloomixQuest.UI.Game.BossBattle;
using Holoville.HOTween;
using CytaVan;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using UnityEngine;
using PlayerController = BloomixQuest.Game.PlayerController;

public class PlayerBehaviour : MonoBehaviour, IObserver
{
    /// <summary>
    /// Raised when a MoveTo tween finishes, after that call's own completion callback.
    /// </summary>
    public static event Action OnPositionChanged;
    /// <summary>
    /// Carries the Attack that was chosen when the attack started, raised once the fireball
    /// arrives.
    /// </summary>
    public static event Action<Attack> OnPlayerAttack;

    /// <summary>
    /// Seconds of invulnerability after a hit, ended by WaitAndDisableInvul.
    /// </summary>
    private const float invulTime = 2f;


    [SerializeField]
    private BossBattleController _controller;
    [SerializeField]
    private PlayerController _playerController;
    [SerializeField]
    private SkinnedMeshRenderer _skinnedMesh;
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private Transform _lookAtTarget;
    /// <summary>
    /// If left unassigned, ThrowFireball fetches it once from the boss view and keeps it.
    /// </summary>
    [SerializeField]
    private Transform _attackTarget;
    [SerializeField]
    private ParticleSystem _attackBegin;
    [SerializeField]
    private ParticleSystem _fireBallSmall;
    [SerializeField]
    private ParticleSystem _fireBallMedium;
    [SerializeField]
    private ParticleSystem _fireBallLarge;
    [SerializeField]
    private ParticleSystem _crystalCollectParticle;
	[SerializeField]
	private ParticleSystem _biteEffect;
    [SerializeField]
    private Spline _spline;
    [SerializeField]
    private Transform[] _batsDestPoints;

    private bool _isPlayerMoving;
    /// <summary>
    /// Shared by TakingDamage and AvoidBatAttack: while true, both ignore new calls, and whichever
    /// timer or sequence finishes first clears it.
    /// </summary>
    private bool _isPlayerInvularable;
    /// <summary>
    /// Blocks a second Attack; cleared when a fireball is launched or when the model enters Play.
    /// </summary>
    private bool _isPlayerAttacks;
    private int _attackedCounter;

    /// <summary>
    /// HOTween animates this by the name string "Energy", so renaming the field must also change
    /// that string.
    /// </summary>
    [Range(0, 100)]
    public int Energy;

    private BossBattleModel _model;
    private Attack _currentAttack;
    /// <summary>
    /// Hits taken so far; passed to GetPanishmentByCrashNumber before being incremented, so the
    /// first hit uses 0.
    /// </summary>
    private int _crashNumber;
    /// <summary>
    /// Raw spline parameter, which can drop below 0; Update folds it into _positionOnSpline.
    /// </summary>
    private float _passedTime;
    private float _positionOnSpline;
    private bool _isMovingOnSpline;
    private GameController _gameController;

	/// <summary>
	/// False until the first mini-game frame on the spline, when the start parameter is taken from
	/// the closest point; TurnBack resets it.
	/// </summary>
	private bool _tempTest;

    public PlayerController PlayerController
    {
        get
        {
            return _playerController;
        }
    }

    public SkinnedMeshRenderer SkinnedMesh
    {
        get
        {
            return _skinnedMesh;
        }
    }

    public Camera PlayerCamera
    {
        get
        {
            return _camera;
        }
    }

    public Transform[] BatsDestPoints
    {
        get
        {
            return _batsDestPoints;
        }
    }

    public bool IsInvularable
    {
        get
        {
            return _isPlayerInvularable;
        }
        set
        {
            _isPlayerInvularable = value;
        }
    }

    public int BatAttackedCount
    {
        get
        {
            return _attackedCounter;
        }
        set
        {
            _attackedCounter = value;
        }
    }

    public bool IsMovingOnSpline
    {
        get
        {
            return _isMovingOnSpline;
        }
    }

    private void OnLevelStarted()
    {
        RestartEnergyRenewal();
    }

    /// <summary>
    /// Kill(this) stops any earlier tween on this component before Energy is reset to 0 and tweened
    /// linearly to 100 over 2 seconds, so two tweens never fight over Energy.
    /// </summary>
    private void RestartEnergyRenewal()
    {
        Energy = 0;

        HOTween.Kill(this);

        var parms = new TweenParms();
        parms.Prop("Energy", 100);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(() => { return; });

        HOTween.To(this, 2f, parms);
    }

    private void Update()
    {
        // Found lazily and cached; TakingDamage reads penalties from it.
        if (_gameController == null) { _gameController = FindObjectOfType<GameController>(); }

		if (_model.CurrentState == BossBattleModel.State.Play ||
			_model.CurrentState == BossBattleModel.State.Rest ||
			_model.CurrentState == BossBattleModel.State.Tutorial_Swipe ||
			_model.CurrentState == BossBattleModel.State.Tutorial_Tap)
		{
			// The target's height is replaced by the player's own, so the player turns only around
			// the vertical axis.
			transform.LookAt(new Vector3(_lookAtTarget.position.x, transform.position.y, _lookAtTarget.position.z));
		}

        // Only runs after RotatePlayer's tween has set _isMovingOnSpline.
        if (_isMovingOnSpline && _model.CurrentState == BossBattleModel.State.MiniGame)
        {
			if(!_tempTest)
			{
				_tempTest = true;
				// Starting from the closest point avoids a jump when spline travel begins.
				_passedTime  = _spline.GetClosestPointParam(transform.position);
			}
			else
			{
				// Moves toward lower parameters at about 2 world units per second: for a spline of
				// length 20, the parameter drops by 0.1 each second.
				_passedTime -= (Time.deltaTime * 2f) / _spline.Length;
			}
            _positionOnSpline = GameUtils.WrapValue(_passedTime, 0, 1, WrapMode.Loop);
            // With a factor of 40 × deltaTime (about 0.67 at 60 fps), the position closely follows
            // the spline point, while rotation is set directly.
            transform.position = Vector3.Lerp(transform.position, _spline.GetPositionOnSpline(_positionOnSpline), 40f * Time.deltaTime);
            transform.rotation = _spline.GetOrientationOnSpline(_positionOnSpline);
        }
    }

    public void TakingDamage(Attack recievedAttack)
    {
        // Hits are ignored while invulnerable and after the battle has ended.
        if (IsInvularable || _model.CurrentState == BossBattleModel.State.Completed || _model.CurrentState == BossBattleModel.State.Defeated) { return; }

        // Set before the coroutine starts, because WaitAndDisableInvul exits with a warning if the
        // flag is false.
        IsInvularable = true;
        StartCoroutine(WaitAndDisableInvul(invulTime));

        _model.HonestlyCrystalsCollected -= _gameController.GetPanishmentByCrashNumber(_crashNumber);
        _model.TotalCrystalsLost += _gameController.GetPanishmentByCrashNumber(_crashNumber);

        Debug.Log("Player was damaged: " + _gameController.GetPanishmentByCrashNumber(_crashNumber));
        _crashNumber += 1;

        BatAttackedCount += 1;

        RestartEnergyRenewal();

        // A deficit moves to wallet gold. With 3 crystals and a penalty of 5, crystals become -2,
        // gold drops by 2 and crystals are clamped to 0.
        if (_model.HonestlyCrystalsCollected < 0)
        {
            CytaVan.Core.MonoSingleton<AppController>.Instance.Model.Wallet.Gold = CytaVan.Core.MonoSingleton<AppController>.Instance.Model.Wallet.Gold + _model.HonestlyCrystalsCollected;
            _model.HonestlyCrystalsCollected = 0;
        }
        _controller.View.HUDBehaviour.View.ShowTopCrystals(_model.HonestlyCrystalsCollected);
        var audioS = SoundManager.PlaySFX("Bloom_ah_03", false, 0, float.MaxValue, float.MaxValue, new Vector3());

        if(audioS != null)
        {
            audioS.spatialBlend = 0f;
        }

        // Gold below zero ends the battle as Defeated; in the mini-game the damage animation plays
        // instead of the lose animation.
        if (AppController.Instance.Model.Wallet.Gold < 0)
        {
            if (_model.CurrentState == BossBattleModel.State.Completed)
            {
                return;
            }
			if (_model.CurrentState == BossBattleModel.State.MiniGame) 
			{
				_playerController.View.Animator.PlayAnimation (PlayerAnimation.BBTakingDamage, false);	
			} 
			else 
			{
				_playerController.View.Animator.PlayAnimation (PlayerAnimation.BBEndLose, false);	
			}
            MonoLog.Log(MonoLog.Channel.Boss, "BossBattle level defeated");
            _model.CurrentState = BossBattleModel.State.Defeated;
        }
        else
        {
            _playerController.View.Animator.PlayAnimation(PlayerAnimation.BBTakingDamage, false);
        }
    }

    /// <summary>
    /// Waits the given seconds, then clears the shared invulnerability flag.
    /// </summary>
    private IEnumerator WaitAndDisableInvul(float time)
    {
        if (IsInvularable == false)
        {
            Debug.LogWarning("Something went wrong!");
            yield break;
        }
        yield return new WaitForSeconds(time);
        IsInvularable = false;
    }

    /// <summary>
    /// Tweens the world position over 1 second with an exponential ease-out, then runs the callback
    /// and raises OnPositionChanged.
    /// </summary>
    public void MoveTo(Vector3 pos, Action OnComplete)
    {
        var parms = new TweenParms();

        parms.Prop("position", pos);
        parms.Ease(EaseType.EaseOutExpo);
        parms.OnComplete(() =>
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }

                if (OnPositionChanged != null)
                {
                    OnPositionChanged();
                }
            });

        HOTween.To(transform, 1f, parms);
    }

    /// <summary>
    /// Turns toward the spline orientation at the closest point; once that tween ends, Update
    /// starts spline movement.
    /// </summary>
    public void TurnToSpline()
    {
        RotatePlayer(_spline.GetClosestPointParam(transform.position));
    }

    /// <summary>
    /// Stops spline movement and resets _tempTest so the next run re-anchors to the closest point.
    /// </summary>
    public void TurnBack()
    {
        _isMovingOnSpline = false;
        _tempTest = false;
        _model.CurrentState = BossBattleModel.State.Play;
    }

    private void RotatePlayer(float passedTime)
    {
        var parms = new TweenParms();

        parms.Prop("rotation", _spline.GetOrientationOnSpline(GameUtils.WrapValue(passedTime, 0, 1, WrapMode.Once)));
        parms.Ease(EaseType.EaseInOutQuint);
        // The turn begins after 3 seconds and takes 2 seconds, so spline movement starts about 5
        // seconds after TurnToSpline.
        parms.Delay(3f);
        parms.OnComplete(() =>
            {

                _isMovingOnSpline = true;
            });

        HOTween.To(transform, 2f, parms);
    }

    public void PlaySwipeAnimation(bool toRight)
    {
        var animation = PlayerAnimation.BBSwipeL1;

        if (toRight)
        {
            // The integer Range(1, 3) returns 1 or 2, so each of the two variants per side has an
            // even chance.
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                animation = PlayerAnimation.BBSwipeR1;
            }
            else
            {
                animation = PlayerAnimation.BBSwipeR2;
            }
        }
        else
        {
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                animation = PlayerAnimation.BBSwipeL1;
            }
            else
            {
                animation = PlayerAnimation.BBSwipeL2;
            }
        }
        _playerController.View.Animator.PlayAnimation(animation, false);
    }

    /// <summary>
    /// Each dodge makes the player invulnerable for about 1.2 seconds: 0.6 s sliding 0.5 units to
    /// the chosen side and 0.6 s sliding back.
    /// </summary>
    public void AvoidBatAttack(bool toRight)
    {
        if (IsInvularable)
        {
            return;
        }

        IsInvularable = true;

        PlaySwipeAnimation(toRight);

        // Captured before the tweens start, so the return lands exactly where the dodge began.
        var originalLocalPos = _playerController.transform.localPosition;

        var seq = new Sequence();

        seq.Append(HOTween.To(_playerController.transform, 0.6f, new TweenParms()
                .Prop("localPosition", new Vector3(toRight ? originalLocalPos.x + 0.5f : originalLocalPos.x - 0.5f,
                originalLocalPos.y, originalLocalPos.z))));
        seq.Append(HOTween.To(_playerController.transform, 0.6f, new TweenParms()
                .Prop("localPosition", originalLocalPos)));
        seq.AppendCallback(() => { IsInvularable = false; });
        seq.Play();
    }

    /// <summary>
    /// An attack needs no attack in progress, a passing seal check and the Rest or Tutorial_Tap
    /// state. The seal's SolveIndex then picks the strength: 2 or more is Strong, 1 is Medium and 0
    /// is Weak. A negative index chooses no attack, but energy is still reset.
    /// </summary>
    public void Attack()
    {
        if(_isPlayerAttacks)
        {
            return;
        }

        if(!BossBattleFacade.Instance.Controller.View.BossSeal.CheckSeal())
        {
            return;
        }

        if (_model.CurrentState != BossBattleModel.State.Rest && _model.CurrentState != BossBattleModel.State.Tutorial_Tap)
        {
            return;
        }

        if (BossBattleFacade.Instance.Controller.View.BossSeal.SolveIndex >= 2)
        {
            _isPlayerAttacks = true;

            PlaySoundPlayerAttack();

            _playerController.View.Animator.PlayAnimation(PlayerAnimation.BBAttack1, false);
            // Only the prefab is stored here; ThrowFireball clones it when the animation event
            // arrives.
            _currentAttack = new Attack(BloomixQuest.Game.BossBattle.Attack.Type.Strong, PlayerBuilder.PFireballLarge.GetComponent<ParticleSystem>());
        }
        else if(BossBattleFacade.Instance.Controller.View.BossSeal.SolveIndex == 1)
        {
            _isPlayerAttacks = true;

            PlaySoundPlayerAttack();

            _playerController.View.Animator.PlayAnimation(PlayerAnimation.BBAttack2, false);
            _currentAttack = new Attack(BloomixQuest.Game.BossBattle.Attack.Type.Medium, PlayerBuilder.PFireballMiddle.GetComponent<ParticleSystem>());
        }
        else if(BossBattleFacade.Instance.Controller.View.BossSeal.SolveIndex == 0)
        {
            _isPlayerAttacks = true;
            
            PlaySoundPlayerAttack();

            _playerController.View.Animator.PlayAnimation(PlayerAnimation.BBAttack2, false);
            _currentAttack = new Attack(BloomixQuest.Game.BossBattle.Attack.Type.Weak, PlayerBuilder.PFireballSmall.GetComponent<ParticleSystem>());
        }

        RestartEnergyRenewal();
    }

	public void PlayBiteEffect()
	{
		if (_biteEffect != null)
		{
			_biteEffect.Play();
		}
		else
		{
			MonoLog.LogError(MonoLog.Channel.BossBattle, "BiteEffect is null");
		}
	}

    /// <summary>
    /// Has none of Attack's guards and uses the serialized large fireball; ThrowFireball's state
    /// check still applies.
    /// </summary>
    public void SuperAttack()
    {
        _playerController.View.Animator.PlayAnimation(PlayerAnimation.BBAttack1, false);

        _currentAttack = new Attack(BloomixQuest.Game.BossBattle.Attack.Type.Super, _fireBallLarge);

        RestartEnergyRenewal();
    }

    public void SetModel(BossBattleModel model)
    {
        // Registering as an observer is what delivers state changes to OnObjectChanged.
        this._model = model;

        _model.AddObserver(this);
    }

    public void OnObjectChanged(object observable)
    {
        // The observable must be a BossBattleModel, or the cast throws.
        var model = (BossBattleModel)observable;
        switch (model.CurrentState)
        {
            case BossBattleModel.State.Start:
                {
                    OnLevelStarted();
                    break;
                }
            case BossBattleModel.State.Defeated:
                {
                    break;
                }
            case BossBattleModel.State.Play:
                {
                    // Entering Play re-enables Attack.
                    _isPlayerAttacks = false;
                    break;
                }

        }
    }

    /// <summary>
    /// Both handlers throw the same _currentAttack, because the strength was already chosen in
    /// Attack.
    /// </summary>
    public void OnRegularAttack()
    {
        ThrowFireball(_currentAttack);
    }

    public void OnStrongAttack()
    {
        ThrowFireball(_currentAttack);
    }

    private void ThrowFireball(Attack attack)
    {
        // No throw in Completed, Defeated or Play; a null attack returns after the begin particles
        // have played.
        if (_controller.Model.CurrentState == BossBattleModel.State.Completed ||
            _controller.Model.CurrentState == BossBattleModel.State.Defeated ||
            _controller.Model.CurrentState == BossBattleModel.State.Play)
        {
            return;
        }

        _attackBegin.Play();

        ParticleSystem fireBall = null;

        if (attack != null)
        {
            // A clone is made, so the prefab itself is never moved or destroyed.
            fireBall = (ParticleSystem)Instantiate(attack.Fireball);
            fireBall.transform.position = _playerController.View.RightHand.position;
            fireBall.gameObject.SetActive(true);
            fireBall.Play();
        }
        else
        {
            return;
        }

        if( _attackTarget == null)
        {
            _attackTarget = _controller.View.Boss.GetAttackTarget();
        }

        var tweenParams = new TweenParms();
        // The target position is read once, so a target that moves later is not followed during
        // the 1.2-second flight.
        tweenParams.Prop("position", _attackTarget.position);
        tweenParams.OnComplete(() =>
            {
                // Errors from destroying the clone or from listeners are logged here instead of
                // escaping from the tween callback.
                try
                {
                    Destroy(fireBall.gameObject);
                    if (OnPlayerAttack != null)
                    {
                        OnPlayerAttack(attack);
                    }
                }
                catch (Exception er)
                {
                    Debug.LogError("PlayerBehaviour::ThrowFireball " + er + " " + Application.loadedLevelName);
                }
            });

        HOTween.To( fireBall.gameObject.transform, 1.2f, tweenParams);
        // Cleared at launch rather than on arrival, so a new attack can begin while a fireball is
        // still in flight.
        _isPlayerAttacks = false;
    }

    /// <summary>
    /// Ignored after the battle ends; each crystal adds one to both the honest and the common
    /// counters.
    /// </summary>
    private void OnCrystalCollected()
    {
        if (_model.CurrentState == BossBattleModel.State.Defeated || _model.CurrentState == BossBattleModel.State.Completed)
        {
            return;
        }

        _controller.View.HUDBehaviour.View.ShowTopCrystals(_model.HonestlyCrystalsCollected);
        _crystalCollectParticle.Play();
        _model.HonestlyCrystalsCollected += 1;
        _model.CommonCrystalsCollected += 1;

    }

    /// <summary>
    /// Counts the quest object, refreshes the controller's display and destroys the collected
    /// object.
    /// </summary>
    private void OnQuestObjectCollected(GameObject questObject)
    {
        if (_model.CurrentState == BossBattleModel.State.Defeated || _model.CurrentState == BossBattleModel.State.Completed)
        {
            return;
        }
        _model.QuestObjectsCollected += 1;
        _controller.ShowCollectedQuestObjects();
        Destroy(questObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Tags are checked independently; the attack built for a bullet has no fireball, and
        // TakingDamage never reads it.
        if (other.tag == ("bullet"))
        {
            var atack = new Attack(BloomixQuest.Game.BossBattle.Attack.Type.Medium, null);
            TakingDamage(atack);
        }

        if (other.tag == ("Item"))
        {
            OnCrystalCollected();
        }

        if (other.tag == ("questItem"))
        {
            OnQuestObjectCollected(other.gameObject);
        }
    }

    private void PlaySoundPlayerAttack()
    {
        // A spatial blend of 0 plays the sound as 2D, whatever its position.
        var audioS = SoundManager.PlaySFX("Magic_shot", false, 0.5f, float.MaxValue, float.MaxValue, new Vector3());

        if (audioS != null)
        {
            audioS.spatialBlend = 0f;
        }
    }
}

namespace BossBattle
{
    /// <summary>
    /// Forwards its event methods to the referenced PlayerBehaviour.
    /// </summary>
    [Obsolete("не используется")]
    public class PlayerMecanimEventHandler : MonoBehaviour
    {
        [SerializeField]
        private PlayerBehaviour _playerBehaviour;

        [Obsolete("Need to delete event from animation")]
        public void OnIdleAnimEnded()
        {
        }

        public void OnStrongAttackEvent()
        {
            _playerBehaviour.OnStrongAttack();
        }

        public void OnRegularAttackEvent()
        {
            _playerBehaviour.OnRegularAttack();
        }
    }
}
