/*
 * Runs the in-level HUD for one run of a level. Start picks the game model from the boss-battle or
 * the common facade by level type, parks the player on the first track spline for non-boss levels,
 * and fades the screen in. Play begins when the start panel raises its start event: OnGameStarted
 * sets IsGameStarted, which the WaitForTap coroutine polls before it unblocks input, runs the
 * per-type init and starts the level timer. Crystal events feed the model and the flight bar,
 * collision deductions can drain wallet gold and end the run, and OnFinishLevel picks the finish
 * or defeat panel. PauseGame is the shared pause path that the pause, resume, menu and defeat
 * flows all go through.
 */
using CytaVan;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Pathes;
using BloomixQuest.Scene;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.UI.Popup;
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

namespace BloomixQuest.UI.Game
{
    public class CampaignHUDController : UIController<CampaignHUDView>
    {
        private IGameModel _gameModel;

        private float _lengthFullPassedSplines;

        private float _lengthFullPath;

        private float _CollideSpeed = -25.0f;

        /// <summary>
        /// Fill fraction of the flight bar. Update draws it capped at 1, crystal pickups raise it,
        /// and OnBtnFlyClick needs at least 0.99. HOTween drains it during flight by looking up the
        /// member name "flightBarValue", so renaming it or turning it into a non-public member
        /// breaks that tween.
        /// </summary>
        [HideInInspector]
        public float flightBarValue = 0.0f;

        /// <summary>
        /// Lets one OnBtnFlyClick call get past the collide, flight, puzzle and tap-blocked checks.
        /// Any call that gets past those checks clears it, even when the bar then turns out not to
        /// be full.
        /// </summary>
        [HideInInspector]
        public bool forceFlightAllowed = false;

        #region Game controllers

        private PanelDefeatController _panelDefeatBehaviour;

        private PanelFinishController _panelFinishBehaviour;

        private CytaVan.CameraController _cameraController;

        private LevelType _currentLevelType;

        private BloomixQuest.Game.PlayerController _playerController;

        private CytaVan.Game.PauseController _pauseController;

        private InputController _inputController;

        public IGameModel Model
        {
            get { return _gameModel; }
        }

        public float CollideSpeed
        {
            get { return _CollideSpeed; }
            set { _CollideSpeed = value; }
        }

        private float _savedSpeed;

        private Animation[] _allAnims;

        #endregion

        /// <summary>
        /// Caches scene objects with FindObjectOfType, and the level type that Start and Update
        /// branch on. A field stays null if its object is missing from the scene.
        /// </summary>
        private void Awake()
        {
            _pauseController = FindObjectOfType<CytaVan.Game.PauseController>();
            _inputController = FindObjectOfType<InputController>();
            _currentLevelType = AppController.Instance.GetCurrentGameLevel().Type;
            _cameraController = FindObjectOfType<CytaVan.CameraController>();
            _playerController = FindObjectOfType<BloomixQuest.Game.PlayerController>();
        }

        /// <summary>
        /// Full-screen rect built in Start and added to the input controller's ignore list while
        /// the game is paused. Rect is a struct, so removing it later matches by value.
        /// </summary>
        private Rect pauseRect;

