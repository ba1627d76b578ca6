/*
 * Runs the endless mode HUD by keeping an EndlessRunnerModel in step with game events and the
 * player's movement, and by choosing which HUD panel is shown. Start builds the model and fades
 * the screen in, and OnEnable and OnDisable add and remove the event handlers. Once OnGameStarted
 * sets IsGameStarted, Update turns passed distance plus a crystal bonus into the score each frame
 * and slowly raises the player's speed. A collision reported through DeductCrystals ends the run:
 * after one second the game pauses and a continue popup opens, and its callback shows the finish
 * panel. Leaving for the menu or restarting adds the run's crystals to the wallet's gold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CytaVan.UI;
using CytaVan.Core;
using CytaVan.Domain;
using CytaVan;
using BloomixQuest.UI.Popup;
using BloomixQuest.App;
using BloomixQuest.Scene;
using Holoville.HOTween;
using BloomixQuest.Game;
using Crystal = BloomixQuest.Game.Crystal;
using BloomixQuest.Game.Actions;
using BloomixQuest.UI.Game.Pause;
using BloomixQuest.WeeklyMissions;
using BloomixQuest.Constants;

namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessHUDController : UIController<EndlessHUDView>
	{
		/// <summary>
		/// Turns collected crystal price into score points: crystals worth 3 in total give a bonus
		/// of 30.
		/// </summary>
		private const float kCrystalPriceMod = 10f;

		#region Members

		private EndlessRunnerModel _model;
		private PlayerController _playerController;

		/// <summary>
		/// Seconds gathered toward the next speed step; it is reset after each step and whenever
		/// the player stands still.
		/// </summary>
		private float _speedIncreaseTime;
		/// <summary>
		/// Sum of every crystal price collected this run; only OnCrystalCollected changes it, and
		/// it is the basis of the score bonus.
		/// </summary>
		private int _crystalsCollectedWithoutSubstract;

		Rect pauseRect;
		/// <summary>
		/// Score bonus added to passed distance in Update, equal to
		/// _crystalsCollectedWithoutSubstract times kCrystalPriceMod.
		/// </summary>
		int scoreComputeOnCrystals;

		AudioSource startLevelAudio;
		#endregion

		#region Unity

		public EndlessRunnerModel Model
		{
			get { return _model; }
		}

		private void Start()
		{
			_model = new EndlessRunnerModel();
			_playerController = CommonFacade.Instance.View.PlayerController;

			// A player who is not yet signed in gets set up later, when OnPlayerAuthenticatedEvent
			// calls InitLocalPlayer.
			if (DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated()) InitLocalPlayer();

			if (_model.EndlessMode == EndlessMode.challengeMode)
			{
				DonDestroyMonoSingleton<GameServiceContext>.Instance.GetFriends();
			}

			View.EndlessPanelGameDefeat.gameObject.SetActive(false);
			View.EndlessPanelGameFinish.gameObject.SetActive(false);
			_playerController.gameObject.AddComponent<MotoEngineSound>();

			_model.CrystalsCollected = 0;

			// Waits two frames, then tweens fadeTexture over one second to fully transparent
			// black, which reveals the scene.
			StartCoroutine(GameUtils.WaitingFrames(2, () =>
			{
				Color color = Color.black;
				color.a = 0.0f;
				var tweenParms = new TweenParms().Prop("color", color);
				HOTween.To(View.fadeTexture, 1, tweenParms);
			}));
		}

		private void OnEnable()
		{
			// Each handler added here is removed in OnDisable; OnGameStarted is what lets Update
			// start working.
			View.PanelStartController.OnStartGameEvent += OnGameStarted;

			DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerDataLoaded += OnPlayerDataLoadedEvent;
			DonDestroyMonoSingleton<GameServiceContext>.Instance.OnProfilePhotoLoaded += OnLocalPlayerPhotoLoadedEvent;
			DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerAuthenticated += OnPlayerAuthenticatedEvent;

			Crystal.OnCrystalCollected += OnCrystalCollected;
			ActionCollideWithObsctacle.OnDeductCrystals += DeductCrystals;
		}

		private void OnDisable()
		{
			View.PanelStartController.OnStartGameEvent -= OnGameStarted;

			// The service handlers are only removed while the singleton still exists.
			if (DonDestroyMonoSingleton<GameServiceContext>.IsAlive)
			{
				DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerDataLoaded -= OnPlayerDataLoadedEvent;
				DonDestroyMonoSingleton<GameServiceContext>.Instance.OnProfilePhotoLoaded -= OnLocalPlayerPhotoLoadedEvent;
				DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerAuthenticated -= OnPlayerAuthenticatedEvent;
			}

			Crystal.OnCrystalCollected -= OnCrystalCollected;
			ActionCollideWithObsctacle.OnDeductCrystals -= DeductCrystals;
		}

		#endregion

		public void PauseGame(bool pause)
		{
			CommonFacade.Instance.View.PauseController.Pause(pause);
		}

		private void Update()
		{
			if (!_model.IsGameStarted)
				return;

			_model.ElapsedTime = GameTimeUtility.Instance.GetLevelTimeInSeconds();
			if (_playerController.View.PlayerSplineAnimator.Speed > 0f)
			{
				// Only while moving: with distance 120 and bonus 30 the score is 150, and the
				// WindRider bike doubles it to 300.
				_model.Me.Score.Value = _playerController.View.PlayerSplineAnimator.GetPassedDistance() + scoreComputeOnCrystals;

				if (CytaVan.MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type == Configuration.BikeType.WindRider)
				{
					_model.Me.Score.Value *= 2.0f;
				}
                
				DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.UpdatePassedDistance(_model.Me.Score.Value);
				View.EndlessPanelInGame.ApplyModel(_model);
			}

			// Speed ramp: below the cap the player gains one speed every interval (15 s with a cap
			// of 23 by default, 8 s with a cap of 26 on WindRider), so a default speed of 20
			// becomes 21 after 15 s.
			float maxSpeed = 23f;
			float timeOfSpeeding = 15f;
			if (CytaVan.MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type == Configuration.BikeType.WindRider)
			{
				timeOfSpeeding = 8f;
				maxSpeed = 26f;
			}
			if (_playerController.View.PlayerSplineAnimator.Speed < maxSpeed)
			{
				// Resetting each frame at speed 0 keeps the timer near zero, so a stopped player
				// is never sped up.
				if (_playerController.View.PlayerSplineAnimator.Speed == 0f)
				{
					_speedIncreaseTime = 0f;
				}
				_speedIncreaseTime += Time.deltaTime;
				if (_speedIncreaseTime > timeOfSpeeding)
				{
					float speedIncrease = _playerController.View.PlayerSplineAnimator.Speed + 1;
					// Passes the current speed plus one with 0.5; the timer reset makes the next
					// step wait a full interval.
					_playerController.View.PlayerSplineAnimator.IncreaseSpeed(speedIncrease, 0.5f);

					_speedIncreaseTime = 0f;
				}
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape does nothing once a collision has marked the run finished, until a
				// continue clears the flag.
				if (_model.IsGameFinished)
					return;

				if (CommonFacade.Instance.View.PauseController.IsGamePaused)
				{
					OnBtnGameContinueClick();
				}
				else
				{
					OnBtnPauseGame();
				}
			}
		}

		private void OnApplicationPause(bool paused)
		{
			// Pauses only when the app goes to the background during a started, unpaused run, so
			// the player comes back to the pause panel.
			if (!paused || !_model.IsGameStarted || CommonFacade.Instance.View.PauseController.IsGamePaused) return;

			OnBtnPauseGame();
		}

		/// <summary>
		/// Handles the player authenticated event of the game service.
		/// </summary>
		private void OnPlayerAuthenticatedEvent()
		{
			InitLocalPlayer();
		}

		private void InitLocalPlayer()
		{
			// Runs at most once per model: a stored PlayerId means the local player is already set
			// up.
			if (!String.IsNullOrEmpty(_model.Me.PlayerId))
				return;

			//load player data
			DonDestroyMonoSingleton<GameServiceContext>.Instance.LoadPlayerData(
				new string[] { DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerIdentifier() }, true);

			// The requested player data arrives later through OnPlayerDataLoadedEvent; until then,
			// alias and id come straight from the service.
			_model.Me.Alias = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias;
			_model.Me.DisplayName = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias;
			_model.Me.PlayerId = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerIdentifier();

			View.EndlessPanelInGame.ApplyModel(_model);
		}

		/// <summary>
		/// Flags both this model and the shared controller model as started, starts the level
		/// timer, unblocks swipe and tap, and only then gives the player its initial speed and
		/// starts the run.
		/// </summary>
		public void OnGameStarted()
		{
			_model.IsGameStarted = true;
			CommonFacade.Instance.Controller.Model.IsGameStarted = true;
			View.EndlessPanelInGame.ApplyModel(_model);

			GameTimeUtility.Instance.StartLevelTimer();

			CommonFacade.Instance.Controller.View.InputController.SwipeBlocked = false;
			CommonFacade.Instance.Controller.View.InputController.TapBlocked = false;
			View.EndlessPanelInGame.gameObject.SetActive(true);
            _playerController.InitializePlayerInput();
            _playerController.View.PlayerSplineAnimator.Speed = PlayerParams.PLAYER_INITIAL_SPEED;
			_playerController.Run();
		}

		public void OnBtnBackToMainMenu()
		{
			var popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
			popup.Show("quittomain_popup", () => { LoadMainMenu(); });
		}
	
		private void LoadMainMenu()
		{
			// Unpause and reset Time.timeScale, which persists across scene loads, so the menu
			// does not open frozen. The run's crystals go to the wallet, as on restart; negative
			// gold is clamped to zero before leaving.
			CommonFacade.Instance.View.PauseController.Pause(false);
			Time.timeScale = 1f;
			// Gold 50 plus 12 crystals gives 62; a total below zero is then set to 0.
			CytaVan.MonoSingleton<AppController>.Instance.Model.Wallet.Gold = _model.CrystalsCollected + CytaVan.MonoSingleton<AppController>.Instance.Model.Wallet.Gold;
			if (CytaVan.MonoSingleton<AppController>.Instance.Model.Wallet.Gold < 0) CytaVan.MonoSingleton<AppController>.Instance.Model.Wallet.Gold = 0;
			SceneLoader.LoadScene(typeof(MainSceneController)); 
					
		}

		public void OnBtnPauseGame()
		{
			CommonFacade.Instance.View.PauseController.Pause(true);

			View.ShowPause(true);

			View.EndlessPanelGamePause.ApplyModel(_model);
		}

		/// <summary>
		/// Clears IsGameFinished so Escape works again, and raises speed to at least the initial
		/// speed so a stopped player moves again.
		/// </summary>
		public void OnBtnGameContinueClick()
		{
			_model.IsGameFinished = false;
			CommonFacade.Instance.View.PauseController.Pause(false);
			View.ShowPause(false);
			_playerController.View.PlayerSplineAnimator.Speed = Mathf.Max(_playerController.View.PlayerSplineAnimator.Speed, PlayerParams.PLAYER_INITIAL_SPEED);
		}

		private void OnBtnContinueGameAfterDefeat()
		{
			_model.IsGameFinished = false;
			CommonFacade.Instance.View.PauseController.Pause(false);
			View.ShowDefeat(false);

			// Keeps the resumed speed between the initial speed and 90.
			_playerController.View.PlayerSplineAnimator.Speed = Mathf.Clamp(_playerController.View.PlayerSplineAnimator.Speed, PlayerParams.PLAYER_INITIAL_SPEED, 90f);
		}

		public void OnBtnGameRestart()
		{
			var popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
			popup.Show("restartlvl_pop_up", () =>
			{
				// Adds the crystals to gold without the zero clamp that LoadMainMenu applies, then
				// unpauses and reloads the current level's scene.
				CytaVan.MonoSingleton<AppController>.Instance.Model.Wallet.Gold = _model.CrystalsCollected + CytaVan.MonoSingleton<AppController>.Instance.Model.Wallet.Gold;
				CommonFacade.Instance.View.PauseController.Pause(false);
				SceneLoader.LoadScene(CytaVan.MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Scene);
			});
		}

		private void OnBtnReturnToMenu()
		{
			var popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
			popup.Show("quittomain_popup", () =>
			{
				// Clears the selected challenge before going through LoadMainMenu.
				DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge = null;
				
				

				DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge = null;

				LoadMainMenu();
			});
		}

		public void SendScoreToGameService()
		{
			// Convert.ToInt64 rounds the float score to the nearest whole number, with ties going
			// to even.
			DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportScore(Convert.ToInt64(_model.Me.Score.Value),
																			 "YOUR_LEADERBOARD_ID");
		}


		private void OnBtnRefillCrystals()
		{
			PauseGame(true);
			HideInGamePanel(true);
		}

		public void HideInGamePanel(bool hide)
		{
			View.EndlessPanelInGame.gameObject.SetActive(!hide);
		}

		/// <summary>
		/// Adds the price to both counters and works out the bonus again; a total of 4 gives
		/// scoreComputeOnCrystals = 40.
		/// </summary>
		private void OnCrystalCollected(int price)
		{
			_model.CrystalsCollected += price;
			_crystalsCollectedWithoutSubstract += price;
			scoreComputeOnCrystals = (int)(_crystalsCollectedWithoutSubstract * kCrystalPriceMod);
			View.EndlessPanelInGame.ApplyModel(_model);
		}

		private void OnLocalPlayerPhotoLoadedEvent(string pathToPhoto)
		{
			_model.Me.ProfilePhotoPath = pathToPhoto;
		}

		/// <summary>
		/// Replaces Me with the entry matching the local id, except on Amazon or after the run has
		/// finished. In challenge mode it also picks the challenge issuer as Enemy, with the
		/// challenge's score and a photo load, so SelectedChallenge must be set in that mode.
		/// </summary>
		private void OnPlayerDataLoadedEvent(List<GameServicePlayer> playerData)
		{
			foreach (GameServicePlayer p in playerData)
			{
				if (p.PlayerId == DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerIdentifier())
				{
					if (!GameUtils.IsAmazon() && !_model.IsGameFinished)
					{
						_model.Me = p;
					}
					
					break;
				}
			}

			if (_model.EndlessMode == EndlessMode.challengeMode)
			{
				foreach (GameServicePlayer p in playerData)
				{
					if (p.PlayerId == DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.IssuingPlayerID)
					{
						_model.Enemy = p;
						_model.Enemy.Score.Value = DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.Score.Value;
						_model.Enemy.LoadPhoto();
						break;
					}
				}
			}
			View.EndlessPanelInGame.ApplyModel(_model);
		}

		/// <summary>
		/// Ends the run right away (swipe blocked, Escape ignored). One second later it pauses,
		/// counts a collision, hides the in-game panel and shows the continue popup with the
		/// argument 5. The popup's callback shows the finish panel.
		/// </summary>
		public void DeductCrystals(int crystalAmount)
		{
			CommonFacade.Instance.View.InputController.SwipeBlocked = true;
			_model.IsGameFinished = true;
			View.EndlessPanelInGame.ApplyModel(_model);

			StartCoroutine(GameUtils.Waiting(1f, () =>
			{
				CommonFacade.Instance.View.PauseController.Pause(true);
				_model.Collides += 1;
				View.EndlessPanelInGame.gameObject.SetActive(false);
				PopupContinueEndlessView continuePopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupContinueEndlessView>();
				continuePopup.ApplyModel(_model);
				continuePopup.Show(5, () =>
				{
					View.EndlessPanelGameFinish.ApplyModel(_model);
					View.ShowFinish(true);
				});
			}));
		}
	}
}
