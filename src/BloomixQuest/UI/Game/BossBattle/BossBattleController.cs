/*
 * Runs one boss battle scene. It owns the battle model, listens to swipe input and reacts to model
 * state changes by starting the puzzle, the win flow or the defeat flow. The model reports each
 * notifying change back through OnObjectChanged, which switches on CurrentState, so most flow
 * control happens by assigning CurrentState rather than by direct calls. Swipes move the player
 * between the moving manager's left and right points, or dodge bats in the mini game, and the
 * current tutorial tip filters them. Pausing always goes through PauseGame, which keeps the model
 * flag, the level timer, the shared PauseController and the tutorial panel in step.
 */
using ExpectedAction = BossBattle.PanelTutorial.ExpectedAction;
namespace BloomixQuest.UI.Game.BossBattle
{
    using System;
    using System.Collections.Generic;
    using App;
    using CytaVan.Core;
    using CytaVan.Domain.Observer;
    using CytaVan.Game;
    using CytaVan.UI;
    using Configuration;
    using Constants;
    using Game;
    using BloomixQuest.Game.BossBattle;
    using Scene;
    using Scene.Game;
    using BloomixQuest.WeeklyMissions;
    using UI.Popup;
    using UnityEngine;
    using Object = UnityEngine.Object;
    using Domain.Game.UI;

    /// <summary>
    /// Implements IObserver so that the model it creates calls OnObjectChanged after each notifying
    /// setter.
    /// </summary>
    public class BossBattleController : BaseGameController, IObserver
    {
        [SerializeField]
        private BossBattleView _view;

        private BossBattleModel _model;
        private PauseController _pauseController;
        /// <summary>
        /// Holds every crystal spawned by GenerateCrystals, so that ClearCrystalPool can destroy
        /// those still alive when the level is won or lost; quest items are never added here.
        /// </summary>
        private List<CrystalBB> _crystalsPool = new List<CrystalBB>();
        private List<Bat> _bats = new List<Bat>();
        /// <summary>
        /// Set when a swipe move starts and cleared by MoveTo's completion callback; while it is
        /// set, further movement swipes are ignored, so moves never overlap.
        /// </summary>
        private bool _isPlayerMoving;
        private int _batsCount;
        /// <summary>
        /// Counts movement swipes in both directions made during Tutorial_Swipe; the third one ends
        /// the tutorial.
        /// </summary>
        private int _tutorialSwipesCount;

        public BossBattleView View
        {
            get { return _view; }
        }

        public BossBattleModel Model
        {
            // The model is created lazily so other components can reach it before Start runs;
            // Start performs the same check, so whichever runs first creates it and the controller
            // is registered once.
            get
            {
                if (_model == null)
                {
                    _model = new BossBattleModel();
                    _model.AddObserver(this);
                }

                return _model;
            }
        }

        /// <summary>
        /// Handlers are attached while the controller is enabled and detached in OnDisable, so
        /// re-enabling it does not subscribe them twice.
        /// </summary>
        private void OnEnable()
        {
            _view.InputController.OnSwipeRight += OnSwipeRight;
            _view.InputController.OnSwipeLeft += OnSwipeLeft;
        }

        private void OnDisable()
        {
            _view.InputController.OnSwipeRight -= OnSwipeRight;
            _view.InputController.OnSwipeLeft -= OnSwipeLeft;
        }

        private void Start()
        {
            // The in-game panel stays hidden until play; OnContinueAfterDefeat and
            // OnBtnGameContinue switch it back on.
            _view.HUDView.PanelInGame.gameObject.SetActive(false);

            if (_model == null)
            {
                _model = new BossBattleModel();
                _model.AddObserver(this);
            }

            _view.Player.SetModel(_model);
            _view.Boss.SetModel(_model);

            // Needs an object with the pause controller tag in the scene; PauseGame and
            // OnApplicationPause rely on this reference.
            _pauseController = GameObject.FindGameObjectWithTag(GameConstants.pauseControllerTag).GetComponent<PauseController>();

            if (_view.CutSceneBegin != null)
            {
                _view.CutSceneBegin.SetActive(true);
            }
        }