        private void Start()
        {
            // OnGameStarted unsubscribes itself after the first start event, so later start events
            // only drive the resume-from-pause flow.
            View.PanelStart.OnStartGameEvent += OnGameStarted;
            if (_currentLevelType == LevelType.BossBattle)
                _gameModel = BossBattleFacade.Instance.Controller.Model;
            else
                _gameModel = CommonFacade.Instance.Controller.Model;

            // Boss battles skip track setup. Other levels put the player on spline 0 with speed 0,
            // so it stands still until Run is called, and then move the animator's parent to the
            // lane offset that CurrentPlayerTrackOnRoadPart picks from the current spline's
            // localPos.
            if (_currentLevelType != LevelType.BossBattle)
            {
                _playerController.View.PlayerSplineAnimator.SetNewSpline(
                   TrackManager.Instance().GetTrackDescripton(0).resultSpline, 0.0f, WrapMode.Once);
                _playerController.View.PlayerSplineAnimator.Speed = 0.0f;
                StartCoroutine(
                    GameUtils.MoveObjectToPosition(
                        _playerController.View.Animator.transform.parent,
                        0.01f,
                        TrackManager.Instance().GetTrackDescripton(_playerController.View.PlayerSplineAnimator.currentSpline).
                            localPos[_playerController.Model.CurrentPlayerTrackOnRoadPart]));
                TrackManager.Instance().InitializeManager();
            }

            pauseRect = new Rect(0, 0, Screen.width, Screen.height);

            // Collect and Endless levels go through StartWaitForTap, which plays the start sound,
            // runs WaitForTap and does a 3.2 s fade. Pursuit and BossBattle only fade over 1 s,
            // two frames after Start.
            if (_currentLevelType != LevelType.Pursuit && _currentLevelType != LevelType.BossBattle)
                StartWaitForTap();
            else
            {
                StartCoroutine(GameUtils.WaitingFrames(2, () =>
                {
                    // The fade target is black with alpha 0, so tweening the texture's color makes
                    // it transparent.
                    Color targetColor = Color.black;
                    targetColor.a = 0;
                    TweenParms fadeParams = new TweenParms().Prop("color", targetColor);
                    HOTween.To(View.fadeTexture, 1.0f, fadeParams);
                }));
            }

            _panelDefeatBehaviour = View.PanelGameDefeat;
            _panelFinishBehaviour = View.PanelGameFinish;

            // Both result panels stay hidden until OnFinishLevel shows one of them.
            View.PanelGameDefeat.gameObject.SetActive(false);
            View.PanelGameFinish.gameObject.SetActive(false);

            // The puzzle camera is found by tag and disabled at start. If no object has the tag,
            // the view keeps whatever camera it already holds.
            var pc = GameObject.FindGameObjectWithTag("PuzzleCamera");
            if (pc != null)
            {
                View.PuzzleCamera = pc.GetComponent<Camera>();

                if (View.PuzzleCamera != null)
                    View.PuzzleCamera.enabled = false;
            }

			SoundManager.StopMusicImmediately();
        }

        #region input

        /// <summary>
        /// Static events reach every subscriber, so they are bound only while this component is
        /// enabled and unbound in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            BloomixQuest.Game.Crystal.OnCrystalCollected += OnCrystalCollected;
            BloomixQuest.Game.Actions.ActionCollideWithObsctacle.OnDeductCrystals += DeductCrystals;
        }

        private void OnDisable()
        {
            BloomixQuest.Game.Crystal.OnCrystalCollected -= OnCrystalCollected;
            BloomixQuest.Game.Actions.ActionCollideWithObsctacle.OnDeductCrystals -= DeductCrystals;
        }

