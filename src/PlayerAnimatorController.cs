/*
 * Maps game-side PlayerAnimation requests onto Animator parameters and particle effects, and
 * answers the animation events raised by the clips. Callers use PlayAnimation with the enum or
 * with an int. Shared movement moves go through SetTrigger, so an active bike animator mirrors the
 * player. Portal, transformation, attack and BB moves drive only the player animator. Start caches
 * the effect builder from the controller's view and the current level, and both must be set before
 * any effect-playing case or footstep event runs.
 */
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;

public class PlayerAnimatorController : MonoBehaviour
{
    /// <summary>
    /// Each value must match a parameter name in the animator controllers exactly, or the animator
    /// ignores the request.
    /// </summary>
    private const string kJumpTrigger = "JumpTrigger";
    private const string kRunTrigger = "StartRunTrigger";
    private const string kSlideTrigger = "SlipTrigger";
    private const string kSwipeRightTrigger = "SwipeRightTrigger";
    private const string kSwipeLeftTrigger = "SwipeLeftTrigger";
    private const string kPortalFallTrigger = "PortalFallTrigger";
    private const string kPortalOutTrigger = "PortalOutTrigger";
    private const string kCollideTrigger = "RunFallTrigger";
    private const string kFinishTrigger = "EndWinTrigger";
    private const string kTransformationTrigger = "TransformationTrigger";
    private const string kTransformationEndTrigger = "TransformationEndTrigger";
    private const string kIsChase = "isChase";
    private const string kIdleTrigger = "IdleTrigger";
    private const string kFlightIdleTrigger = "FlightIdleTrigger";
    private const string kAttackTrigger = "AttackTrigger";
    private const string kFlightToIdle =  "FlightToIdleTrigger";
    private const string kIdleToFlight =  "IdleToFlightTrigger";
    private const string kShowroom =  "ShowroomTrigger";

    private const string kBBAttack1 = "BBAttack1";
    private const string kBBAttack2 = "BBAttack2";
    private const string kBBTakingDamage = "BBTakingDamage";
    private const string kBBSwipeL1 = "BBSwipeL1";
    private const string kBBSwipeL2 = "BBSwipeL2";
    private const string kBBSwipeR1 = "BBSwipeR1";
    private const string kBBSwipeR2 = "BBSwipeR2";
    private const string kBBEndLose = "BBEndLose";
    private const string kBBEndWin = "BBEndWin";

    [SerializeField]
    private Animator _animator;
    /// <summary>
    /// Must be assigned even when no bike is shown, because SetTrigger reads this animator's
    /// GameObject active flag on every shared trigger.
    /// </summary>
    [SerializeField]
    private Animator _bikeAnimator;
    [SerializeField]
    private PlayerController _controller;
    [SerializeField]
    private PlayerBehaviour _playerBehaviour;

    private PlayerBuilder _builder;
    private LevelItem _currentLevel;

    #region Properties

    private Animator PlayerAnimator { get { return _animator; } }

    private Animator BikeAnimator { get { return _bikeAnimator; } }

    /// <summary>
    /// Exposes the same Animator that PlayerAnimator returns.
    /// </summary>
    public Animator TempAnimator
    {
        get { return _animator; }
    }

    public PlayerController Controller { get { return _controller; } }

    /// <summary>
    /// On the first read with an empty field, this searches the scene and caches the result; the
    /// attack event handlers read the field directly and skip this search.
    /// </summary>
    public PlayerBehaviour PlayerBehaviour
    {
        get
        {
            if (_playerBehaviour == null)
            {
                _playerBehaviour = GameObject.FindObjectOfType<PlayerBehaviour>();
            }
            return _playerBehaviour;
        }
    }

    private PlayerBuilder Builder
    {
        get { return _builder; }
        set { _builder = value; }
    }

    #endregion

