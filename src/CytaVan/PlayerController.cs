/*
 * Drives the player character on a spline-based track. At start it dresses the model for the
 * current level type. It turns swipe gestures into jumps, slides and lane changes, and runs the
 * flight, collision, finish and bonus reactions. Its state flags live in the PlayerModel it owns,
 * while visuals and motion go through PlayerView parts: lane shifts tween PivotHorizontal, height
 * changes tween PivotVertical together with the camera's CameraHeight, and forward speed is
 * written to the PlayerSplineAnimator. GameStatisticNew and swipe events are subscribed in
 * OnEnable and removed in OnDisable, and Flight relies on MoveUp to rise and MoveDown to schedule
 * the landing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using CytaVan.Core;

namespace CytaVan
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Every method reaches animation, building, pivots and the spline mover through this
        /// reference, so it must be assigned in the inspector.
        /// </summary>
        [SerializeField] private PlayerView _view;

        /// <summary>
        /// Created with the controller and exposed through Model, so other code can set flags such
        /// as IsJump or IsPuzzleMode that the handlers here read.
        /// </summary>
        private PlayerModel _model = new PlayerModel();
        /// <summary>
        /// Landing tweens from the most recent non-puzzle MoveDown, kept so PausePlayerLanding can
        /// pause and resume them.
        /// </summary>
        private Tweener playerLanding;
        private Tweener cameraLanding;

        public PlayerView View
        {
            get
            {
                return _view;
            }
        }

        public PlayerModel Model
        {
            get
            {
                return _model;
            }
        }

        /// <summary>
        /// Picks the look for the current level type. Collect uses the selected suit, Pursuit the
        /// selected transformation, and BossBattle the selected suit built as for Collect. Endless
        /// uses the suit plus the bike, and None (the showroom) uses a transformation with the
        /// flight idle animation. The bonus controller receives the builder only after it has been
        /// configured.
        /// </summary>
        private void Start()
        {
            if (LevelSettings.Instance != null)
            {
                _view.Builder.SetAnimatorController(LevelSettings.Instance.CurrentLevelType);
            }

            switch(LevelSettings.Instance.CurrentLevelType)
            {
                case LevelType.Collect:
                    _view.Builder.SetSuit(GameStatisticNew.Instance.Player.SelectedSuit);
                    break;
                case LevelType.Pursuit:
                    _view.Builder.SetTransformation(GameStatisticNew.Instance.GetSelectedTransformation());
                    break;
                case LevelType.BossBattle:
                    _view.Builder.SetSuit(GameStatisticNew.Instance.Player.SelectedSuit, LevelType.Collect);
                    break;
                case LevelType.Endless:
                    // In Endless a selected Regal suit is overwritten in GameStatisticNew's own
                    // selection with MainDress before building, not just in the model shown.
                    if (GameStatisticNew.Instance.Player.SelectedSuit == Player.PSuit.Regal)
                    {
                        GameStatisticNew.Instance.Player.SelectedSuit = Player.PSuit.MainDress;
                    }
                    _view.Builder.SetSuit(GameStatisticNew.Instance.Player.SelectedSuit);
                    _view.Builder.SetBike(GameStatisticNew.Instance.GetSelectedBike());
                    break;
                case LevelType.None:
                    // Until the "firstShowroomLaunch" key exists in PlayerPrefs, the showroom
                    // shows Bloomix instead of the player's selected transformation.
                    if(!PlayerPrefs.HasKey("firstShowroomLaunch"))
                    {
                        _view.Builder.SetTransformation(Player.PTransformation.Bloomix);
                    } else
                    {
                        _view.Builder.SetTransformation(GameStatisticNew.Instance.GetSelectedTransformation());
                    }                    
                    _view.Animator.PlayAnimation(PlayerAnimation.FlightIdle, false);
                    break;
            }

            _view.BonusController.SetBuilder(_view.Builder);
        }

        /// <summary>
        /// Statistic events are subscribed in every level type, while swipe input is subscribed
        /// only where the player steers, so None and BossBattle skip it. OnDisable tests the same
        /// condition, which keeps each += paired with a -= as long as CurrentLevelType is unchanged
        /// between enable and disable.
        /// </summary>
        private void OnEnable()
        {
            GameStatisticNew.Instance.OnTransformationChanged += OnTransformationChangedEvent;
            GameStatisticNew.Instance.OnSuitChanged += OnSuitChangedEvent;
            GameStatisticNew.Instance.OnBikeChanged += OnBikeChangedEvent;

            if (LevelSettings.Instance.CurrentLevelType == LevelType.None || LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
                return;

            CommonFacade.Instance.View.InputController.OnSwipeDown += OnSwipeDown;
            CommonFacade.Instance.View.InputController.OnSwipeRight += OnSwipeRight;
            CommonFacade.Instance.View.InputController.OnSwipeUp += OnSwipeUp;
            CommonFacade.Instance.View.InputController.OnSwipeLeft += OnSwipeLeft;
        }

        private void OnDisable()
        {
            GameStatisticNew.Instance.OnTransformationChanged -= OnTransformationChangedEvent;
            GameStatisticNew.Instance.OnSuitChanged -= OnSuitChangedEvent;
            GameStatisticNew.Instance.OnBikeChanged -= OnBikeChangedEvent;

            if (LevelSettings.Instance.CurrentLevelType == LevelType.None || LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
                return;

            CommonFacade.Instance.View.InputController.OnSwipeDown -= OnSwipeDown;
            CommonFacade.Instance.View.InputController.OnSwipeRight -= OnSwipeRight;
            CommonFacade.Instance.View.InputController.OnSwipeUp -= OnSwipeUp;
            CommonFacade.Instance.View.InputController.OnSwipeLeft -= OnSwipeLeft;
        }
        
        /// <summary>
        /// Starting the player only plays the Run animation through Run; no flag or speed is
        /// changed here.
        /// </summary>
        public void InitializePlayerInput()
        {
            Run();
        }
        
        /// <summary>
        /// A jump is refused in Pursuit and BossBattle, and while already jumping, flying or
        /// colliding. IsJump is set before the coroutine starts because Jump loops only while that
        /// flag stays true. The coroutine is started by its string name, so renaming Jump breaks
        /// this call without a compile error.
        /// </summary>
        private void OnSwipeUp()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.Pursuit || LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
                return;
            if (_model.IsJump || _model.IsFlight || _model.IsCollide)
                return;
            _view.Animator.PlayAnimation(PlayerAnimation.Jump, false);
            _model.IsJump = true;
            StartCoroutine("Jump");
        }

        /// <summary>
        /// Sliding is refused in the same level types, and while sliding, flying or colliding.
        /// During a jump, Run is played first and then Slide; no model flags are changed here.
        /// </summary>
        private void OnSwipeDown()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.Pursuit || LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
                return;
            if (_model.IsSlide || _model.IsFlight || _model.IsCollide)
                return;
            if(_model.IsJump)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Run, false);
            }
            _view.Animator.PlayAnimation(PlayerAnimation.Slide, true);
        }

        /// <summary>
        /// Asks TrackManager for the lane to the right of the current one on the current spline and
        /// refuses the move if it passes MaxRightPlayerTrackOnRoadPart. For example, in lane 1 with
        /// the default maximum of 2, endIndex 2 passes, the clamp keeps 2, and PivotHorizontal
        /// slides to localPos[2] over 0.3 s.
        /// </summary>
        private void OnSwipeRight()
        {
            if (_model.IsCollide)
                return;

            int endIndex = TrackManager.Instance().GetRightSplineIndex(_view.PlayerSplineAnimator.currentSpline, _model.CurrentPlayerTrackOnRoadPart);

            if(endIndex > _model.MaxRightPlayerTrackOnRoadPart)
                return;
            _model.CurrentPlayerTrackOnRoadPart = endIndex;

            // Clamping to 0..localPos.Length-1 keeps the array access below in range even when the
            // current spline has fewer lanes than the model's limits allow.
            _model.CurrentPlayerTrackOnRoadPart = Mathf.Clamp(_model.CurrentPlayerTrackOnRoadPart, 0, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos.Length - 1);

            StartCoroutine(GameUtils.MoveObjectToPosition(_view.PivotHorizontal,
                            0.3f, TrackManager.Instance()
                            .GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline)
                            .localPos[_model.CurrentPlayerTrackOnRoadPart]));
            // The lane shift still happens while sliding or jumping; only the turn animation is
            // skipped.
            if(!_model.IsSlide && !_model.IsJump)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.TurnRight, false);
            }
        }
        
        /// <summary>
        /// Mirror of OnSwipeRight: the move is refused when the returned index is below
        /// MaxLeftPlayerTrackOnRoadPart, which defaults to 0.
        /// </summary>
        private void OnSwipeLeft()
        {            
            if (_model.IsCollide)
                return;
            int endIndex = TrackManager.Instance().GetLeftSplineIndex(_view.PlayerSplineAnimator.currentSpline, _model.CurrentPlayerTrackOnRoadPart);

            if (endIndex < _model.MaxLeftPlayerTrackOnRoadPart)
                return;
            _model.CurrentPlayerTrackOnRoadPart = endIndex;

            _model.CurrentPlayerTrackOnRoadPart = Mathf.Clamp(_model.CurrentPlayerTrackOnRoadPart, 0, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos.Length - 1);

            StartCoroutine(GameUtils.MoveObjectToPosition(_view.PivotHorizontal,
                            0.3f, TrackManager.Instance()
                            .GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline)
                            .localPos[_model.CurrentPlayerTrackOnRoadPart]));

            if (!_model.IsSlide && !_model.IsJump)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.TurnLeft, false);
            }
        }

        public void FallToPortal()
        {
            _view.Animator.PlayAnimation(PlayerAnimation.FallToPortal, false);
        }

        public void OutOfPortal()
        {
            _view.Animator.PlayAnimation(PlayerAnimation.OutOfPortal, false);
        }

        /// <summary>
        /// Moves straight to a lane without the max-left/right checks or clamping, so track must be
        /// a valid index into the current spline's localPos.
        /// </summary>
        public void SetDirectTrack(int track)
        {
            _model.CurrentPlayerTrackOnRoadPart = track;
            StartCoroutine(GameUtils.MoveObjectToPosition(_view.PivotHorizontal,
                            0.3f, TrackManager.Instance()
                            .GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline)
                            .localPos[_model.CurrentPlayerTrackOnRoadPart]));
        }

        /// <summary>
        /// Ignored while colliding or flying. Plays Collide, grants three seconds of
        /// invulnerability, and outside Pursuit sets speed to CollideSpeed and tweens it to 0 over
        /// 0.4 s; after one second Run resumes. IsCollide is not set here.
        /// </summary>
        public void OnCollide()
        {
            if (_model.IsCollide || _model.IsFlight)
                return;

            _view.Animator.PlayAnimation(PlayerAnimation.Collide, false);
            CollideInvulnerable();
            
            if(LevelSettings.Instance.CurrentLevelType != LevelType.Pursuit)
            {
                _view.PlayerSplineAnimator.Speed = LevelSettings.Instance.CollideSpeed;
                // Speed is read back instead of CollideSpeed, because the setter may drop the
                // write during a cutscene or add skill bonuses above 5.
                if(_view.PlayerSplineAnimator.Speed != 0)
                {
                    HOTween.To(_view.PlayerSplineAnimator, 0.4f, new TweenParms().Prop("Speed", 0f));
                }                
            }

            StartCoroutine(GameUtils.Waiting(1f, () =>
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Run, false);
            }));          
        }

        /// <summary>
        /// The ejection sound is made non-positional at volume 0.2 only if SoundManager returned a
        /// source; the crystals drop either way.
        /// </summary>
        public void DropCrystals(int count)
        {
            AudioSource theCrystSFX = SoundManager.PlaySFX("Red_cristal_ejection");

            if (theCrystSFX != null)
            {
                theCrystSFX.spatialBlend = 0;
                theCrystSFX.volume = 0.2f;
            }

            _view.CrystalDropper.DropCrystal(count);
        }

        public void Run()
        {
            _view.Animator.PlayAnimation(PlayerAnimation.Run, false);
        }

        /// <summary>
        /// Flight is refused in Pursuit and BossBattle. It ramps speed to 1.5 times
        /// PLAYER_INITIAL_SPEED in 0.1 s and rises over 1 s. Landing is scheduled with a delay of
        /// BonusFlightDuration - 0.1, so with the 0.1 s landing tween the player is back down about
        /// BonusFlightDuration after this call.
        /// </summary>
        public void Flight()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.Pursuit || LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
                return;

            _view.Builder.ERegalSparklesStay.Stop();
            _view.Builder.SetTransformation(GameStatisticNew.Instance.GetSelectedTransformation());
            _view.PlayerSplineAnimator.IncreaseSpeed(LevelSettings.Instance.PLAYER_INITIAL_SPEED * 1.5f, 0.1f);
            _view.Animator.PlayAnimation(PlayerAnimation.Transformation, false);
            MoveUp(1f);
            _view.Builder.ETransformation.Play(0.75f);
            _view.FlightTrail.enabled = true;
            _view.Builder.EWingsSparklesStayLeft.Play(0.9f);
            _view.Builder.EWingsSparklesStayRight.Play(0.9f);
            MoveDown(PlayerSkillsStatistic.BonusFlightDuration - 0.1f);
        }

        /// <summary>
        /// Raises the vertical pivot to local height 2 and the camera height to 1 over the same
        /// time, so player and camera rise together; MoveDown and Finish bring both back to zero.
        /// </summary>
        public void MoveUp(float time)
        {
            HOTween.To(_view.PivotVertical, time, new TweenParms().Prop("localPosition", Vector3.up * 2));
            HOTween.To(CommonFacade.Instance.View.CameraController.Model, time, new TweenParms().Prop("CameraHeight", 1f));
        }

        /// <summary>
        /// Affects only the tweens stored by the last non-puzzle MoveDown; puzzle-mode landings are
        /// not stored and keep running.
        /// </summary>
        public void PausePlayerLanding(bool pause)
        {
            if (playerLanding != null)
            {
                if (pause)
                {
                    playerLanding.Pause();
                }
                else
                {
                    playerLanding.Play();
                }
            }

            if (cameraLanding != null)
            {
                if (pause)
                {
                    cameraLanding.Pause();
                }
                else
                {
                    cameraLanding.Play();
                }
            }
        }

        /// <summary>
        /// After delay, the pivot and camera height return to zero in 0.1 s. When the player tween
        /// completes outside puzzle mode, the flight look is undone: suit restored, speed ramped
        /// back to PLAYER_INITIAL_SPEED, wing effects and trail turned off, and three more seconds
        /// of invulnerability granted.
        /// </summary>
        public void MoveDown(float delay)
        {
            TweenParms playerTween = new TweenParms();
            playerTween.Prop("localPosition", Vector3.zero);
            playerTween.Delay(delay);
            playerTween.OnComplete(() => {
                // IsPuzzleMode is read here when the tween completes, not when MoveDown was
                // called.
                if (!Model.IsPuzzleMode)
                {
                    _view.Builder.ETransformation.Play();
                    _view.Animator.PlayAnimation(PlayerAnimation.TransformationEnd, false);
                    _view.Builder.SetSuit(GameStatisticNew.Instance.Player.SelectedSuit);
                    // DecreaseSpeed first stops every coroutine on the spline animator, so an
                    // unfinished IncreaseSpeed ramp from Flight cannot keep writing Speed.
                    _view.PlayerSplineAnimator.DecreaseSpeed(LevelSettings.Instance.PLAYER_INITIAL_SPEED, 0.1f, null, null);
                    _view.Builder.EWingsSparklesStayLeft.Stop();
                    _view.Builder.EWingsSparklesStayRight.Stop();
                    _view.FlightTrail.enabled = false;
                    CollideInvulnerable();
                }
            });
            if(Model.IsPuzzleMode)
            {
                HOTween.To(_view.PivotVertical, 0.1f, playerTween);
            } else
            {
                playerLanding = HOTween.To(_view.PivotVertical, 0.1f, playerTween);
            }

            TweenParms cameraTween = new TweenParms();
            cameraTween.Prop("CameraHeight", 0f);
            cameraTween.Delay(delay);
            if (Model.IsPuzzleMode)
            {
                HOTween.To(CommonFacade.Instance.View.CameraController.Model, 0.1f, cameraTween);
            } else
            {
                cameraLanding = HOTween.To(CommonFacade.Instance.View.CameraController.Model, 0.1f, cameraTween);
            }          
        }

        /// <summary>
        /// Only Pursuit plays an attack animation; other level types ignore the call.
        /// </summary>
        public void Attack()
        {
            if(LevelSettings.Instance.CurrentLevelType == LevelType.Pursuit)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Attack, false);
            }
        }

        /// <summary>
        /// Calls do not extend each other: each starts its own three-second timer, and the first
        /// one to expire clears the flag and stops the sparkles.
        /// </summary>
        public void CollideInvulnerable()
        {
            _model.IsInvulnerable = true;
            _view.Builder.ESparklesStay.Play();
            StartCoroutine(GameUtils.Waiting(3, () =>
            {
                _model.IsInvulnerable = false;
                _view.Builder.ESparklesStay.Stop();
            }));
        }

        /// <summary>
        /// Ends the run at once. It kills any rise or landing tween on the pivot and camera model,
        /// snaps both heights to zero and stops forward motion. It then plays BBEndWin in Pursuit
        /// and Finish elsewhere.
        /// </summary>
        public void Finish()
        {
            _model.IsFlight = false;
            HOTween.Kill(_view.PivotVertical);
            HOTween.Kill(CommonFacade.Instance.View.CameraController.Model);
            CommonFacade.Instance.View.CameraController.Model.CameraHeight = 0;
            _view.PivotVertical.localPosition = Vector3.zero;
            _view.PlayerSplineAnimator.Speed = 0;

            if(LevelSettings.Instance.CurrentLevelType == LevelType.Pursuit)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.BBEndWin, false);
            } else
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Finish, false);
            }
        }

        /// <summary>
        /// Drives the jump height from JumpCurve over 0.667 s. Each frame the elapsed fraction,
        /// clamped to 0..1, is sampled and written to the pivot's local y while x and z are kept;
        /// for example, at 0.3335 s the curve is sampled at 0.5. The loop ends early if IsJump is
        /// cleared elsewhere.
        /// </summary>
        private IEnumerator Jump()
        {
            float _currentTime = 0;
            Vector3 localPos = Vector3.zero;

            while (_currentTime < 0.667f && _model.IsJump)
            {
                _currentTime += Time.deltaTime;

                float evaluateValue = _currentTime / 0.667f;
                evaluateValue = Mathf.Clamp(evaluateValue, 0, 1);

                localPos = _view.PivotVertical.transform.localPosition;

                Vector3 tempLocalPosition = _view.PivotVertical.localPosition;
                localPos.y = _view.JumpCurve.Evaluate(evaluateValue);
                tempLocalPosition.y = localPos.y;
                _view.PivotVertical.localPosition = tempLocalPosition;

                yield return null;
            }

            // localPos equals the pivot's last written position, so subtracting it puts the pivot
            // at the local origin; if the loop never ran, localPos is zero and nothing moves.
            // IsJump is not cleared here, so OnSwipeUp stays blocked until other code resets it.
            _view.Builder.ELanding.Play();
            _view.PivotVertical.localPosition -= localPos;
        }

        /// <summary>
        /// Each bonus pickup plays the shared power-up sound and then forwards to the matching
        /// BonusController handler.
        /// </summary>
        public void OnBonusMagnetCollected()
        {
            PlayTakePowerUpSFX();
            _view.BonusController.OnBonusMagnetCollected();
        }

        public void OnBonusShieldCollected()
        {
            PlayTakePowerUpSFX();
            _view.BonusController.OnBonusShieldCollected();
        }

        public void OnBonusTimeWarpCollected()
        {
            PlayTakePowerUpSFX();
            _view.BonusController.OnBonusTimeWarpCollected();
        }

        public void OnBonusCrystalEnhancementCollected()
        {
            PlayTakePowerUpSFX();
            _view.BonusController.OnBonusCrystalEnhancementCollected();
        }

        /// <summary>
        /// spatialBlend 0 makes the sound fully 2D, so its loudness does not depend on where the
        /// listener is.
        /// </summary>
        private void PlayTakePowerUpSFX()
        {
            AudioSource theSFX = SoundManager.PlaySFX("take_powerup_00");

            if (theSFX != null)
            {
                theSFX.spatialBlend = 0;
            }
        }

        /// <summary>
        /// Outside the showroom and Endless, a new transformation is applied only while the builder
        /// is in flight, and the Regal sparkles stop in either case.
        /// </summary>
        private void OnTransformationChangedEvent(Player.PTransformation t)
        {
            if(LevelSettings.Instance.CurrentLevelType != LevelType.None && LevelSettings.Instance.CurrentLevelType != LevelType.Endless)
            {
                if(_view.Builder.PlayerState == PlayerBuilder.CurrentPlayerState.InFlight)
                {
                    _view.Builder.SetTransformation(t);
                }
                _view.Builder.ERegalSparklesStay.Stop();
            }            
        }

        /// <summary>
        /// Regal is ignored in Endless. In any level other than None, the suit is not swapped
        /// mid-flight; otherwise the suit and the Regal sparkles follow the new value, and Endless
        /// re-applies the bike. Separately, when a menu facade exists and its showroom is closed,
        /// the suit is set again, which also covers LevelType.None.
        /// </summary>
        private void OnSuitChangedEvent(Player.PSuit suit)
        {
            if(LevelSettings.Instance.CurrentLevelType == LevelType.Endless && suit == Player.PSuit.Regal)
            {
                return;
            }
            
            if(LevelSettings.Instance.CurrentLevelType != LevelType.None)
            {
                if (_view.Builder.PlayerState == PlayerBuilder.CurrentPlayerState.InFlight)
                {
                    return;
                }
                _view.Builder.SetSuit(suit);
                if(suit == Player.PSuit.Regal)
                {
                    _view.Builder.ERegalSparklesStay.Play();
                } else
                {
                    _view.Builder.ERegalSparklesStay.Stop();
                }  
                
                if(LevelSettings.Instance.CurrentLevelType == LevelType.Endless)
                {
                    _view.Builder.SetBike(GameStatisticNew.Instance.Player.SelectedBike);
                }
            }

            if(MenuFacade.Instance != null && !MenuFacade.Instance.View.ShowroomController.IsOpen)
            {
                _view.Builder.SetSuit(suit);
            }
        }

        /// <summary>
        /// Bikes are applied only in Endless; other level types ignore the change.
        /// </summary>
        private void OnBikeChangedEvent(Player.PBike bike)
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.Endless)
            {
                _view.Builder.SetBike(bike);
            }
        }
    }
}