        /// <summary>
        /// When the app goes to the background during a run that is not yet paused, the pause menu
        /// opens. Resume notifications and runs that have not started are ignored.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (!paused)
                return;
            if (!_gameModel.IsGameStarted)
                return;
            if (!_pauseController.IsGamePaused)
                OnBtnGamePauseClick();
                    
        }

        /// <summary>
        /// Pausing adds pauseRect to the ignore list. Unpausing removes it only 10 frames later, so
        /// input in those frames is still ignored. Each true call adds another copy and another
        /// OnPauseCountdown subscription, so true and false calls are meant to alternate.
        /// </summary>
        public void PauseGame(bool pause)
        {
            if (pause)
            {
                _inputController.ignoredRect.Add(pauseRect);
            }
            else
            {
                StartCoroutine(GameUtils.WaitingFrames(10, () =>
                {
                    _inputController.ignoredRect.Remove(pauseRect);
                }
                    ));
            }
            _pauseController.Pause(pause);
            View.PanelInGame.OnPause(pause);

            if (pause)
            {
                // While paused, a start-panel event means resume: OnBtnGameContinueClick shows the
                // start panel, its event reaches OnPauseCountdown, and that calls
                // PauseGame(false), which drops this subscription.
                View.PanelStart.OnStartGameEvent += OnPauseCountdown;
            }
            else
            {
                View.PanelStart.OnStartGameEvent -= OnPauseCountdown;
            }
        }

        public void StartWaitForTap()
        {
			// The start sound is played with spatialBlend 0, which makes it 2D. The handle is kept
			// so that WaitForTap can stop it once play begins.
			startLevelAudio = SoundManager.PlaySFX("LevelStart");
			if (startLevelAudio!=null)
				startLevelAudio.spatialBlend = 0f;
			
            StartCoroutine(WaitForTap());

            var curlvl = AppController.Instance.GetCurrentGameLevel();

            // Pursuit levels skip this fade.
            if (curlvl.Type != LevelType.Pursuit)
            {
                Color targetColor = Color.black;
                targetColor.a = 0;
                TweenParms fadeParams =
                   new TweenParms().Prop("color", targetColor).Delay(0);
                if (View.fadeTexture != null) HOTween.To(View.fadeTexture, 3.2f, fadeParams);
            }
        }

		AudioSource startLevelAudio;

        /// <summary>
        /// Waits at least one second, then polls each frame until IsGameStarted is set. Collect and
        /// Endless share one init, and level types not listed in the switch get none. The in-game
        /// panel and the level timer start only after the init has run.
        /// </summary>
        private IEnumerator WaitForTap()
        {
            yield return new WaitForSeconds(1f);

            while (!_gameModel.IsGameStarted)
                yield return null;

			if (startLevelAudio!=null)
				startLevelAudio.Stop();
			
			// Starts the connection audio keyed by the active scene's name.
			SoundManager.PlayConnection(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			
            View.PanelStart.gameObject.SetActive(false);

            _inputController.SwipeBlocked = false;
			_inputController.TapBlocked = false;

            switch (AppController.Instance.GetCurrentGameLevel().Type)
            {
                case LevelType.Collect:
                    InitCollectLevel();
                    break;
                case LevelType.Endless:
                    InitCollectLevel();
                    break;
                case LevelType.Pursuit:
                    InitPursuitLevel();
                    break;
                case LevelType.BossBattle:
                    InitBossBattleLevel();
                    break;
            }

            View.PanelInGame.gameObject.SetActive(true);

            GameTimeUtility.Instance.StartLevelTimer();
        }

        /// <summary>
        /// Sets the flag that WaitForTap polls and records the level-started achievement for the
        /// current scene.
        /// </summary>
        public void OnGameStarted()
        {
            _gameModel.IsGameStarted = true;
            AchievmentsManager.CheckLevelStartedAchievment(AppController.Instance.GetCurrentGameLevel().Scene);

            View.PanelStart.OnStartGameEvent -= OnGameStarted;
        }

        #endregion

        #region init level
        private void InitCollectLevel() 
        {
            _inputController.SwipeBlocked = false;

            _playerController.InitializePlayerInput();
            _playerController.Run();

			// The flight bar's grandparent holds the bar UI. It is shown here and hidden again in
			// OnFinishLevel.
			View.FlightBar.transform.parent.transform.parent.gameObject.SetActive(true);
        }

        private void InitPursuitLevel()
        {
            _inputController.SwipeBlocked = false;
            _playerController.InitializePlayerInput();
            _playerController.Run();

            // Pursuit levels get the flight trail raised 0.5 units and the wing sparkles, but not
            // the flight bar container.
            _playerController.View.FlightTrail.transform.localPosition = Vector3.up * .5f;
            _playerController.View.FlightTrail.enabled = true;

            _playerController.View.Builder.EWingsSparklesStayLeft.Play();
            _playerController.View.Builder.EWingsSparklesStayRight.Play();
        }

        private void InitBossBattleLevel()
        {
            BossBattleFacade.Instance.Controller.OnGameStarted();
        }

        #endregion

        
        #region updaters
        private void Update()
        {
            // Boss battles keep their own LevelTime, so only other level types copy it from the
            // timer.
            if (_currentLevelType != LevelType.BossBattle)
                _gameModel.LevelTime = GameTimeUtility.Instance.GetLevelTimeInSeconds();

            // The bar scales only on x, capped at 1. For example, a value of 1.2 draws as a full
            // bar.
            View.FlightBar.scale = new Vector3(Mathf.Min(flightBarValue, 1.0f), 1f, 1f);

            View.PanelInGame.UpdateUI(_gameModel);

            // Escape toggles between pause and continue only during a run that has started and not
            // finished.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!_gameModel.IsGameStarted || _gameModel.IsGameFinished)
                    return;

                if (!_pauseController.IsGamePaused)
                    OnBtnGamePauseClick();
                else
                    OnBtnGameContinueClick();
            }
        }

        /// <summary>
        /// Pushes the current model into the defeat, finish and pause panels.
        /// </summary>
        public void UpdateUI()
        {
            _panelDefeatBehaviour.ApplyModel(_gameModel);
            _panelFinishBehaviour.UpdateUI(_gameModel);
            View.PanelGamePause.ApplyModel(_gameModel);
        }

        /// <summary>
        /// Each call adds 1/price, where price is the flight crystal price at the player's shop
        /// level. With a price of 20 a crystal adds 0.05, so 20 crystals fill the bar. A price of 0
        /// gives float infinity, which Update still draws as 1.
        /// </summary>
        public void AjustFlightBar()
        {
			flightBarValue += 1f/GameConfiguration.Instance.PowerUpsConfigManager.GetTransformationFlightCrystalPrice(AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).Level);

            // The wings animation starts at 0.98, just below the 0.99 that OnBtnFlyClick requires.
            if (flightBarValue >= 0.98f && View.PanelInGame != null)
                View.PanelInGame.View.PlayWingsAnimation();
        }
        #endregion


        /// <summary>
        /// Clears IsGameFinished, hides the pause panel and shows the start panel. The game stays
        /// paused until that panel's event reaches OnPauseCountdown.
        /// </summary>
        public void OnBtnGameContinueClick()
        {
			_gameModel.IsGameFinished = false;

            View.PanelGamePause.gameObject.SetActive(false);
            View.PanelStart.gameObject.SetActive(true);
        }

        /// <summary>
        /// Restores the tutorial and in-game panels, then unpauses.
        /// </summary>
        private void OnPauseCountdown()
        {
            if (View.PanelGameTutorial != null)
                View.PanelGameTutorial.gameObject.SetActive(true);
            View.PanelInGame.gameObject.SetActive(true);

            PauseGame(false);
        }

        public void OnBtnBackToMainMenu()
        {
            PopupConfirmView popup = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
            popup.Show("quittomain_popup", () =>
            {
                LoadMainMenu();
            });
        }

        /// <summary>
        /// Unpauses and resets timeScale before the scene changes, and clamps negative gold to 0.
        /// </summary>
        private void LoadMainMenu()
        {
            PauseGame(false);
            Time.timeScale = 1.0f;

            if (AppController.Instance.Model.Wallet.Gold < 0)
                AppController.Instance.Model.Wallet.Gold = 0; 
            SceneLoader.LoadScene(typeof(MainSceneController), false, false);
        }

        /// <summary>
        /// After confirmation this does the same cleanup as LoadMainMenu, then reloads the current
        /// level's scene.
        /// </summary>
        public void OnBtnGameRestart()
        {
            PopupConfirmView popup = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
            popup.Show("restartlvl_pop_up", () => 
            {
                PauseGame(false);
                Time.timeScale = 1.0f;

                if (AppController.Instance.Model.Wallet.Gold < 0)
                    AppController.Instance.Model.Wallet.Gold = 0;

                SceneLoader.LoadScene(AppController.Instance.GetCurrentGameLevel().Scene, false, false);
            });
        }

        /// <summary>
        /// Does nothing after the run has finished. Otherwise it hides the tutorial and in-game
        /// panels, shows the pause panel with fresh model data, and pauses.
        /// </summary>
        public void OnBtnGamePauseClick()
        {
            if (_gameModel.IsGameFinished)
                return;

            if (View.PanelGameTutorial != null)
                View.PanelGameTutorial.gameObject.SetActive(false);

            View.PanelGamePause.gameObject.SetActive(true);
            View.PanelGamePause.ApplyModel(_gameModel);
            View.PanelInGame.gameObject.SetActive(false);

            PauseGame(true);
        }

        /// <summary>
        /// Loads the scene of the level whose Order equals LevelItem.Current.
        /// </summary>
        public void OnBtnNextLevelClick()
        {
            var currentLevelItem = AppController.Instance.Model.Levels.Find(level => level.Order == LevelItem.Current);
            PauseGame(false);

            SceneLoader.LoadScene(currentLevelItem.Scene, true, false);
        }

        public void OnContinueAfterDefeat()
        {
            // Continuing needs wallet gold of at least the absolute crystal count. For example, 10
            // gold against a count of -15 needs 15, so the call returns without doing anything.
            if (AppController.Instance.Model.Wallet.Gold < System.Math.Abs(_gameModel.HonestlyCrystalsCollected))
                return;

            _gameModel.IsGameFinished = false;

            View.PanelGameDefeat.gameObject.SetActive(false);

            View.PanelInGame.gameObject.SetActive(true);

            PauseGame(false);
        }

        #region flight
        /// <summary>
        /// DoubleTap is raised after every flight that OnBtnFlyClick starts.
        /// </summary>
        public delegate void _DoubleTapHandler();
        public _DoubleTapHandler DoubleTap;

        public void OnBtnFlyClick()
        {
            // The level whose scene is named "EndlessLevel01" never allows flight.
            if (AppController.Instance.GetCurrentGameLevel().Scene.Name.CompareTo("EndlessLevel01") == 0)
                return;
            
            if (_playerController.Model.IsCollide || _playerController.Model.IsFlight || _playerController.Model.IsPuzzleMode || _inputController.TapBlocked)
                if(!forceFlightAllowed)
                    return;
            forceFlightAllowed = false;
            
            if (flightBarValue < 0.99f)
                return;

            if (View.PanelInGame != null)
                View.PanelInGame.View.StopWingsAnimation();

            // Starting flight sets the bar to exactly 1, then tweens it to 0 over the power-up's
            // duration at the current shop level. OnCrystalCollected skips AjustFlightBar during
            // flight, so the drain is not topped up.
            _playerController.Flight();
            flightBarValue = 1.0f;

            flightTween = null;
            var flightBarValueParams = new TweenParms()
                .Prop("flightBarValue", 0);
            flightTween = HOTween.To(this, GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.TransformFlight, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).Level).durationTime, flightBarValueParams);
            if (DoubleTap != null)
                DoubleTap();
        }

        /// <summary>
        /// Pauses or resumes the drain tween. It does nothing before the first flight.
        /// </summary>
        public void FlightBarPause(bool pause)
        {
            if (flightTween != null)
            {
                if (pause)
                    flightTween.Pause();
                else
                    flightTween.Play();
            }
        }

		/// <summary>
		/// Kills the drain tween. DeductCrystals(0) leaves the crystal count unchanged but resets
		/// the bar to 0, stops the wings animation and reruns the negative-gold check.
		/// </summary>
		public void BreakFlight()
		{
			if (flightTween != null)
			{
                flightTween.Kill();
            }

            DeductCrystals(0);
		}

        private Tweener flightTween;

        /// <summary>
        /// The double-tap input routes to the same checks as the fly button.
        /// </summary>
        public void OnBtnDoubleToFly()
        {
            OnBtnFlyClick();
        }

        #endregion

        /// <summary>
        /// Raised by OnPuzzleCallBack with the puzzle's result, when it is set.
        /// </summary>
        public GameUtils.CallBackWithboolParameter puzzleCallBack;

        #region game events

        public void OnFinishLevel()
        {
			// The music stops at once, and the level-end sound plays 0.3 s later as a 2D sound.
			SoundManager.StopMusicImmediately();

			HOTweenUtility.TweenTimer(0.3f, () =>
				{
					AudioSource audio = SoundManager.PlaySFX("LevelEnd");
					if (audio!=null)
						audio.spatialBlend = 0f;
				});
            // Only the steps up to scheduling the coroutine are inside the try. The delayed
            // callback runs later and outside it, so its exceptions are not logged here.
            try
            {
                _gameModel.IsGameFinished = true;

                LevelProperties levelProps = GameConfiguration.Instance.LevelsConfigurationManager.GetLevelProperties(AppController.Instance.GetCurrentGameLevel().Scene.Name);

                GameTimeUtility.Instance.PauseLevelTimer();

                // Only a positive count is credited to the wallet. DeductCrystals has already
                // moved any shortfall into the wallet and reset the count to 0.
                if (_gameModel.HonestlyCrystalsCollected > 0)
                    AppController.Instance.Model.Wallet.Gold += _gameModel.HonestlyCrystalsCollected;
                
                // find active bonus and stop it
                _playerController.View.BonusController.DeactivateActiveBonus();
        
                _playerController.Finish();

                // Swipes and taps are blocked so that the finished player cannot be steered.
                _inputController.SwipeBlocked = true;
				_inputController.TapBlocked = true;

                _cameraController.TurnWindEffect(false);
                _cameraController.View.CameraAnimator.SetTrigger("finishWin");

				View.FlightBar.transform.parent.transform.parent.gameObject.SetActive(false);

                // After 3.5 s the game pauses and the quest count decides the panel. For example,
                // 2 collected against 3 needed shows the defeat panel. The boss-defeated
                // achievement check runs in both cases.
                StartCoroutine(GameUtils.Waiting(3.5f, () =>
                        {
                            PauseGame(true);
                        if (_gameModel.QuestObjectsCollected >= levelProps.questObjectsNeeded)
                        {
                            _panelFinishBehaviour.UpdateUI(_gameModel);
                            View.PanelGameFinish.gameObject.SetActive(true);
                        }
                        else
                        {
                            _panelDefeatBehaviour.ApplyModel(_gameModel);
                            View.PanelGameDefeat.gameObject.SetActive(true);
                        }
                            AchievmentsManager.CheckBossDefeatedAchievment(AppController.Instance.GetCurrentGameLevel().Scene);

                        View.PanelInGame.gameObject.SetActive(false);
                    }
                ));
            }
            catch (System.Exception ex)
            {
                Debug.LogError("GameController::OnFinishLevel Exceptions " + ex.ToString());
            }
        }

        private void OnBtnRefillCrystals()
        {
            PauseGame(true);
            HideInGamePanel(true);
        }

		public void HideInGamePanel(bool hide)
		{
			View.PanelInGame.gameObject.SetActive(!hide);
		}

        /// <summary>
        /// Both counters grow by the price, which defaults to 1. Only HonestlyCrystalsCollected is
        /// reduced by deductions, and the flight bar grows only while the player is not flying.
        /// </summary>
        public void OnCrystalCollected(int crystalPrice = 1)
        {
            _gameModel.HonestlyCrystalsCollected += crystalPrice;
            _gameModel.CommonCrystalsCollected += crystalPrice;

            View.PanelInGame.View.ShowTopCrystals(_gameModel.HonestlyCrystalsCollected);

            if (!_playerController.Model.IsFlight)
                AjustFlightBar();
        }

        public void OnQuestObjectCollected()
        {
			AudioSource audio = SoundManager.PlaySFX("take_quest_thing_00");
			if (audio!=null)
				audio.spatialBlend = 0f;
			
            // OnFinishLevel compares this count against the level's questObjectsNeeded.
            _gameModel.QuestObjectsCollected++;
            View.PanelInGame.View.ShowQuestItem(_gameModel.QuestObjectsCollected);
        }

        /// <summary>
        /// Called by the collision deduction event. For example, a count of 5 with a deduction of 8
        /// gives -3, which the panel shows, then 3 is taken from wallet gold and the count becomes
        /// 0. The flight bar always resets to 0.
        /// </summary>
        public void DeductCrystals(int crystalAmount)
        {
            _gameModel.HonestlyCrystalsCollected -= crystalAmount;

            View.PanelInGame.View.ShowTopCrystals(_gameModel.HonestlyCrystalsCollected);
            if (_gameModel.HonestlyCrystalsCollected < 0)
            {
                AppController.Instance.Model.Wallet.Gold += _gameModel.HonestlyCrystalsCollected;
                _gameModel.HonestlyCrystalsCollected = 0;
            }

            flightBarValue = 0f;

            if (View.PanelInGame != null)
                View.PanelInGame.View.StopWingsAnimation();

            // If the wallet went negative, for example 2 gold minus 3 leaves -1, the run ends:
            // gold is set to 0, the in-game panel is hidden, swipes are blocked, and after 1 s the
            // continue popup is shown and the game is paused.
            if (AppController.Instance.Model.Wallet.Gold < 0)
            {
                _gameModel.IsGameFinished = true;

                AppController.Instance.Model.Wallet.Gold = 0;
                View.PanelInGame.gameObject.SetActive(false);

				_inputController.SwipeBlocked = true;

                StartCoroutine(GameUtils.Waiting(1.0f, () =>
                {
                    PopupContinueView popupContinue = PopupManager.Instance.GetRegisteredPopup<PopupContinueView>();
                    popupContinue.gameObject.SetActive(true);
                    popupContinue.ApplyModel(_gameModel);
                    PauseGame(true);     
                }));
            }
        }

        public void OnPuzzleCallBack(bool param)
        {
            if (puzzleCallBack != null)
                puzzleCallBack(param);
        }

        #endregion


        #region cutscene

        /// <summary>
        /// Every assignment through IsCutSceneWork calls UpdateCutScene at once. The cutscene panel
        /// and the start panel are never shown together.
        /// </summary>
        [SerializeField]
        private bool _isCutSceneWork = false;
        public bool IsCutSceneWork
        {
            get { return _isCutSceneWork; }
            set
            {
                _isCutSceneWork = value;
                UpdateCutScene();
            }
        }

        private void UpdateCutScene()
        {
            View.PanelCutScene.SetActive(_isCutSceneWork);
            View.PanelStart.gameObject.SetActive(!_isCutSceneWork);
        }

        #endregion
    }
}
