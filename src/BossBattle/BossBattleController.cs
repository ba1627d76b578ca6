/*
 * Runs one boss fight scene. It builds the model and observes it, then turns the model's changes
 * into HUD updates, popups, input blocking and analytics. Start either plays the opening cutscene
 * or goes straight to OnCutSceneEndEvent, which starts WaitForStart. That coroutine waits until
 * OnGameStarted sets IsGameStarted, then opens the HUD, unblocks input and moves the model into
 * Start or Tutorial_Swipe. Swipes and taps move the player or dodge bats, and every model
 * notification reaches OnObjectChanged, which reacts to Completed, Defeated and Puzzle and then
 * refreshes the labels. Crystal counts combine the session balance with the saved total in
 * GameStatisticNew.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using UnityEngine;
using WellFired;
using Holoville.HOTween;
using CytaVan.Core.DailyMission;
using CytaVan.Game;
using CytaVan.Domain.Observer;


namespace BossBattle
{
	public class BossBattleController : MonoBehaviour, IObserver
	{
		[SerializeField]
		private BossBattleView _view;
		private BossBattleModel _model;
		/// <summary>
		/// Crystals spawned by GenerateCrystals are kept here so ClearCrystalPool can destroy those
		/// still flying when the fight ends; quest items are not added.
		/// </summary>
		private List<CrystalBB> _crystalsPool = new List<CrystalBB>();
		private List<Bat> _bats = new List<Bat>();
		private PauseController _pauseController;
		/// <summary>
		/// True while a swipe-started MoveTo is running; the move's completion callback clears it,
		/// so swipes made during a move are dropped.
		/// </summary>
		private bool _isPlayerMoving;
		private int _batsCount;
		/// <summary>
		/// Counts swipes made in the Tutorial_Swipe state and is never reset here; the third swipe
		/// ends the tutorial.
		/// </summary>
		private int _tutorialSwipesCount;

		public BossBattleView View
		{
			get { return _view; }
		}

		public BossBattleModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// Paired with OnDisable so a disabled controller stops receiving swipes and purchase
		/// events.
		/// </summary>
		void OnEnable()
		{
			_view.InputController.OnSwipeRight += OnSwipeRight;
			_view.InputController.OnSwipeLeft += OnSwipeLeft;
			PurchasingBehaviour.OnPurchaseCoinsSuccessEvent += OnPurchaseCoinsSuccess;
		}

		void OnDisable()
		{
			_view.InputController.OnSwipeRight -= OnSwipeRight;
			_view.InputController.OnSwipeLeft -= OnSwipeLeft;
			PurchasingBehaviour.OnPurchaseCoinsSuccessEvent -= OnPurchaseCoinsSuccess;
		}

		void Awake()
		{

		}

		void Start()
		{
			_view.HUDView.PanelGameTopRight.gameObject.SetActive(false);
			// The model must exist before the player and boss receive it and before any handler
			// that reads _model runs.
			_model = new BossBattleModel();
			_model.AddObserver(this);

			_view.Player.SetModel(_model);
			_view.Boss.SetModel(_model);

			_pauseController = GameObject.FindGameObjectWithTag(GameConstants.pauseControllerTag)
				.GetComponent<PauseController>();

			// Keeps CurrentLevel non-null, since OnLevelFinished and OnSirenixTransformationEvent
			// read it.
			if (GameStatisticNew.Instance.CurrentLevel == null)
			{
				GameStatisticNew.Instance.SetCurrentLevel(new Level());
			}

			// With either cutscene present, OnCutSceneEndEvent is not called from here; only
			// CutSceneBegin is played, and the skip coroutine gets it even when it is null.
			if (_view.CutSceneBegin != null || _view.cutScene_4_9_0 != null)
			{
				if (_view.CutSceneBegin != null)
				{
					_view.CutSceneBegin.Play();
				}
				StartCoroutine(SkipCutScene(_view.CutSceneBegin));
			}
			else
			{
				OnCutSceneEndEvent();
			}

			GameAnalytics.Instance.TrackBossStartFight(Application.loadedLevelName);
		}

        void OnApplicationPause(bool paused)
        {
            MonoLog.LogWarning(MonoLog.Channel.Core, "BossBattleController::OnApplicationPause " + (paused ? "Pause" : "UnPause"));
            // Only going into the background matters: an active, unpaused fight opens the pause
            // panel, and coming back does nothing, so the player has to press continue.
            if (!paused)
                return;
            
            if (!_model.IsGameStarted)
                return;

            if (!_pauseController.IsGamePaused)
            {
                OnBtnGamePauseClick();
            }
        }

		void OnCutSceneEndEvent()
		{
			MonoLog.Log(MonoLog.Channel.BossBattle, "CutScene ended");
			StopCoroutine("SkipCutScene");

			// Makes the fade overlay fully transparent so the HUD shows after the cutscene.
			Color c = Color.black;
			c.a = 0;
			View.HUDView.fadeTexture.color = c;

			_view.HUDView.HUDCamera.gameObject.SetActive(true);
            // Saved total plus the session balance, which can be negative, clamped at 0: a total
            // of 10 with a balance of -15 shows 0.
            _view.HUDView.LblCrystalCount.text = ((int)GameStatisticNew.Instance.TotalCrystals + (int)_model.HonestlyCrystalsCollected >= 0 ? (int)GameStatisticNew.Instance.TotalCrystals + (int)_model.HonestlyCrystalsCollected : 0).ToString();
			StartCoroutine(WaitForStart());

			TweenParms parms = new TweenParms();
			parms.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
			// Loops(-1) repeats the 1.2x pulse forever, easing in and back every 3 seconds;
			// WaitForStart kills it.
			parms.Loops(-1, LoopType.Yoyo);
			parms.Ease(EaseType.EaseInOutQuad);
			HOTween.To(_view.HUDView.LblTapToStart.transform, 3, parms);
		}

		public void OnSirenixTransformationEvent()
		{
			MonoLog.Log(MonoLog.Channel.BossBattle, "Blum transformation event");
			// Applies the selected transformation, but level ch_03_lvl_06 overrides it with
			// Bloomix and skips the flight trail and wing sparkles that other levels turn on.
			_view.Player.PlayerController.View.Builder.SetTransformation(GameStatisticNew.Instance.GetSelectedTransformation());

			// HACK special case boss3_6
			if (GameStatisticNew.Instance.CurrentLevel.LevelName == "ch_03_lvl_06")
			{
				_view.Player.PlayerController.View.Builder.SetTransformation(Player.PTransformation.Bloomix);
			}
			else
			{
				_view.Player.PlayerController.View.FlightTrail.transform.localPosition = Vector3.up/2;
                _view.Player.PlayerController.View.FlightTrail.enabled = true;
				_view.Player.PlayerController.View.Builder.EWingsSparklesStayLeft.Play();
				_view.Player.PlayerController.View.Builder.EWingsSparklesStayRight.Play();
			}
		}

		public void TransformToRegal()
		{
			_view.Player.PlayerController.View.Builder.SetSuit(Player.PSuit.Regal, LevelType.Collect);
		}

		public void OnGameStarted()
		{
			_model.IsGameStarted = true;
		}

		IEnumerator WaitForStart()
		{
			_view.HUDView.PanelGameHUD.GetComponent<PanelHUDBehaviour>().ShowTopPanel();

			// Polls once per frame until OnGameStarted sets IsGameStarted; the code after the loop
			// runs once.
			while (!_model.IsGameStarted)
				yield return null;

			_view.Player.Energy = 100;
			BossBattleFacade.Instance.Controller.View.AttackCollider.enabled = true;
			_view.HUDBehaviour.HideTopPanel();

			_view.HUDView.PanelGameTopLeft.gameObject.SetActive(true);
			_view.HUDView.PanelGameTopRight.gameObject.SetActive(true);
			_view.HUDView.LblLevelTimer.gameObject.SetActive(true);
			_view.HUDView.LblTapToStart.gameObject.SetActive(false);
			HOTween.Kill(_view.HUDView.LblTapToStart.transform);
			_view.InputController.TapBlocked = false;


			// Only the non-tutorial branch unblocks swipes; setting Start makes the model notify
			// and then switch itself to Play.
			if (_view.BossBattleType == BossBattleType.Tutorial)
			{
				_model.CurrentState = BossBattleModel.State.Tutorial_Swipe;
			}
			else
			{
				_model.CurrentState = BossBattleModel.State.Start;
				_view.InputController.SwipeBlocked = false;
			}
			GameTimeUtility.Instance.StartLevelTimer();
		}

		void OnDestroy()
		{
			_model.RemoveObserver(this);
		}

		void Update()
		{
			// Boss HP is cast to float before dividing by the configured maximum, so 30 of 120
			// gives 0.25 rather than an integer 0.
			_view.HUDView.BossHPFill.fillAmount = (float) _view.Boss.HP/LevelSettings.Instance.bossHP;

			if (_model.CurrentState == BossBattleModel.State.Rest ||
				_model.CurrentState == BossBattleModel.State.Play)
			{
				// The LevelTime setter notifies observers, so in these states UpdateUI runs every
				// frame.
				_model.LevelTime = GameTimeUtility.Instance.GetLevelTimeInSeconds();
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape toggles pause only during Play or Rest; while paused it is ignored if any
				// popup is on the stack, so it can't resume under an open popup.
				if (_model.CurrentState != BossBattleModel.State.Rest &&
				    _model.CurrentState != BossBattleModel.State.Play)
					return;
				
				if (_model.IsPaused)
                {
                    if (MonoSingleton<PopupManager>.Instance.GetPopupsStack().Count != 0)
                        return;
					OnBtnGameContinue();
				}
				else
				{
					OnBtnGamePauseClick();
				}
			}
		}

		/// <summary>
		/// Changes the pause flag, the level timer and the PauseController together; tutorial and
		/// attack panels are hidden while paused and shown again on resume.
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
            
			_view.HUDView.PanelAttack.gameObject.SetActive(!_model.IsPaused);
		}

		private void OnSwipeRight()
		{
			// While a tutorial tip is shown, only a right or horizontal swipe gets through.
			if (_view.CurrentTip != null && 
			    _view.CurrentTip.Action != PanelTutorial.ExpectedAction.SwipeRight &&
				_view.CurrentTip.Action != PanelTutorial.ExpectedAction.SwipeHorizontal)
			{
				return;
			}

			// Puzzle, Rest and blocked input swallow swipes; in MiniGame a swipe dodges a bat
			// (true for right) instead of moving.
			if (_model.CurrentState == BossBattleModel.State.Puzzle ||
			    _model.IsInputBlocked ||
				_model.CurrentState == BossBattleModel.State.Rest)
				return;

			if (_model.CurrentState == BossBattleModel.State.MiniGame)
			{
				_view.Player.AvoidBatAttack(true);
				return;
			}

			if (_isPlayerMoving)
				return;

			_isPlayerMoving = true;
			_view.Player.PlaySwipeAnimation(true);
			_view.Player.MoveTo(_view.MovingManager.GetRightTransform().position, () => { _isPlayerMoving = false; });

			// Each tutorial swipe schedules its own check one second later: below 3 swipes tip3 is
			// shown again, and from the third swipe on the state moves to Play.
			if (_model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
			{
				_tutorialSwipesCount++;
				HOTweenUtility.TweenTimer(1.0f, 1, () =>
				{
					if (_tutorialSwipesCount < 3)
					{
						BossBattleFacade.Instance.Controller.View.ShowTip("tip3", string.Empty, Vector3.zero, PanelTutorial.ExpectedAction.SwipeHorizontal, false);
					}
					else
					{
						_model.CurrentState = BossBattleModel.State.Play;
					}
				});
			}
		}

		/// <summary>
		/// Mirror of OnSwipeRight, using the left target and false for the dodge direction.
		/// </summary>
		private void OnSwipeLeft()
		{
			if (_view.CurrentTip != null && 
			    _view.CurrentTip.Action != PanelTutorial.ExpectedAction.SwipeLeft &&
				_view.CurrentTip.Action != PanelTutorial.ExpectedAction.SwipeHorizontal)
			{
				return;
			}

			if (_model.CurrentState == BossBattleModel.State.Puzzle ||
			    _model.IsInputBlocked ||
				_model.CurrentState == BossBattleModel.State.Rest)
				return;

			if (_model.CurrentState == BossBattleModel.State.MiniGame)
			{
				_view.Player.AvoidBatAttack(false);
				return;
			}

			if (_isPlayerMoving)
				return;

			_isPlayerMoving = true;
			_view.Player.PlaySwipeAnimation(false);
			_view.Player.MoveTo(_view.MovingManager.GetLeftTransform().position, () => { _isPlayerMoving = false; });
		

			if (_model.CurrentState == BossBattleModel.State.Tutorial_Swipe)
			{
				_tutorialSwipesCount++;
				HOTweenUtility.TweenTimer(1.0f, 1, () =>
				{
					if (_tutorialSwipesCount < 3)
					{
						BossBattleFacade.Instance.Controller.View.ShowTip("tip3", string.Empty, Vector3.zero, PanelTutorial.ExpectedAction.SwipeHorizontal, false);
					}
					else
					{
						_model.CurrentState = BossBattleModel.State.Play;
					}
				});
			}
		}

		public void GenerateCrystals(int count)
		{
			// No crystals spawn during the tap tutorial.
			if (_model.CurrentState == BossBattleModel.State.Tutorial_Tap)
				return; // No tutorial crystals

			for (int i = 0; i < count; i++)
			{
				CrystalBB crystal = (Instantiate(_view.CrystalPrefab, _view.Boss.BossObject.position, Quaternion.identity) as GameObject).GetComponent<CrystalBB>();
				crystal.transform.parent = _view.Boss.transform;
				// Parented to the boss and pooled so ClearCrystalPool can destroy it.
				_crystalsPool.Add(crystal);

				// Flies along the path named by GetPathNumber, with a duration drawn from
				// NGUITools.RandomRange(5, 8).
				crystal.MoveTo(GetPathNumber().ToString(), NGUITools.RandomRange(5, 8), iTween.EaseType.easeInQuad);
			}
		}

		public void GenerateQuestObject()
		{
			// Picks a random prefab index between 0 and Length-1 and sends the item along a path
			// like a crystal; it is not pooled, so ClearCrystalPool leaves it alone.
			QuestItem questObject = GameObjectUtils.Instantiate(_view.QuestObjectPrefabs[NGUITools.RandomRange(0, _view.QuestObjectPrefabs.Length - 1)],
				_view.Boss.transform, default(Vector3), default(Vector3)).GetComponent<QuestItem>();
			questObject.MoveTo(GetPathNumber().ToString(), NGUITools.RandomRange(5, 8), iTween.EaseType.easeInQuad);
		}

		private int GetPathNumber()
		{
			// Paths are numbered 1 to 10; a FireHydra boss whose IsFireHydraLow is true shifts
			// them by 10, so 4 becomes 14.
			int pathNumber = NGUITools.RandomRange(1, 10);
			if (_view.BossBattleType == BossBattleType.FireHydra && (_view.Boss as BBFireHydra).IsFireHydraLow)
			{
				pathNumber += 10;
			}
			return pathNumber;
		}

		public void OnPlayerAttackClick()
		{
			// Attacks are ignored while paused or while the model blocks input.
			if (_model.IsPaused ||
			    _model.IsInputBlocked)
				return;

			MonoLog.Log(MonoLog.Channel.Boss, "OnPlayerAttackClick tapped");

			_view.Player.Attack();
		}

		/// <summary>
		/// Checks once a frame for a mouse press or touch, then plays the cutscene at 4x; it only
		/// speeds up when both CutSceneBegin and the argument are non-null.
		/// </summary>
		IEnumerator SkipCutScene(USSequencer cutsceneToStop)
		{
			bool isSkipped = false;
			while (!isSkipped)
			{
				if (Input.GetMouseButton(0) || Input.touchCount > 0)
				{
					isSkipped = true;
				}
				yield return null;
			}
			
			if (_view.CutSceneBegin != null && cutsceneToStop != null)
			{
				cutsceneToStop.SetPlaybackRate((float)4);
			}
		}

		void OnCutSceneWinEndEvent()
		{
			// Acts only when the state is Completed; after 2 seconds it shows the win popup,
			// checks achievements and pauses.
			if (_model.CurrentState == BossBattleModel.State.Completed)
			{
				StartCoroutine(GameUtils.Waiting(2.0f, () =>
					{
						_view.ShowWinPopUp();
                        AchievmentsManager.CheckBossDefeatedAchievment(GameStatisticNew.Instance.CurrentLevel);
						PauseGame(true);
					}));
			}
		}

		void OnLevelFinished()
		{
			if (_model.CurrentState == BossBattleModel.State.Defeated)
				return;
			
			// Same choice as in Start: play the win cutscene, or go straight to the win popup when
			// there is none.
			if (_view.CutSceneWin != null || _view.cutScene_4_9_1 != null)
			{
				if (_view.CutSceneWin != null)
				{
					_view.CutSceneWin.Play();
				}
				if(_view.cutScene_4_9_1 != null)
				{
					_view.cutScene_4_9_1.SetActive(true);
				}
				StartCoroutine(SkipCutScene(_view.CutSceneWin));
			}
			else
			{
				OnCutSceneWinEndEvent();
			}

			_view.Boss.DestroyAllBullets();

			// Only a positive session balance is added to the saved total; a negative one leaves
			// it unchanged.
			if ((int)_model.HonestlyCrystalsCollected > 0)
				GameStatisticNew.Instance.TotalCrystals = (int)GameStatisticNew.Instance.TotalCrystals + (int)_model.HonestlyCrystalsCollected;
			
			_model.IsGameFinished = true;
			_view.FinishBehaviour.UpdateUI(_model);
			ClearCrystalPool();
			_view.InputController.SwipeBlocked = true;
			GameTimeUtility.Instance.PauseLevelTimer();
			GameAnalytics.Instance.TrackBossFinishFight(Application.loadedLevelName);
			GameAnalytics.Instance.TrackBossSpentGemsInFight(Application.loadedLevelName, (int)_model.TotalCrystalsLost);

			MissionManager.Instance.BeatMonster(LevelSettings.Instance.currentLevelName);

			Level level = GameStatisticNew.Instance.CurrentLevel;
			// Needed minus collected quest objects: 3 needed with 1 collected tracks a fail with
			// 2, and zero or fewer tracks a success.
			int unfoundQuestObjects = level.NeededQuestObjects - ((int) _model.QuestObjectsCollected);
			if (unfoundQuestObjects > 0)
			{
				GameAnalytics.Instance.TrackBossFailAmuletTask(Application.loadedLevelName, unfoundQuestObjects);
			}
			else
			{
				GameAnalytics.Instance.TrackBossSuccessAmuletTask(Application.loadedLevelName);
			}
		}

		void OnLevelDefeated()
		{
			if (_model.CurrentState == BossBattleModel.State.Completed)
				return;

			// The defeat popup appears after 5 seconds, or after 1 second when the state before
			// Defeated was MiniGame.
			float waitTime = 5.0f;

			if (_model.PreviousState == BossBattleModel.State.MiniGame)
			{
				waitTime = 1f;
			}

			_view.Boss.DestroyAllBullets();

			StartCoroutine
			(
				GameUtils.Waiting
				(
					waitTime,
					() => 
					{
						// The popup receives the size of the session balance with its sign
						// removed.
						_view.ShowDefeatPopUp(Mathf.Abs((int)_model.HonestlyCrystalsCollected));
						_view.DefeatBehaviour.UpdateUI(_model);
						PauseGame(true);
					})
			);

			GameAnalytics.Instance.TrackBossSpentGemsInFight(Application.loadedLevelName, (int)_model.TotalCrystalsLost);
			// Cleanup and input blocking happen at once, before the delayed popup.
			ClearCrystalPool();
			_view.TurnUI(false);
			_view.InputController.SwipeBlocked = true;
			_view.InputController.TapBlocked = true;
			GameTimeUtility.Instance.PauseLevelTimer();
		}

		private void ClearCrystalPool()
		{
			// Crystals that were already destroyed compare equal to null and are skipped; the list
			// itself is not emptied.
			for (int i = 0; i < _crystalsPool.Count; i++)
			{
				if (_crystalsPool[i] != null)
				{
					Destroy(_crystalsPool[i].gameObject);
				}
			}
		}

		void OnBossPuzzleActivated()
		{
			// OnObjectChanged calls this on every notification while the state is Puzzle; a hidden
			// attack panel means the puzzle is already up, so it is shown only once.
			if (!_view.HUDView.PanelAttack.gameObject.activeSelf)
				return;

			_view.HUDView.PanelAttack.gameObject.SetActive(false);
			_view.InputController.SwipeBlocked = true;
			_view.ShowBossPuzzle(_view.Boss.BossObject.position, () => OnPuzzleSuccess(), () => OnPuzzleFail());
		}

		void OnPuzzleSuccess()
		{
			// Success sets 3 bats and fires the super attack; failure sets 5 and starts the mini
			// game, but only while the state is still Puzzle.
			_batsCount = 3;
			_view.Player.SuperAttack();
		}

		void OnPuzzleFail()
		{
			if (_model.CurrentState != BossBattleModel.State.Puzzle)
				return;

			_batsCount = 5;
			_model.CurrentState = BossBattleModel.State.MiniGameStarted;
		}

		void UpdateUI()
		{
			// After the fight the label shows only the saved total, clamped at 0, since
			// OnLevelFinished has already added any positive balance to it.
			if (_model.CurrentState == BossBattleModel.State.Completed ||
				_model.CurrentState == BossBattleModel.State.Defeated)
			{
			    _view.HUDView.LblCrystalCount.text = ((int)GameStatisticNew.Instance.TotalCrystals >= 0 ? (int)GameStatisticNew.Instance.TotalCrystals : 0).ToString();
			}
			else
			{
				// Seconds shown as m:ss, so 125 gives 2:05.
				_view.HUDView.LblLevelTimer.text = string.Format("{0}:{1:00}", _model.LevelTime / 60, _model.LevelTime % 60);
				_view.HUDView.LblCrystalCount.text = ((int)_model.HonestlyCrystalsCollected + (int)GameStatisticNew.Instance.TotalCrystals).ToString();
			}
		}

		public void OnObjectChanged(object observable)
		{
			// The model calls this for every notifying change, not only state changes, so these
			// handlers run on any such change while the model is in that state.
			var model = (BossBattleModel)observable;
 			
			switch (model.CurrentState)
			{
				case BossBattleModel.State.Completed:
					OnLevelFinished();
					break;
				case BossBattleModel.State.Defeated:
					OnLevelDefeated();
					break;
				case BossBattleModel.State.Puzzle:
					OnBossPuzzleActivated();
					break;
			}

			UpdateUI();
		}

		private void OnBtnContinueClick()
		{
			PauseGame(false);
			// Advances CurrentLevel before loading the next scene; OnBtnNextLevelClick does the
			// same.
			GameStatisticNew.Instance.SetCurrentLevel(GameStatisticNew.Instance.GetNextLevel(GameStatisticNew.Instance.CurrentLevel));
			Loader.Load(LevelSettings.Instance.nextLevelName);
		}

		public void OnBtnGamePauseClick()
		{
			_view.HUDView.PanelGamePause.gameObject.SetActive(true);
			_view.TurnUI(false);
			_view.PauseBehaviour.UpdateUI(_model);
			PauseGame(true);
		}

		public void OnBtnGameContinue()
		{
			_view.HUDView.PanelGamePause.gameObject.SetActive(false);
			_view.TurnUI(true);
			PauseGame(false);
		}

		public void OnBtnBackToMainMenu()
		{
			// On confirm, unpauses, restores time scale and clamps a negative saved total to 0
			// before leaving; cancel does nothing.
			_view.ShowConfirmPopup("quittomain_popup", () =>
			{
				PauseGame(false);
				Time.timeScale = 1;
				if ((int)GameStatisticNew.Instance.TotalCrystals < 0)
					GameStatisticNew.Instance.TotalCrystals = 0;
				Loader.Load("MainMenu");
			}, () => {});
		}

		public void OnBtnGameRestart()
		{
			_view.ShowConfirmPopup("restartlvl_pop_up", () =>
			{
				PauseGame(false);
				Time.timeScale = 1;

				if ((int)GameStatisticNew.Instance.TotalCrystals < 0)
					GameStatisticNew.Instance.TotalCrystals = 0;
	
				OnRestart();
			}, () => {});
		}

		public void OnBtnNextLevelClick()
		{
			PauseGame(false);
			GameStatisticNew.Instance.SetCurrentLevel(GameStatisticNew.Instance.GetNextLevel(GameStatisticNew.Instance.CurrentLevel));
			Loader.Load(LevelSettings.Instance.nextLevelName);
		}

		private void OnRestart()
		{
			// Reloads the current scene by name, then tracks the restart.
			Loader.Load(LevelSettings.Instance.currentLevelName);
			GameAnalytics.Instance.TrackBossRestartFight(Application.loadedLevelName);
		}

		public void OnContinueAfterDefeat()
		{
			// The saved total must exceed the size of the session balance: 50 against -20 passes.
			// The mini game resumes if the defeat came from it; otherwise the state becomes Start,
			// which the model turns into Play.
			if ((int)GameStatisticNew.Instance.TotalCrystals > Math.Abs((int)_model.HonestlyCrystalsCollected))
			{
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
				_view.HUDView.PanelGameHUD.gameObject.SetActive(true);
				_view.HUDView.PanelGameTopLeft.gameObject.SetActive(true);
				_view.HUDView.PanelGameTopRight.gameObject.SetActive(true);
				_view.InputController.SwipeBlocked = false;
				_view.InputController.TapBlocked = false;

				MonoLog.Log(MonoLog.Channel.Game, "OnContinueAfterDefeat tapped");
			}
		}
        
		public void OnPurchaseCoinsSuccess(int amount)
		{
			// A negative saved total is replaced by the purchase rather than added to: -10 plus
			// 100 gives 100, while 30 plus 100 gives 130. A negative session balance is reset to 0
			// and every crystal panel is refreshed.
			if ((int)GameStatisticNew.Instance.TotalCrystals < 0)
			{
				GameStatisticNew.Instance.TotalCrystals = amount;
			}
			else
			{
				GameStatisticNew.Instance.TotalCrystals = (int)GameStatisticNew.Instance.TotalCrystals + amount;
			}
			if ((int)_model.HonestlyCrystalsCollected < 0)
			{
				_model.HonestlyCrystalsCollected = 0;
			}

			_view.DefeatBehaviour.UpdateUI(_model);

			_view.FinishBehaviour.UpdateUI(_model);

			_view.PauseBehaviour.UpdateUI(_model);

			_view.HUDView.PanelGameTopLeft.GetComponent<PanelTopLeftBehaviour>().UpdateUI(_model);
		}

		public void ShowCollectedQuestObjects()
		{
			_view.HUDView.PanelGameHUD.GetComponent<PanelHUDBehaviour>().ShowQuestItem((int)_model.QuestObjectsCollected);
		}
	}
}
