/*
 * Runs one endless-mode session. Start creates a fresh model, binds the HUD panels, copies the run
 * mode from EndlessContext and counts launches in PlayerPrefs. Once OnGameStarted sets
 * IsGameStarted, Update recomputes the score each frame from distance travelled plus a crystal
 * bonus and raises player speed in steps up to a cap. Crystal pickups feed both the run's crystal
 * count and the score. An obstacle collision blocks swipes, marks the run finished and shows the
 * defeat panel after one second. Restarting or returning to the menu first adds the run's crystals
 * to the global total.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Domain;
using CytaVan.Core;
using CytaVan.Core.DailyMission;

public class EndlessRunnerController : MonoBehaviour
{
	/// <summary>
	/// Used twice: each crystal price unit is worth 10 score points, and 10 times the initial speed
	/// is the upper speed bound after continuing from defeat.
	/// </summary>
	private const float kCrystalPriceMod = 10.0f;

	[SerializeField]
	private EndlessRunnerView _view;
	
	private EndlessRunnerModel _model;
	private PlayerController _playerController;
	private float _speedIncreaseTime;
	
	/// <summary>
	/// A running total that only OnCrystalCollected changes, kept apart from the model's
	/// CrystalsCollected; the score's crystal bonus is computed from it.
	/// </summary>
	private int _crystalsCollectedWithoutSubstract;
	/// <summary>
	/// Crystal part of the score: the total above times 10.
	/// </summary>
	private int scoreComputeOnCrystals;
	
	#region properties
	
	public EndlessRunnerView View {
		get { return _view; }
	}
	
	public EndlessRunnerModel Model {
		get { return _model; }
	}
	
	#endregion
	
	private void Awake()
	{
	}
	
	/// <summary>
	/// The model must exist before Update runs its checks, and the mode must be copied before
	/// challenge mode decides whether to fetch friends.
	/// </summary>
	private void Start()
	{
		_model = new EndlessRunnerModel();
		_playerController = _view.CommonController.View.PlayerController;
		
		if(_view.Context.IsPlayerAuthenticated()) {
			InitLocalPlayer();
		}
		
		// EndlessContext sets this mode through its SelectedChallenge setter before the level
		// loads.
		_model.EndlessMode = MonoSingleton<EndlessContext>.Instance.endlessMode;
		
		if(_model.EndlessMode == EndlessMode.challengeMode) {
			_view.Context.GetFriends();
		}
		
		// Add sound for player
		_playerController.gameObject.AddComponent<MotoEngineSound>();
		
		_view.PanelERGameHUD.SetController(this);
		_view.PanelERGameTopLeft.SetController(this);
		_view.PanelERGameTopRight.SetController(this);
		_view.PanelERGamePause.SetController(this);
		_view.PanelERGameDefeat.SetController(this);
		_view.PanelERGameFinish.SetController(this);
		
		_model.CrystalsCollected = 0;
		
		_view.PanelERGameTopLeft.UpdateUI(_model);
		
		// Counts how many times an endless level has started, and saves it at once.
		int count = PlayerPrefs.GetInt("COUNT_LAUNCH_ENDLESS", 0);
		count++;
		PlayerPrefs.SetInt("COUNT_LAUNCH_ENDLESS", count);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Subscriptions are paired with OnDisable. Crystal and obstacle events are static, so removing
	/// them there stops a destroyed controller from being called.
	/// </summary>
	private void OnEnable()
	{
		_view.Context.OnPlayerDataLoaded += OnPlayerDataLoadedEvent;
		_view.Context.OnProfilePhotoLoaded += OnLocalPlayerPhotoLoadedEvent;
		_view.Context.OnPlayerAuthenticated += OnPlayerAuthenticatedEvent;
		Crystal.OnCrystalCollected += OnCrystalCollected;
		PurchasingBehaviour.OnPurchaseCoinsSuccessEvent	+= OnPurchaseCoinsSuccess;
		ActionCollideWithObsctacle.OnDeductCrystals += DeductCrystals;
	}
	
	private void OnDisable()
	{
		_view.Context.OnPlayerDataLoaded -= OnPlayerDataLoadedEvent;
		_view.Context.OnProfilePhotoLoaded -= OnLocalPlayerPhotoLoadedEvent;
		_view.Context.OnPlayerAuthenticated -= OnPlayerAuthenticatedEvent;
		Crystal.OnCrystalCollected -= OnCrystalCollected;
		PurchasingBehaviour.OnPurchaseCoinsSuccessEvent	-= OnPurchaseCoinsSuccess;
		ActionCollideWithObsctacle.OnDeductCrystals -= DeductCrystals;
	}
	
	/// <summary>
	/// Nothing happens until OnGameStarted. After that, score is only recomputed while the player
	/// moves.
	/// </summary>
	private void Update()
	{
		if(!_model.IsGameStarted) {
			return;
		}

		_model.ElapsedTime = GameTimeUtility.Instance.GetLevelTimeInSeconds();
		
		// Score is the spline distance plus the crystal bonus, doubled for the WindRider bike.
		// Distance 300 with 5 crystal price units gives 300 + 50 = 350, or 700 on WindRider.
		if(_playerController.View.PlayerSplineAnimator.Speed > 0) {
			_model.Me.Score.Value = _playerController.View.PlayerSplineAnimator.GetPassedDistance() +  scoreComputeOnCrystals;

			if(GameStatisticNew.Instance.GetSelectedBike() == Player.PBike.WindRider)
				_model.Me.Score.Value *= 2;

			MissionManager.Instance.UpdatePassedDistance(_model.Me.Score.Value);
			_view.PanelERGameTopLeft.UpdateUI(_model);
			_view.PanelERGameHUD.UpdateUI(_model);
		}

		// Speed rises by 1 each time more than 15 seconds pass below the cap of 23. WindRider uses
		// 8 seconds and a cap of 26. Starting at 20, the speed reaches 23 after three steps and
		// then stops growing.
		float  maxPlayerSpeed = 23.0f;
		float incerimentSpeedTime = 15.0f;

		if(GameStatisticNew.Instance.GetSelectedBike() == Player.PBike.WindRider)
		{
			incerimentSpeedTime = 8.0f;
			maxPlayerSpeed = 26.0f;
		}

		if(_playerController.View.PlayerSplineAnimator.Speed < maxPlayerSpeed) {
			
			// Standing still clears the timer, so time spent stopped does not count toward the
			// next increase.
			if(_playerController.View.PlayerSplineAnimator.Speed == 0) {
				_speedIncreaseTime = 0;
			}
			
			_speedIncreaseTime += Time.deltaTime;
			if(_speedIncreaseTime > incerimentSpeedTime) {
				float playerSpeed = _playerController.View.PlayerSplineAnimator.Speed + 1.0f;
				_playerController.View.PlayerSplineAnimator.IncreaseSpeed(playerSpeed);
				
				// reset time
				_speedIncreaseTime = 0;
			}
		}
		
		// Escape is ignored after a collision, and also while paused if a popup is open. Otherwise
		// it toggles between pause and continue.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(_model.IsGameFinished) {
				return;
			}
			
			if(_view.CommonController.View.PauseController.IsGamePaused) {
				if (MonoSingleton<PopupManager>.Instance.GetPopupsStack().Count != 0)
					return;

				OnBtnContinueGame();
			} else {
				OnBtnPauseGame();
			}
		}
	}
	
	/// <summary>
	/// Pauses automatically when the app is sent to the background during a run.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if(paused && _model.IsGameStarted) {
			if(!_view.CommonController.View.PauseController.IsGamePaused) {
				OnBtnPauseGame();
			}
		}
	}
	
	private void OnPlayerAuthenticatedEvent()
	{
		InitLocalPlayer();
	}
	
	/// <summary>
	/// Both Start and the authentication event call this, so the PlayerId guard lets only the first
	/// call fill in the local player. The full player record arrives later through
	/// OnPlayerDataLoadedEvent.
	/// </summary>
	private void InitLocalPlayer()
	{
		if(!string.IsNullOrEmpty(_model.Me.PlayerId)) {
			return;
		}
		
		_view.Context.LoadPlayerData(new string[] { _view.Context.PlayerIdentifier() }, true);
		
		_model.Me.Alias = _view.Context.PlayerAlias;
		_model.Me.DisplayName = _view.Context.PlayerAlias;
		_model.Me.PlayerId = _view.Context.PlayerIdentifier();
		
		_view.PanelERGameHUD.UpdateUI(_model);
	}
	
	
	/// <summary>
	/// Marks both this model and the shared common model as started. It then starts the level
	/// timer, unblocks input and launches the player at the configured initial speed.
	/// </summary>
	public void OnGameStarted()
	{
		_model.IsGameStarted = true;
		
		CommonFacade.Instance.Controller.Model.IsGameStarted = true;

		_view.PanelERGameHUD.UpdateUI(_model);
		_view.PanelERGameTopRight.UpdateUI(_model);
		
		GameTimeUtility.Instance.StartLevelTimer();
		
		CommonFacade.Instance.Controller.View.InputController.SwipeBlocked = false;
		CommonFacade.Instance.Controller.View.InputController.TapBlocked = false;
		_playerController.InitializePlayerInput();
		
		_playerController.View.PlayerSplineAnimator.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED; 
		_playerController.Run();
	}
	
	public void OnBtnPauseGame()
	{
		_view.CommonController.View.PauseController.Pause(true);
		_view.ShowPause(true);
	}
	
	public void OnBtnContinueGame()
	{
		_model.IsGameFinished = false;
		_view.PanelERGameTopRight.UpdateUI(_model);
		
        _view.CommonController.View.PauseController.Pause(false);
		_view.ShowPause(false);
	}
	
	/// <summary>
	/// Speed is clamped to between the initial speed and 10 times that. With an initial speed of
	/// 10, a speed of 4 becomes 10 and a speed of 120 becomes 100.
	/// </summary>
	public void OnBtnContinueGameAfterDefeat()
	{
		_model.IsGameFinished = false;
		_view.PanelERGameTopRight.UpdateUI(_model);
		
		_view.CommonController.View.PauseController.Pause(false);
		_view.ShowDefeat(false);
		_playerController.View.PlayerSplineAnimator.Speed = Mathf.Clamp(_playerController.View.PlayerSplineAnimator.Speed, LevelSettings.Instance.PLAYER_INITIAL_SPEED, kCrystalPriceMod * LevelSettings.Instance.PLAYER_INITIAL_SPEED);
	}
	
	public void OnBtnRestart()
	{
		// The actions run only when the confirm popup is accepted. Crystals gathered so far are
		// credited and the game is unpaused before the level reloads.
		_view.ShowConfirmPopup(("restartlvl_pop_up"), () => {
            MonoSingleton<GameAnalytics>.Instance.TrackEndlessRestart(_model.IsGameFinished, _model.ElapsedTime);
            GameStatisticNew.Instance.TotalCrystals += _model.CrystalsCollected;//Loot left
            _view.CommonController.View.PauseController.Pause(false);
            OnUnloadLevel();
            Loader.Load("EndlessLevel01");
        }, null);
	}
	
	public void OnBtnChallege()
	{
		MonoSingleton<GameAnalytics>.Instance.TrackEndlessChallenge(_model.Me.Score.Value);

		_view.Context.ShowGameCenterViewController(EndlessViewControllerState.Leaderboards, EndlessLeaderboardTimeScope.AllTime, "LEADERBOARD_ID_ENDLESS");
		
		OnUnloadLevel();
		Loader.Load("MainMenu");
	}
	
	public void OnBtnReturnToMenu()
	{
		// Clearing SelectedChallenge puts EndlessContext back into singleMode for the next run.
		_view.ShowConfirmPopup(("quittomain_popup"), () => {
            MonoSingleton<EndlessContext>.Instance.SelectedChallenge = null;
            GameStatisticNew.Instance.TotalCrystals += _model.CrystalsCollected;//Loot left
            MonoSingleton<EndlessContext>.Instance.SelectedChallenge = null;
            _view.CommonController.View.PauseController.Pause(false);
            OnUnloadLevel();
            Loader.Load("MainMenu");
        }, null);
	}
	
	/// <summary>
	/// Reports time in game; it is skipped when the model was never created.
	/// </summary>
	private void OnUnloadLevel()
	{
		if (_model != null)
			MonoSingleton<GameAnalytics>.Instance.TrackEndlessTimeInGame(_model.ElapsedTime);
	}
	
	/// <summary>
	/// Challenge mode plays the score count-up against the opponent; single mode shows the player's
	/// photo.
	/// </summary>
	public void OnDefeatTimerEnd()
	{
		MonoSingleton<GameAnalytics>.Instance.TrackEndlessBestScore(_model.Me.Score.Value);
		_view.ShowFinish(true);
		_view.PanelERGameFinish.UpdateUI(_model);
		
		if(_model.EndlessMode == EndlessMode.challengeMode) {
			_view.PanelERGameFinish.PlayScoreCounting();
		} else {
			_view.PanelERGameFinish.ShowMyPhoto();
		}
	}
	
	public void SendScoreToGameService()
	{
		_view.Context.ReportScore(Convert.ToInt64(_model.Me.Score.Value), "LEADERBOARD_ID_ENDLESS");
	}
	
	
	/// <summary>
	/// Adds the price to both totals, then rebuilds the score bonus. Prices of 3 and 2 give 5
	/// units, which is 50 bonus points.
	/// </summary>
	private void OnCrystalCollected(int price)
	{
		_model.CrystalsCollected += price;
		_crystalsCollectedWithoutSubstract += price;

		scoreComputeOnCrystals = (int) (_crystalsCollectedWithoutSubstract * kCrystalPriceMod);
		_view.PanelERGameTopLeft.UpdateUI(_model);
		_view.PanelERGameHUD.UpdateUI(_model);
	}
	
	private void OnLocalPlayerPhotoLoadedEvent(string pathToPhoto)
	{
		_model.Me.ProfilePhotoPath = pathToPhoto;
	}
	
	/// <summary>
	/// Only the local player's record replaces Me, and only on non-Amazon builds and before a
	/// collision. In challenge mode, the issuing player becomes Enemy with the challenge's score.
	/// </summary>
	private void OnPlayerDataLoadedEvent(List<EndlessPlayer> playerData)
	{
		foreach(EndlessPlayer playerDataItem in playerData) {
			if(playerDataItem.PlayerId == _view.Context.PlayerIdentifier()) {
				if (!GameUtils.IsAmazon () && !_model.IsGameFinished) {
					_model.Me = playerDataItem;
				}

				break;
			}
		}
		
		if(_model.EndlessMode == EndlessMode.challengeMode) {
			foreach (EndlessPlayer playerDataItem in playerData) {
				if (playerDataItem.PlayerId ==
					_view.Context.SelectedChallenge.IssuingPlayerID) {
					_model.Enemy = playerDataItem;
					_model.Enemy.Score.Value = _view.Context.SelectedChallenge.Score.Value;
					_model.Enemy.LoadPhoto();
					break;
				}
			}
		}
		
		_view.PanelERGameHUD.UpdateUI(_model);
	}
	
	/// <summary>
	/// Triggered by an obstacle collision. Input and UI change at once, while the pause, collide
	/// count and defeat panel follow after one second.
	/// </summary>
	public void DeductCrystals(int crystalAmount)
	{
		_view.CommonController.View.InputController.SwipeBlocked = true;
		
		_model.IsGameFinished = true;
		_view.PanelERGameTopRight.UpdateUI(_model);
		
		StartCoroutine(GameUtils.Waiting(1.0f, () => {
			_view.CommonController.View.PauseController.Pause(true);
			_model.Collides += 1;
			_view.ShowDefeat(true);
			_view.PanelERGameDefeat.UpdateUI(_model);
		}));
	}
	
	/// <summary>
	/// Purchased coins go to the global total; the panels are redrawn so they show the new balance.
	/// </summary>
	public void OnPurchaseCoinsSuccess(int amount)
	{
		GameStatisticNew.Instance.TotalCrystals += amount;
		_view.PanelERGameFinish.UpdateUI(_model);
		_view.PanelERGameDefeat.UpdateUI(_model);
		_view.PanelERGameTopLeft.UpdateUI(_model);
	}
}
