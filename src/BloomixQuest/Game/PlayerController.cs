/*
 * Drives the player character on a spline track. At start it takes the level type from the current
 * game level and dresses the character through the view's builder for that type; main, map and
 * endless-equip scenes keep LevelType.None. In other scenes it listens to swipes while enabled and
 * turns them into jumps, slides and lane changes, recording each in the shared PlayerModel.
 * Flight, collision, landing and finish are driven by HOTween tweens and coroutines on the view's
 * pivots, the camera model's CameraHeight and the spline animator's Speed. Invulnerability is
 * cleared by a delayed callback that runs as a coroutine on this component.
 */
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Pathes;
using Holoville.HOTween;
using UnityEngine;
using CytaVan;
using BloomixQuest.App;
using CytaVan.Core;
using System.Collections;
using BloomixQuest.Constants;

namespace BloomixQuest.Game
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Landing tweens stored by MoveDown so PausePlayerLanding can pause or resume them. They
        /// are assigned only outside puzzle mode and stay null until the first such landing.
        /// </summary>
        Tweener playerLanding, cameraLanding;

        [SerializeField] PlayerView _view;

        /// <summary>
        /// Created together with the component. Its lane index and state flags are what the swipe,
        /// collision and landing code reads and updates.
        /// </summary>
        private PlayerModel _model = new PlayerModel();

        public PlayerView View { get { return _view; } }
        public PlayerModel Model { get { return _model; } }

        private void Start()
        {
            // The runtime type of the scene controller decides whether there is a current game
            // level to read. Main, map and endless-equip scenes skip that read and keep
            // LevelType.None.
            var controller = FindObjectOfType<Scene.BloomixQuestSceneController>();
            var type = LevelType.None;
            var currentType = controller.GetType();

            if (currentType != typeof(Scene.MainSceneController) && currentType != typeof(Scene.MapSceneController) && currentType != typeof(Scene.EndlessEquipSceneController))
            {
                var levelItem = AppController.Instance.GetCurrentGameLevel();
                type = levelItem.Type;

                Debug.Log("PlayerController:: Start " + levelItem.Scene.Name + " type " + type);
            }

            // The builder is initialized and given the animator controller for the level type
            // before any suit, transformation or bike is applied below.
            _view.Builder.Init();
            _view.Builder.SetAnimatorController(type);

            // Each level type dresses the character differently. For example, BossBattle applies
            // the mission suit but passes LevelType.Collect to SetSuit, while Endless adds the
            // mission bike after the suit.
            switch (type)
            {
                case LevelType.Collect:
                    _view.Builder.SetSuit(AppController.Instance.Model.MissionSetting.Suit.Type);
                    break;
                case LevelType.Pursuit:
                    _view.Builder.SetTransformation(AppController.Instance.Model.MissionSetting.Transformation.Type);
                    break;
                case LevelType.BossBattle:
                    _view.Builder.SetSuit(AppController.Instance.Model.MissionSetting.Suit.Type, LevelType.Collect);
                    break;
                case LevelType.Endless:
                    _view.Builder.SetSuit(AppController.Instance.Model.MissionSetting.Suit.Type);
                    _view.Builder.SetBike(AppController.Instance.Model.MissionSetting.Bike.Type);
                    break;
                case LevelType.None:
                    // The mission's transformation is used only once the "firstShowroomLaunch"
                    // PlayerPrefs key exists. Before that the Bloomix transformation is shown,
                    // followed by the flight idle animation.
                    if (!PlayerPrefs.HasKey("firstShowroomLaunch"))
                    {
                        _view.Builder.SetTransformation(TransformType.Bloomix);
                    }
                    else
                    {
                        _view.Builder.SetTransformation(AppController.Instance.Model.MissionSetting.Transformation.Type);
                    }
                    _view.Animator.PlayAnimation(PlayerAnimation.FlightIdle);
                    break;
            }

            // The bonus controller receives the same builder after it has been dressed above.
            _view.BonusController.SetBuilder(_view.Builder);
        }

        void OnEnable()
        {
            // Swipe handlers are attached only outside the main, map and endless-equip scenes, and
            // only for level types other than None and BossBattle. OnDisable repeats the same
            // checks before detaching.
            var controller = FindObjectOfType<Scene.BloomixQuestSceneController>();

            if (controller.GetType() == typeof(Scene.MainSceneController) || controller.GetType() == typeof(Scene.MapSceneController) || controller.GetType() == typeof(Scene.EndlessEquipSceneController))
            {
                return;
            }

            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.None || AppController.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
            {
                return;
            }

            CommonFacade.Instance.View.InputController.OnSwipeDown += OnSwipeDown;
            CommonFacade.Instance.View.InputController.OnSwipeRight += OnSwipeRight;
            CommonFacade.Instance.View.InputController.OnSwipeUp += OnSwipeUp;
            CommonFacade.Instance.View.InputController.OnSwipeLeft += OnSwipeLeft;
        }

        void OnDisable()
        {
            // When the AppController singleton is no longer alive, the scene and level checks are
            // skipped and the handlers are detached whenever CommonFacade still exists. Removing a
            // handler that was never added leaves a C# event unchanged.
            if(CytaVan.MonoSingleton<AppController>.IsAlive)
            {
                var controller = FindObjectOfType<Scene.BloomixQuestSceneController>();

                // A missing scene controller here simply skips detaching.
                if (controller == null)
                {
                    return;
                }

                var type = controller.GetType();

                if (type == typeof(Scene.MainSceneController) || type == typeof(Scene.MapSceneController) || type == typeof(Scene.EndlessEquipSceneController))
                {
                    return;
                }

                if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.None || AppController.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
                {
                    return;
                }
            }

            if (CommonFacade.Instance != null)
            {
                CommonFacade.Instance.View.InputController.OnSwipeDown -= OnSwipeDown;
                CommonFacade.Instance.View.InputController.OnSwipeRight -= OnSwipeRight;
                CommonFacade.Instance.View.InputController.OnSwipeUp -= OnSwipeUp;
                CommonFacade.Instance.View.InputController.OnSwipeLeft -= OnSwipeLeft;
            }
        }

        /// <summary>
        /// Only starts the run animation; the swipe handlers are attached in OnEnable, not here.
        /// </summary>
        public void InitializePlayerInput()
        {
            Run();
        }

        /// <summary>
        /// Jump
        /// </summary>
        void OnSwipeUp()
        {
            // Jumps are ignored in Pursuit and BossBattle levels and while jumping, flying or
            // colliding. Because of this, a new Jump coroutine starts only while IsJump is false.
            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit || AppController.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
            {
                return;
            }

            if (Model.IsJump || Model.IsFlight || Model.IsCollide)
            {
                return;
            }

            _view.Animator.PlayAnimation(PlayerAnimation.Jump);
            Model.IsJump = true;

            // IsJump is set before the coroutine starts because the coroutine loops only while
            // IsJump stays true.
            StartCoroutine("Jump");
        }

        /// <summary>
        /// Slide
        /// </summary>
        void OnSwipeDown()
        {
            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit || AppController.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
            {
                return;
            }

            // A slide is refused while already sliding, flying or colliding. During a jump, the
            // Run animation is played first and then Slide.
            if (Model.IsSlide || Model.IsFlight || Model.IsCollide)
            {
                return;
            }

            if (Model.IsJump)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Run);
            }

            _view.Animator.PlayAnimation(PlayerAnimation.Slide, true);
        }

        /// <summary>
        /// Right Move
        /// </summary>
        void OnSwipeRight()
        {
            if (Model.IsCollide)
            {
                return;
            }

            // TrackManager returns the lane to the right of the current one on the current spline.
            // A result above MaxRightPlayerTrackOnRoadPart (2 by default) is dropped and nothing
            // changes.
            int newIndex = TrackManager.Instance().GetRightSplineIndex(_view.PlayerSplineAnimator.currentSpline, Model.CurrentPlayerTrackOnRoadPart);

            if (newIndex > Model.MaxRightPlayerTrackOnRoadPart)
            {
                return;
            }

            Model.CurrentPlayerTrackOnRoadPart = newIndex;

            // The index is clamped to the lanes this spline actually has. With three localPos
            // entries, index 2 stays 2; on a spline with two entries it becomes 1.
            var tempInt_2 = Mathf.Clamp(Model.CurrentPlayerTrackOnRoadPart, 0, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos.Length - 1);

            Model.CurrentPlayerTrackOnRoadPart = tempInt_2;

            // PivotHorizontal moves to the chosen lane's local position over 0.3 s. The turn
            // animation plays only when the player is neither sliding nor jumping.
            StartCoroutine(GameUtils.MoveObjectToPosition(View.PivotHorizontal, .3f, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos[Model.CurrentPlayerTrackOnRoadPart]));

            if (!Model.IsSlide && !Model.IsJump)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.TurnRight);
            }
        }

        /// <summary>
        /// Left Move
        /// </summary>
        void OnSwipeLeft()
        {
            if (Model.IsCollide)
            {
                return;
            }

            // This mirrors OnSwipeRight. A lane below MaxLeftPlayerTrackOnRoadPart (0 by default)
            // is refused; otherwise the index is clamped to the spline's lane count before the
            // move.
            int newIndex = TrackManager.Instance().GetLeftSplineIndex(_view.PlayerSplineAnimator.currentSpline, Model.CurrentPlayerTrackOnRoadPart);

            if (newIndex < Model.MaxLeftPlayerTrackOnRoadPart)
            {
                return;
            }

            Model.CurrentPlayerTrackOnRoadPart = newIndex;

            var tempInt_2 = Mathf.Clamp(Model.CurrentPlayerTrackOnRoadPart, 0, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos.Length - 1);
            Model.CurrentPlayerTrackOnRoadPart = tempInt_2;

            StartCoroutine(GameUtils.MoveObjectToPosition(View.PivotHorizontal, .3f, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos[Model.CurrentPlayerTrackOnRoadPart]));

            if (!Model.IsSlide && !Model.IsJump)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.TurnLeft);
            }
        }

        public void FallToPortal()
        {
            _view.Animator.PlayAnimation(PlayerAnimation.FallToPortal);
        }

        public void OutOfPortal()
        {
            _view.Animator.PlayAnimation(PlayerAnimation.OutOfPortal);
        }

        public void SetDirectTrack(int track)
        {
            // Skips the bound and clamp checks the swipe handlers make, so track must be a valid
            // index into the current spline's localPos.
            Model.CurrentPlayerTrackOnRoadPart = track;

            StartCoroutine(GameUtils.MoveObjectToPosition(View.PivotHorizontal, .3f, TrackManager.Instance().GetTrackDescripton(_view.PlayerSplineAnimator.currentSpline).localPos[Model.CurrentPlayerTrackOnRoadPart]));
        }

        public void OnCollide()
        {
            // Ignored while already colliding or flying. Otherwise it plays the hit animation,
            // grants 3 s of invulnerability and, outside Pursuit, sets Speed to the HUD's
            // CollideSpeed and then tweens it to 0 over 0.4 s.
            if (Model.IsCollide || Model.IsFlight)
            {
                return;
            }

            _view.Animator.PlayAnimation(PlayerAnimation.Collide);

            CollideInvulnerable();

            if (AppController.Instance.GetCurrentGameLevel().Type != LevelType.Pursuit)
            {
                var campaignHUDController = FindObjectOfType<GameController>().View.CampaignHUDController;
                _view.PlayerSplineAnimator.Speed = campaignHUDController.CollideSpeed;

                // When CollideSpeed is already 0 no tween is started.
                if (_view.PlayerSplineAnimator.Speed != 0)
                {
                    HOTween.To(_view.PlayerSplineAnimator, .4f, new TweenParms().Prop("Speed", 0f));
                }
            }

            // After 1 s the run animation plays again, whether or not the speed tween has
            // finished.
            StartCoroutine(GameUtils.Waiting(1.0f, () => { _view.Animator.PlayAnimation(PlayerAnimation.Run); }));
        }

        public void DropCrystals(int count)
        {
            // PlaySFX may return null, so the settings are applied only to a returned source. A
            // spatialBlend of 0 plays the sound as 2D at 0.2 volume.
            var sfx = SoundManager.PlaySFX("Red_cristal_ejection", false);

            if (sfx != null)
            {
                sfx.spatialBlend = 0;
                sfx.volume = 0.2f;
            }

            _view.CrystalDropper.DropCrystal(count);
        }

        public void Run()
        {
            _view.Animator.PlayAnimation(PlayerAnimation.Run);
        }

        public void Flight()
        {
            // Flight starts only outside Pursuit and BossBattle. It switches to the mission
            // transformation, speeds up, lifts the character and camera over 1 s, starts the wing
            // effects and schedules the landing.
            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit || AppController.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
            {
                return;
            }

            _view.Builder.ERegalSparklesStay.Stop();

            _view.Builder.SetTransformation(AppController.Instance.Model.MissionSetting.Transformation.Type);

            _view.PlayerSplineAnimator.IncreaseSpeed(13.5f , 0.1f);
            _view.Animator.PlayAnimation(PlayerAnimation.Transformation);

            MoveUp(1.0f);
            // The transformation effect starts 0.75 s into the 1 s rise, and the wing sparkles
            // start at 0.9 s.
            _view.Builder.ETransformation.Play(0.75f);

            _view.FlightTrail.enabled = true;
            _view.Builder.EWingsSparklesStayLeft.Play(0.9f);
            _view.Builder.EWingsSparklesStayRight.Play(0.9f);

            // The landing delay is the TransformFlight duration for the player's shop level minus
            // 0.1 s, which is the landing tween's own length. For example, with a duration of 5 s
            // the landing starts at 4.9 s and ends at 5 s.
            MoveDown(GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.TransformFlight, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).Level ).durationTime - 0.1f);
        }

        public void MoveUp(float time)
        {
            // Raises the vertical pivot to 2 units up and CameraHeight to 1 over time seconds.
            // MoveDown returns both to 0; these tweens are not stored.
            HOTween.To(_view.PivotVertical, time, new TweenParms().Prop("localPosition", Vector3.up * 2));
            HOTween.To(CommonFacade.Instance.View.CameraController.Model, time, new TweenParms().Prop("CameraHeight", 1f));
        }

        public void PausePlayerLanding( bool pause )
        {
            // Only the landing tweens stored by MoveDown are affected. A rise started by MoveUp
            // keeps running.
            if (playerLanding != null )
            {
                if( pause )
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

        public void MoveDown(float delay)
        {
            // After delay seconds, the pivot and CameraHeight tween back to zero in 0.1 s.
            // IsPuzzleMode is read here to decide whether the tweens are stored, and read again
            // when the pivot tween completes to decide whether the end-of-flight steps run.
            var parms = new TweenParms();
            parms.Prop("localPosition",Vector3.zero);
            parms.Delay(delay);
            parms.OnComplete(() =>
            {
                if (!Model.IsPuzzleMode)
                {
                    _view.Builder.ETransformation.Play();

                    _view.Animator.PlayAnimation(PlayerAnimation.TransformationEnd);
                    _view.Builder.SetSuit(AppController.Instance.Model.MissionSetting.Suit.Type);
                    // Speed is brought back toward PlayerParams.PLAYER_INITIAL_SPEED after the
                    // increase made in Flight.
                    _view.PlayerSplineAnimator.DecreaseSpeed(PlayerParams.PLAYER_INITIAL_SPEED, 0.1f);
                    _view.Builder.EWingsSparklesStayLeft.Stop();
                    _view.Builder.EWingsSparklesStayRight.Stop();

                    _view.FlightTrail.enabled = false;

                    // Landing grants the same 3 s of invulnerability as a collision.
                    CollideInvulnerable();
                }
            });

            if (Model.IsPuzzleMode)
            {
                HOTween.To(_view.PivotVertical, 0.1f , parms);
            }
            else
            {
                playerLanding = HOTween.To(_view.PivotVertical, 0.1f, parms);
            }

            var parms2 = new TweenParms();
            parms2.Prop("CameraHeight", 0f);
            parms2.Delay(delay);

            if (Model.IsPuzzleMode)
            {
                HOTween.To(CommonFacade.Instance.View.CameraController.Model, 0.1f, parms2);
            }
            else
            {
                cameraLanding = HOTween.To(CommonFacade.Instance.View.CameraController.Model, 0.1f, parms2);
            }
        }

        public void Attack()
        {
            // The attack animation plays only in Pursuit levels; other level types ignore the
            // call.
            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Attack);
            }
        }

        public void CollideInvulnerable()
        {
            // Each call starts its own 3 s timer, and overlapping timers are not merged. For
            // example, calls at 0 s and 2 s leave the player vulnerable again from 3 s, not from 5
            // s.
            Model.IsInvulnerable = true;

            _view.Builder.ESparklesStay.Play();

            StartCoroutine(GameUtils.Waiting(3.0f, () => { Model.IsInvulnerable = false; _view.Builder.ESparklesStay.Stop(); }));
        }

        public void Finish()
        {
            Model.IsFlight = false;

            // Killing every tween on the pivot and the camera model also cancels a pending
            // landing. Both are then set straight to zero and the spline is stopped, so the finish
            // animation starts from ground level.
            HOTween.Kill(_view.PivotVertical);
            HOTween.Kill(CommonFacade.Instance.View.CameraController.Model);

            CommonFacade.Instance.View.CameraController.Model.CameraHeight = 0;
            _view.PivotVertical.localPosition = Vector3.zero;

            _view.PlayerSplineAnimator.Speed = 0;

            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit)
            {
                _view.Animator.PlayAnimation(PlayerAnimation.BBEndWin);
            }
            else
            {
                _view.Animator.PlayAnimation(PlayerAnimation.Finish);
            }
        }

        /// <summary>
        /// Writes the pivot's height from JumpCurve over 0.667 s, using t = elapsed / 0.667. At
        /// 0.3335 s the curve is sampled at 0.5. Only y is written each frame; x and z are copied
        /// back unchanged.
        /// </summary>
        IEnumerator Jump()
        {
            var _currentTime = 0f;
            var localPos = Vector3.zero;

            // The loop also ends early if IsJump is cleared during the jump.
            while (_currentTime < 0.667f && Model.IsJump)
            {
                _currentTime += Time.deltaTime;

                var t = _currentTime / 0.667f;
                t = Mathf.Clamp(t, 0, 1);

                localPos = _view.PivotVertical.gameObject.transform.localPosition;

                var tempLocalPosition = _view.PivotVertical.localPosition;

                localPos.y = _view.JumpCurve.Evaluate(t);

                tempLocalPosition.y = localPos.y;

                _view.PivotVertical.localPosition = tempLocalPosition;

                yield return null;
            }

            _view.Builder.ELanding.Play();
            // localPos ends equal to the pivot's last written position, so subtracting it puts the
            // pivot at zero on every axis, provided nothing else has moved it since. If the loop
            // never ran, localPos is zero and the pivot stays where it is.
            _view.PivotVertical.localPosition -= localPos;
        }

        public void OnBonusMagnetCollected()
        {
            // Each bonus pickup plays the shared power-up sound and then forwards the pickup to
            // the bonus controller.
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

        private void PlayTakePowerUpSFX()
        {
            var s = SoundManager.PlaySFX("take_powerup_00", false);

            if(s != null)
            {
                s.spatialBlend = 0;
            }
        }

        void OnTransformationChangedEvent(TransformType t)
        {
            // Outside None and Endless levels, a new transformation is applied only while the
            // builder reports the InFlight state. The regal sparkles are stopped either way.
            if (AppController.Instance.GetCurrentGameLevel().Type != LevelType.None && AppController.Instance.GetCurrentGameLevel().Type != LevelType.Endless)
            {
                if(_view.Builder.PlayerState == PlayerBuilder.CurrentPlayerState.InFlight)
                {
                    _view.Builder.SetTransformation(t);
                }

                _view.Builder.ERegalSparklesStay.Stop();
            }
        }

        void OnSuitChangedEvent(SuitType suit)
        {
            // In Endless levels the Regal suit is ignored. In any level other than None, the suit
            // is applied unless the character is in flight, and the regal sparkles play only for
            // Regal.
            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Endless && suit == SuitType.Regal)
            {
                return;
            }

            if (AppController.Instance.GetCurrentGameLevel().Type != LevelType.None)
            {
                if (_view.Builder.PlayerState == PlayerBuilder.CurrentPlayerState.InFlight)
                {
                    return;
                }

                _view.Builder.SetSuit(suit);

                if ( suit == SuitType.Regal)
                {
                    _view.Builder.ERegalSparklesStay.Play();
                }
                else
                {
                    _view.Builder.ERegalSparklesStay.Stop();
                }

                if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
                {
                    // In Endless levels the mission bike is re-applied after the suit changes.
                    _view.Builder.SetBike(AppController.Instance.Model.MissionSetting.Bike.Type);
                }
            }
        }

        void OnBikeChangedEvent( BikeType bike )
        {
            // Bike changes take effect only in Endless levels.
            if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
            {
                _view.Builder.SetBike(bike);
            }
        }
    }
}