    void Start()
    {
        // Builder supplies the effect objects (ESlide, EJump, EStepLeft, EStepRight, ECollide,
        // EFall) used by PlayAnimation and the event handlers below.
        Builder = Controller.View.Builder;
        _currentLevel = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
    }

    public void PlayAnimation(string st)
    {
        Debug.LogWarning("заглушка "+st);
    }

    /// <summary>
    /// Casts the number to the enum and passes state as false, so Slide given as a number only
    /// stops the slide effect and IsChase sets the bool to false; a number with no matching enum
    /// member falls through the switch and changes nothing.
    /// </summary>
    public void PlayAnimation(int stateNumber)
    {
        PlayerAnimation state = (PlayerAnimation)stateNumber;
        PlayAnimation(state);
    }

    public void PlayAnimation(PlayerAnimation anim, bool state = false)
    {
        switch (anim)
        {
            case PlayerAnimation.Idle:
                SetTrigger(kIdleTrigger);
                break;
            case PlayerAnimation.Run:
                SetTrigger(kRunTrigger);
                break;
            case PlayerAnimation.Slide:
                // With true, the effect starts and the trigger fires; with false, only the effect
                // stops and no trigger is sent, so the animator must leave the slide through its
                // own transitions.
                if (state) {
					Builder.ESlide.Play();
					SetTrigger(kSlideTrigger);
				} else {
					Builder.ESlide.Stop();
				}
                break;
            case PlayerAnimation.Jump:
                Builder.EJump.Play();
                SetTrigger(kJumpTrigger);
                break;
            case PlayerAnimation.TurnLeft:
                Builder.EStepLeft.Play();
                SetTrigger(kSwipeLeftTrigger);
                break;
            case PlayerAnimation.TurnRight:
                Builder.EStepRight.Play();
                SetTrigger(kSwipeRightTrigger);
                break;
            // Portal and transformation triggers go to the player animator only, so the bike
            // animator is not kept in step for these.
            case PlayerAnimation.FallToPortal:
                PlayerAnimator.SetTrigger(kPortalFallTrigger);
                break;
            case PlayerAnimation.OutOfPortal:
                PlayerAnimator.SetTrigger(kPortalOutTrigger);
                break;
            case PlayerAnimation.Collide:
                Builder.ECollide.Play();
                SetTrigger(kCollideTrigger);
                break;
            case PlayerAnimation.Finish:
                SetTrigger(kFinishTrigger);
                break;
            case PlayerAnimation.Transformation:
                PlayerAnimator.SetTrigger(kTransformationTrigger);
                break;
            case PlayerAnimation.TransformationEnd:
                PlayerAnimator.SetTrigger(kTransformationEndTrigger);
                break;
            // The only case that sets a bool rather than a trigger; the value holds until it is
            // set again.
            case PlayerAnimation.IsChase:
                PlayerAnimator.SetBool(kIsChase, state);
                break;
			case PlayerAnimation.Attack:
				PlayerAnimator.SetTrigger(kAttackTrigger);
				break;
			case PlayerAnimation.FlightToIdle:
				PlayerAnimator.SetTrigger(kFlightToIdle);
				break;
			case PlayerAnimation.IdleToFlight:
				PlayerAnimator.SetTrigger(kIdleToFlight);
				break;
            case PlayerAnimation.ShowroomTrigger:
                PlayerAnimator.SetTrigger(kShowroom);
                break;

            // Each BB case fires the trigger of the same name on the player animator only.
            case PlayerAnimation.BBAttack1:
                PlayerAnimator.SetTrigger(kBBAttack1);
                break;
            case PlayerAnimation.BBAttack2:
                PlayerAnimator.SetTrigger(kBBAttack2);
                break;
            case PlayerAnimation.BBTakingDamage:
                PlayerAnimator.SetTrigger(kBBTakingDamage);
                break;
            case PlayerAnimation.BBSwipeL1:
                PlayerAnimator.SetTrigger(kBBSwipeL1);
                break;
            case PlayerAnimation.BBSwipeL2:
                PlayerAnimator.SetTrigger(kBBSwipeL2);
                break;
            case PlayerAnimation.BBSwipeR1:
                PlayerAnimator.SetTrigger(kBBSwipeR1);
                break;
            case PlayerAnimation.BBSwipeR2:
                PlayerAnimator.SetTrigger(kBBSwipeR2);
                break;
            case PlayerAnimation.BBEndLose:
                PlayerAnimator.SetTrigger(kBBEndLose);
                break;
            case PlayerAnimation.BBEndWin:
                PlayerAnimator.SetTrigger(kBBEndWin);
                break;
        }
    }