        /// <summary>
        /// When the app goes to the background mid-battle, opens the pause panel so the player
        /// returns to a paused battle; nothing happens on resume, before the game starts or when
        /// already paused.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                return;
            }

            if (!_model.IsGameStarted)
            {
                return;
            }

            if (!_pauseController.IsGamePaused)
            {
                OnBtnGamePauseClick();
            }
        }

        /// <summary>
        /// Applies the mission's transformation to the player. The ch_03_lvl_06 scene overrides it
        /// with Bloomix and skips the flight trail and wing sparkles that every other scene turns
        /// on.
        /// </summary>
        public void OnSirenixTransformationEvent()
        {
      		_view.Player.PlayerController.View.Builder.SetTransformation(MonoSingleton<AppController>.Instance.Model.MissionSetting.Transformation.Type);

      		if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Scene == typeof(ch_03_lvl_06))
      		{
      			_view.Player.PlayerController.View.Builder.SetTransformation(TransformType.Bloomix);
      		}
      		else
      		{
      			_view.Player.PlayerController.View.FlightTrail.transform.localPosition = Vector3.up*0.5f;
      			_view.Player.PlayerController.View.FlightTrail.enabled = true;
      			_view.Player.PlayerController.View.Builder.EWingsSparklesStayLeft.Play();
      			_view.Player.PlayerController.View.Builder.EWingsSparklesStayRight.Play();
      		}
        }

        /// <summary>
        /// The older chapter 4 opener (CutScene_4_9_0) hands over with this message instead of
        /// starting the HUD's wait for the start tap itself, as the newer openers do.
        /// </summary>
        private void OnCutSceneEndEvent()
        {
            FindObjectOfType<GameController>().View.CampaignHUDController.StartWaitForTap();
        }

        public void TransformToRegal()
        {
            _view.Player.PlayerController.View.Builder.SetSuit(SuitType.Regal, LevelType.Collect);
        }

        /// <summary>
        /// The Caterpillar boss enters the swipe tutorial, and swipes are unblocked only in the
        /// other branch. Setting Start makes the model notify with Start and then hold Play.
        /// </summary>
        public void OnGameStarted()
        {
            _model.IsGameStarted = true;
            BossBattleFacade.Instance.Controller.View.HUDView.BossBattleAttackCollider.SetActive(true);
            _view.HUDView.PanelStart.gameObject.SetActive(false);
            _view.InputController.TapBlocked = false;

            if (_view.BossBattleType == BossBattleType.Caterpillar)
            {
                _model.CurrentState = BossBattleModel.State.Tutorial_Swipe;
            }
            else
            {
                _model.CurrentState = BossBattleModel.State.Start;
                _view.InputController.SwipeBlocked = false;
            }
        }

        private void OnDestroy()
        {
            _model.RemoveObserver(this);
        }

        private void Update()
        {
            // Scales the HP bar on x by current HP over maximum HP, clamped to 0..1. For example,
            // 30 of 120 HP gives 0.25, and negative HP shows as an empty bar.
            _view.HUDView.BossHPFill.scale = new Vector3(Mathf.Clamp((float)_view.Boss.HP / (float)View.Boss.bossHP, 0, 1), 1, 1);
            _view.HUDView.PanelInGame.UpdateUI(_model);

            if (_model.CurrentState == BossBattleModel.State.Rest ||
                _model.CurrentState == BossBattleModel.State.Play)
            {
                // Level time is copied only while fighting or resting. Each assignment notifies
                // observers, so OnObjectChanged runs on every such frame.
                _model.LevelTime = GameTimeUtility.Instance.GetLevelTimeInSeconds();
            }

            // Escape toggles pause only in Rest or Play, so it never pauses over the tutorial, the
            // puzzle, the mini game or the end screens.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (_model.CurrentState != BossBattleModel.State.Rest &&
                    _model.CurrentState != BossBattleModel.State.Play)
                {
                    return;
                }

                if (_model.IsPaused)
                {
                    OnBtnGameContinue();
                }
                else
                {
                    OnBtnGamePauseClick();
                }
            }
        }

        /// <summary>
        /// Keeps the model flag, the level timer, the shared PauseController and the tutorial panel
        /// in agreement; the tutorial panel is hidden while paused and shown again on resume.
        /// </summary>
        public void PauseGame(bool pause)
        {
            _model.IsPaused = pause;

            if (_model.IsPaused)
            {
                GameTimeUtility.Instance.PauseLevelTimer();
            }
            else
            {
                GameTimeUtility.Instance.ResumeLevelTimer();
            }

            _pauseController.Pause(_model.IsPaused);

            if (_view.Tutorial != null)
            {
                _view.Tutorial.gameObject.SetActive(!_model.IsPaused);
            }
        }

        private void OnSwipeRight()
        {
            // While a tip is showing, only the swipe the tip asks for gets through; a tip
            // expecting a left swipe blocks this handler entirely.
            if (_view.CurrentTip != null &&
                _view.CurrentTip.Action != ExpectedAction.SwipeRight &&
                _view.CurrentTip.Action != ExpectedAction.SwipeHorizontal)
            {
                return;
            }

            // No movement happens during the boss puzzle, while the model blocks input or while
            // resting.
            if (_model.CurrentState == BossBattleModel.State.Puzzle ||
                _model.IsInputBlocked ||
                _model.CurrentState == BossBattleModel.State.Rest)
            {
                return;
            }

            // In the mini game a swipe dodges a bat toward that side instead of moving the player.
            if (_model.CurrentState == BossBattleModel.State.MiniGame)
            {
                _view.Player.AvoidBatAttack(true);
                return;
            }

            if (_isPlayerMoving)
            {
                return;
            }

            _isPlayerMoving = true;
            _view.Player.PlaySwipeAnimation(true);
            // The completion callback clears the moving flag, so the next swipe is accepted only
            // after the player arrives.
            _view.Player.MoveTo(_view.MovingManager.GetRightTransform().position, () => _isPlayerMoving = false);

            // The counter rises at once, but it is checked in the delayed callback. After the
            // second swipe the callback sees 2 and shows tip3 again; after the third it sees 3 and
            // switches the battle to Play.
            if (_model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
            {
                _tutorialSwipesCount++;
                HOTweenUtility.TweenTimer(1.0f, 1, delegate
                {
                    if (_tutorialSwipesCount < 3)
                    {
                        BossBattleFacade.Instance.Controller.View.ShowTip("tip3", string.Empty, Vector3.zero,
                                ExpectedAction.SwipeHorizontal);
                    }
                    else
                    {
                        _model.CurrentState = BossBattleModel.State.Play;
                    }
                });
            }
        }

        /// <summary>
        /// Mirrors OnSwipeRight for the left point and shares the tutorial counter, so any three
        /// swipes, in either direction, end the tutorial.
        /// </summary>
        private void OnSwipeLeft()
        {
            if (_view.CurrentTip != null &&
                _view.CurrentTip.Action != ExpectedAction.SwipeLeft &&
                _view.CurrentTip.Action != ExpectedAction.SwipeHorizontal)
            {
                return;
            }

            if (_model.CurrentState == BossBattleModel.State.Puzzle ||
                _model.IsInputBlocked ||
                _model.CurrentState == BossBattleModel.State.Rest)
            {
                return;
            }

            if (_model.CurrentState == BossBattleModel.State.MiniGame)
            {
                _view.Player.AvoidBatAttack(false);
                return;
            }

            if (_isPlayerMoving)
            {
                return;
            }

            _isPlayerMoving = true;
            _view.Player.PlaySwipeAnimation(false);
            _view.Player.MoveTo(_view.MovingManager.GetLeftTransform().position, () => _isPlayerMoving = false);

            if (_model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
            {
                _tutorialSwipesCount++;
                HOTweenUtility.TweenTimer(1.0f, 1, delegate
                {
                    if (_tutorialSwipesCount < 3)
                    {
                        BossBattleFacade.Instance.Controller.View.ShowTip("tip3", string.Empty, Vector3.zero,
                                ExpectedAction.SwipeHorizontal);
                    }
                    else
                    {
                        _model.CurrentState = BossBattleModel.State.Play;
                    }
                });
            }
        }

        /// <summary>
        /// Does nothing during the tap tutorial. Otherwise each crystal is spawned at the boss
        /// object, parented to the boss and pooled before it starts along its path.
        /// </summary>
        public void GenerateCrystals(int count)
        {
            if (_model.CurrentState == BossBattleModel.State.Tutorial_Tap)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                var crystal = (Instantiate(_view.CrystalPrefab, _view.Boss.BossObject.position, Quaternion.identity) as GameObject).GetComponent<CrystalBB>();
                crystal.transform.parent = _view.Boss.transform;
                _crystalsPool.Add(crystal);
                // The path name is GetPathNumber's result as text. Integer
                // UnityEngine.Random.Range excludes its upper bound, so the second argument is 5,
                // 6 or 7.
                crystal.MoveTo(this.GetPathNumber().ToString(), UnityEngine.Random.Range(5, 8), iTween.EaseType.easeInQuad);
            }
        }

        /// <summary>
        /// Spawns one quest item under the boss and sends it along a random path; it is not pooled,
        /// so ClearCrystalPool leaves it alone.
        /// </summary>
        public void GenerateQuestObject()
        {
            var item = GameObjectUtils.Instantiate(_view.QuestObjectPrefabs[UnityEngine.Random.Range(0, _view.QuestObjectPrefabs.Length - 1)],
                _view.Boss.transform).GetComponent<QuestItem>();

            item.MoveTo(this.GetPathNumber().ToString(), UnityEngine.Random.Range(5, 8), iTween.EaseType.easeOutExpo);
        }

        /// <summary>
        /// Integer Range excludes its maximum, so the path is 1 to 7 for BigBoiler and 1 to 9 for
        /// the other bosses. A FireHydra reporting IsFireHydraLow adds 10, so a roll of 4 becomes
        /// path 14.
        /// </summary>
        private int GetPathNumber()
        {
            var value = UnityEngine.Random.Range(1, _view.BossBattleType == BossBattleType.BigBoiler ? 8 : 10);

            if (_view.BossBattleType == BossBattleType.FireHydra && (_view.Boss as BBFireHydra).IsFireHydraLow)
            {
                value += 10;
            }

            return value;
        }

        /// <summary>
        /// Ignored while paused or while the model blocks input; otherwise the tutorial panel
        /// learns that the arrow was tapped, and then the player attacks.
        /// </summary>
        public void OnPlayerAttackClick()
        {
            if (_model.IsPaused ||
                _model.IsInputBlocked)
            {
                return;
            }

            _view.HUDView.PanelGameTutorial.View.OnArrowTapped();
            MonoLog.Log(MonoLog.Channel.Boss, "OnPlayerAttackClick tapped");
            _view.Player.Attack();
        }

        /// <summary>
        /// OnLevelFinished calls this directly when no win cutscene is assigned. It acts only in
        /// Completed: after a two-second wait it shows the win popup, checks the boss achievement
        /// and pauses.
        /// </summary>
        private void OnCutSceneWinEndEvent()
        {
            if (_model.CurrentState == BossBattleModel.State.Completed)
            {
                StartCoroutine(CytaVan.GameUtils.Waiting(2.0f, delegate
                {
                    _view.ShowWinPopUp();
                    AchievmentsManager.CheckBossDefeatedAchievment(MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Scene);
                    PauseGame(true);
                }));
            }
        }

        /// <summary>
        /// Returns at once if the battle is already Defeated. The win popup waits for the cutscene
        /// or for OnCutSceneWinEndEvent's delay, while bullets, crystals, swipes and the level
        /// timer stop right away.
        /// </summary>
        private void OnLevelFinished()
        {
            if (_model.CurrentState == BossBattleModel.State.Defeated)
            {
                return;
            }

            if (_view.CutSceneWin != null)
            {
                _view.CutSceneWin.SetActive(true);
            }
            else
            {
                OnCutSceneWinEndEvent();
            }

            _view.Boss.DestroyAllBullets();

            // Only a positive crystal total is paid into the wallet; a total of zero or less
            // leaves gold unchanged.
            if (_model.HonestlyCrystalsCollected > 0)
            {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += _model.HonestlyCrystalsCollected;
            }

            // IsGameFinished is set before the finish panel reads the model.
            _model.IsGameFinished = true;
            _view.FinishBehaviour.UpdateUI(_model);
            ClearCrystalPool();
            _view.InputController.SwipeBlocked = true;
            GameTimeUtility.Instance.PauseLevelTimer();
            // Reports the beaten boss to weekly missions by the name of the current level's scene
            // type.
            DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.BeatMonster(MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Scene.Name);
        }

        /// <summary>
        /// Skipped if the battle is already Completed. The popup waits five seconds, or one second
        /// when the defeat came from the mini game, but input and the in-game panel are cut off
        /// immediately.
        /// </summary>
        private void OnLevelDefeated()
        {
            if (_model.CurrentState == BossBattleModel.State.Completed)
            {
                return;
            }

            float seconds = 5.0f;

            if (_model.PreviousState == BossBattleModel.State.MiniGame)
            {
                seconds = 1.0f;
            }

            _view.Boss.DestroyAllBullets();

            StartCoroutine(CytaVan.GameUtils.Waiting(seconds, delegate
            {
                // The popup receives the absolute crystal total, so -7 is passed as 7.
                _view.ShowDefeatPopUp(Math.Abs(_model.HonestlyCrystalsCollected));
                _view.DefeatBehaviour.ApplyModel(_model);
                PauseGame(true);
            }));

            ClearCrystalPool();
            _view.TurnUI(false);
            _view.InputController.SwipeBlocked = true;
            _view.InputController.TapBlocked = true;
            GameTimeUtility.Instance.PauseLevelTimer();
        }

        /// <summary>
        /// Destroys each pooled crystal still alive; entries whose objects are already destroyed
        /// compare equal to null in Unity and are skipped.
        /// </summary>
        private void ClearCrystalPool()
        {
            for (int i = 0; i < _crystalsPool.Count; i++)
            {
                if (_crystalsPool[i] != null)
                {
                    Destroy(_crystalsPool[i].gameObject);
                }
            }
        }

        /// <summary>
        /// Blocks swipes and opens the puzzle over the boss; the view ignores the call while it
        /// already holds a puzzle.
        /// </summary>
        private void OnBossPuzzleActivated()
        {
            _view.InputController.SwipeBlocked = true;
            _view.ShowBossPuzzle(_view.Boss.BossObject.position, () => OnPuzzleSuccess(), () => OnPuzzleFail());
        }

        /// <summary>
        /// Solving the puzzle sets the bat count to 3 and triggers the player's super attack,
        /// without changing state here.
        /// </summary>
        private void OnPuzzleSuccess()
        {
            _batsCount = 3;
            _view.Player.SuperAttack();
        }

        /// <summary>
        /// A failure counts only while still in Puzzle; it sets the bat count to 5 and moves the
        /// model to MiniGameStarted.
        /// </summary>
        private void OnPuzzleFail()
        {
            if (_model.CurrentState != BossBattleModel.State.Puzzle)
            {
                return;
            }

            _batsCount = 5;
            _model.CurrentState = BossBattleModel.State.MiniGameStarted;
        }

        private void UpdateUI()
        {
            if (_model.CurrentState == BossBattleModel.State.Completed ||
                _model.CurrentState == BossBattleModel.State.Defeated)
            {
                return;
            }
        }

        /// <summary>
        /// Counters and level time also notify. So whenever any notifying value changes while the
        /// state is Completed, Defeated or Puzzle, the matching handler runs again. The in-game
        /// panel is refreshed on every notification.
        /// </summary>
        public void OnObjectChanged(object observable)
        {
            BossBattleModel model = (BossBattleModel)observable;

            switch (model.CurrentState)
            {
                case BossBattleModel.State.Completed:
                    {
                        OnLevelFinished();
                        break;
                    }
                case BossBattleModel.State.Defeated:
                    {
                        OnLevelDefeated();
                        break;
                    }
                case BossBattleModel.State.Puzzle:
                    {
                        OnBossPuzzleActivated();
                        break;
                    }
            }

            BossBattleFacade.Instance.Controller.View.HUDView.PanelInGame.UpdateUI(model);
        }

        private void OnBtnContinueClick()
        {
            PauseGame(false);
            SceneLoader.LoadScene<MainSceneController>();
        }

        /// <summary>
        /// Shows the pause panel, hides the in-game panel and fills the pause panel from the model
        /// before pausing.
        /// </summary>
        public void OnBtnGamePauseClick()
        {
            _view.HUDView.PanelGamePause.gameObject.SetActive(true);
            _view.TurnUI(false);
            _view.PauseBehaviour.ApplyModel(_model);
            PauseGame(true);
        }

        public void OnBtnGameContinue()
        {
            _view.HUDView.PanelGamePause.gameObject.SetActive(false);
            _view.TurnUI(true);
            PauseGame(false);
        }

        /// <summary>
        /// Asks for confirmation. On confirm it unpauses, restores a time scale of 1, lifts a
        /// negative gold balance to zero and loads the main scene; cancelling does nothing.
        /// </summary>
        public void OnBtnBackToMainMenu()
        {
            var popupPanel = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
            popupPanel.Show("quittomain_popup",
                delegate
                {
                    PauseGame(false);
                    Time.timeScale = 1.0f;

                    if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold < 0) {
                        MonoSingleton<AppController>.Instance.Model.Wallet.Gold = 0;
                    }

                    SceneLoader.LoadScene<MainSceneController>();
                }, delegate
                {
                });
        }

        /// <summary>
        /// Uses the same confirmation and cleanup as leaving to the main menu, then reloads the
        /// current mission scene through OnRestart.
        /// </summary>
        public void OnBtnGameRestart()
        {
            var popupPanel = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
            popupPanel.Show("restartlvl_pop_up",
                delegate
                {
                    PauseGame(false);
                    Time.timeScale = 1.0f;

                    if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold < 0) {
                        MonoSingleton<AppController>.Instance.Model.Wallet.Gold = 0;
                    }
                    
                    OnRestart();

                }, delegate
                {
                });
        }

        public void OnBtnNextLevelClick()
        {
            PauseGame(false);
            SceneLoader.LoadNextScene();
        }

        private void OnRestart()
        {
            SceneLoader.LoadScene(MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission);
        }

        /// <summary>
        /// Needs gold strictly above the absolute crystal total: with 10 gold and -10 crystals it
        /// returns unchanged. It resumes in MiniGame if the defeat came from there, otherwise in
        /// Start, which the model turns into Play.
        /// </summary>
        public void OnContinueAfterDefeat()
        {
            if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold <= Math.Abs(_model.HonestlyCrystalsCollected))
            {
                return;
            }

            PauseGame(false);

            if (_model.PreviousState == BossBattleModel.State.MiniGame)
            {
                _model.CurrentState = BossBattleModel.State.MiniGame;
            }
            else
            {
                _model.CurrentState = BossBattleModel.State.Start;
            }

            _view.HUDView.PanelGameDefeat.gameObject.SetActive(false);
            _view.HUDView.PanelInGame.gameObject.SetActive(true);
            _view.InputController.SwipeBlocked = false;
            _view.InputController.TapBlocked = false;
        }

        /// <summary>
        /// A negative balance is replaced by the purchase instead of added to, so -20 gold plus 100
        /// gives 100. A negative crystal total resets to 0, and then all four panels are refreshed
        /// from the model.
        /// </summary>
        public void OnPurchaseCoinsSuccess(int amount)
        {
            if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold < 0)
            {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold = amount;
            }
            else
            {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += amount;
            }

            if (_model.HonestlyCrystalsCollected < 0)
            {
                _model.HonestlyCrystalsCollected = 0;
            }

            _view.DefeatBehaviour.ApplyModel(_model);
            _view.FinishBehaviour.UpdateUI(_model);
            _view.PauseBehaviour.ApplyModel(_model);
            _view.HUDView.PanelInGame.UpdateUI(_model);
        }

        public void ShowCollectedQuestObjects()
        {
            _view.HUDView.PanelInGame.View.ShowQuestItem(_model.QuestObjectsCollected);
        }
    }
}