    /// <summary>
    /// Sends the trigger to the player and, when the bike's own GameObject is active (activeSelf,
    /// ignoring parents), sends the same trigger to the bike so both animations stay in step.
    /// </summary>
    private void SetTrigger(string triggerName)
    {
        PlayerAnimator.SetTrigger(triggerName);
        if (BikeAnimator.gameObject.activeSelf)
        {
            BikeAnimator.SetTrigger(triggerName);
        }
    }

    public void OnIdleToFlightEndEvent()
    {
    }

    public void OnFlightToIdleEndEvent()
    {
    }

    /// <summary>
    /// Called from an attack clip's animation event and forwarded to whatever behaviour is held in
    /// _playerBehaviour.
    /// </summary>
    public void OnStrongAttackEvent()
    {
        _playerBehaviour.OnStrongAttack();
    }

    public void OnRegularAttackEvent()
    {
        _playerBehaviour.OnRegularAttack();
    }

    public void OnStepRightEvent()
    {
        
        // Chapter order 2 picks street footsteps and every other chapter picks indoor ones.
        // Unity's integer Random.Range excludes its maximum, so street gives _01 or _02 and indoor
        // always gives _01. A spatialBlend of 0 plays the clip as 2D regardless of position;
        // PlaySFX can return null, hence the check.
        if (_currentLevel.ChapterOrder == 2)
        {
            var source = SoundManager.PlaySFX(string.Format("4_footsteps street_0{0}", Random.Range(1, 3)), false);
            if (source != null)
                source.spatialBlend = 0f;
        }
        else
        {
            var source = SoundManager.PlaySFX(string.Format("3_footsteps indoor_0{0}", Random.Range(1, 2)), false);
            if (source != null)
                source.spatialBlend = 0f;
        }
        Builder.EStepRight.Play();
    }

    public void OnStepLeftEvent()
    {
        // Mirrors OnStepRightEvent, but ends with the left step effect.
        if (_currentLevel.ChapterOrder == 2)
        {
            var source = SoundManager.PlaySFX(string.Format("4_footsteps street_0{0}", Random.Range(1, 3)), false);
            if (source != null)
                source.spatialBlend = 0f;
        }
        else
        {
            var source = SoundManager.PlaySFX(string.Format("3_footsteps indoor_0{0}", Random.Range(1, 2)), false);
            if (source != null)
                source.spatialBlend = 0f;
        }
        Builder.EStepLeft.Play();
    }

    /// <summary>
    /// Resets the trigger only on the player animator; a trigger sent to the bike through
    /// SetTrigger stays set there.
    /// </summary>
    public void ResetTrigger(string name)
    {
        PlayerAnimator.ResetTrigger(name);
    }

    public void OnRunFallEvent()
    {
        // Plays the fall effect with no offset, unlike the portal fall event below.
        Builder.EFall.Play();
    }

    public void OnOutPortalFallEvent()
    {
        // Offsets the fall effect by Vector3.up * 0.3, that is (0, 0.3, 0), from where
        // PlayAtPosition places it.
        Builder.EFall.PlayAtPosition(Vector3.up * 0.3f);
    }

    public void OnTransformationEvent()
    {
    }

}
