/*
 * A singleton facade over a game-service strategy component. Callers use its public methods for
 * sign-in, scores, achievements, challenges, friends and gift requests, and it forwards each call
 * to the strategy. The strategy's callbacks come back through private handlers, which re-raise
 * them as this class's own events. Two handlers do more than relay. Authentication also loads
 * saved-game metadata when on the main menu, requests the challenge list and enables challenge
 * banners. Selecting a challenge sets the run mode and loads the endless level. Accepted gift
 * requests add the crystal amount from their payload to the global total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan;
using CytaVan.Core;
using CytaVan.Utils;
using CytaVan.Domain;

public class EndlessContext : MonoSingleton<EndlessContext>
{
	/// <summary>
	/// Achievement identifier strings; ReportAchievment passes any id it receives unchanged to the
	/// strategy.
	/// </summary>
	public const string kStartedChapterFirst = "ACHIEVEMENT_ID_STARTED_CHAPTER_FIRST";
	public const string kStartedChapterSecond = "ACHIEVEMENT_ID_STARTED_CHAPTER_SECOND";
	public const string kStartedChapterThird = "ACHIEVEMENT_ID_STARTED_CHAPTER_THIRD";
	
	public const string kDefeatedScarablata = "ACHIEVEMENT_ID_DEFEATED_SCARABLATA";
	public const string kDefeatedPrickleMonster = "ACHIEVEMENT_ID_DEFEATED_PRICKLE_MONSTER";
	public const string kDefeatedLizardMonster = "ACHIEVEMENT_ID_DEFEATED_LIZARD_MONSTER";
	public const string kDefeatedRedWillow = "ACHIEVEMENT_ID_DEFEATED_RED_WILLOW";
	public const string kDefeatedWickedWitch = "ACHIEVEMENT_ID_DEFEATED_WICKED_WITCH";
	public const string kDefeatedFireBreather = "ACHIEVEMENT_ID_DEFEATED_FIRE_BREATHER";
	public const string kDefeatedFlameVortexHydra = "ACHIEVEMENT_ID_DEFEATED_FLAME_VORTEX_HYDRA";

	/// <summary>
	/// Assigned only in OnCreate, and every forwarding method below dereferences it, so callers
	/// must wait until the singleton has been created.
	/// </summary>
	private IEndlessService _strategy;

	#region events + delegates
	/// <summary>
	/// Each public event is raised only from its matching private handler, after a null check, so
	/// having no subscribers is harmless.
	/// </summary>
	public event Action <List<EndlessPlayer>> OnPlayerDataLoaded;
	public event Action<string> OnProfilePhotoLoaded;
	public event Action OnPlayerAuthenticated;
	public event Action <string> OnPlayerFailedAuthenticated;
	public event Action<List<EndlessScore>> OnScoresForPlayerIdLoaded;
	public event Action<List<EndlessChallenge>> OnChallengesLoaded;
	public event Action<EndlessChallenge> OnPlayerDidSelectChallenge;
	public event Action OnGiftRequestSentSuccess;
	#endregion

	#region authentication

	public int applicationFirstLaunchMarker;

    private EndlessChallenge selectedChallenge;

	/// <summary>
	/// Also sets endlessMode from the value: null gives singleMode and any challenge gives
	/// challengeMode. EndlessRunnerController copies that mode when a level starts.
	/// </summary>
	public EndlessChallenge SelectedChallenge {
		get { return selectedChallenge; }  
		
		set { 
			endlessMode = EndlessMode.singleMode;
			selectedChallenge = value;
			if(selectedChallenge != null) {
				endlessMode = EndlessMode.challengeMode;
			}
		}
	}
	
	public EndlessMode endlessMode;
	public int challengeCount;
	
	/// <summary>
	/// Adds the strategy as a component on this object, then subscribes to its callbacks, so
	/// results from any later request come back through the handlers below.
	/// </summary>
	protected override void OnCreate()
	{
		_strategy = gameObject.AddComponent<GooglePlayStrategy_ANP>();
		_strategy.OnPlayerDataLoaded += OnPlayerDataLoadedEvent;
		_strategy.OnProfilePhotoLoaded += OnProfilePhotoLoadedEvent;
		_strategy.OnPlayerAuthenticated += OnPlayerAuthenticatedEvent;
		_strategy.OnPlayerFailedToAuthenticate += OnPlayerFailedAuthenticatedEvent;
		_strategy.OnChallengesLoaded += this.OnChallengesLoadedEvent;
		_strategy.OnPlayerDidSelectChallenge += this.OnPlayerDidSelectChallengeEvent;
		_strategy.OnReportScoreFailed += OnReportScoreFailedEvent;
		_strategy.OnReportScoreFinished += OnReportScoreFinishedEvent;
		_strategy.OnRetrieveScoresFailed += OnRetrieveScoresFailedEvent;
		_strategy.OnScoresForPlayerIdLoaded += OnScoresForPlayerIdLoadedEvent;
		_strategy.OnGiftResultSuccess += OnGiftResultSuccessEvent;
		_strategy.OnGameRequestAccepted += OnGameRequestAcceptedEvent;
	}
	
	/// <summary>
	/// Detaches the handlers from the strategy component when this object is disabled.
	/// </summary>
	private void OnDisable()
	{
		_strategy.OnPlayerDataLoaded -= OnPlayerDataLoadedEvent;
		_strategy.OnProfilePhotoLoaded -= OnProfilePhotoLoadedEvent;
		_strategy.OnPlayerAuthenticated -= OnPlayerAuthenticatedEvent;
		_strategy.OnChallengesLoaded -= this.OnChallengesLoadedEvent;
		_strategy.OnPlayerDidSelectChallenge -= this.OnPlayerDidSelectChallengeEvent;		
		_strategy.OnReportScoreFailed -= OnReportScoreFailedEvent;
		_strategy.OnReportScoreFinished -= OnReportScoreFinishedEvent;
		_strategy.OnRetrieveScoresFailed -= OnRetrieveScoresFailedEvent;
		_strategy.OnScoresForPlayerIdLoaded -= OnScoresForPlayerIdLoadedEvent;
		_strategy.OnGiftResultSuccess -= OnGiftResultSuccessEvent;
		_strategy.OnGameRequestAccepted -= OnGameRequestAcceptedEvent;
	}
	
	/// <summary>
	/// Listeners are told first. Then saved-game metadata is loaded, but only while the main menu
	/// scene is active. Finally, challenges are requested, and their result returns through
	/// OnChallengesLoadedEvent.
	/// </summary>
	private void OnPlayerAuthenticatedEvent()
	{
		if(OnPlayerAuthenticated != null) {
			OnPlayerAuthenticated();
		}
		
		if(Application.loadedLevelName == "MainMenu") {
			MonoSingleton<SavedGameService>.Instance.LoadSavedGamesMeta();
		}
		
		LoadChallengesList();
		ConfigureChallengeBanners(true, true ,true);
	}
	
	private void OnPlayerFailedAuthenticatedEvent(string result)
	{
		if(OnPlayerFailedAuthenticated != null) {
			OnPlayerFailedAuthenticated(result);
		}
	}
	
	private void OnPlayerDataLoadedEvent(List<EndlessPlayer> playerData)
	{
		if(OnPlayerDataLoaded != null) {
			OnPlayerDataLoaded(playerData);
		}
	}
	
	private void OnProfilePhotoLoadedEvent(string pathToPhoto)
	{
		if(OnProfilePhotoLoaded != null) {
			OnProfilePhotoLoaded(pathToPhoto);
		}
	}
	
	/// <summary>
	/// The strategy is asked to sign in only when the connectivity check succeeds. On failure the
	/// message is logged and no authentication event is raised.
	/// </summary>
	public void AuthenticateLocalPlayer()
	{
		NetworkService.CheckInternetConnection(
			()	=> {
				Debug.Log("EndlessContext::AuthenticateLocalPlayer Success");
				_strategy.AuthenticateLocalPlayer();
			},
				(errorMsg) => {
				Debug.Log("EndlessContext::AuthenticateLocalPlayer Fail");
			});

		
	}
	
	#endregion
	
	#region scores and leaderboards
	
	/// <summary>
	/// Results arrive later through OnScoresForPlayerIdLoadedEvent, or through the failure
	/// callback, which does nothing.
	/// </summary>
	public void RetrieveScoresForPlayerId(string playerID, string leaderboardID)
	{
		_strategy.RetrieveScoresForPlayerId(playerID, leaderboardID);
	}
	
	#endregion
	
	public bool IsPlayerAuthenticated()
	{
		return _strategy.IsPlayerAuthenticated();
	}
	
	public string PlayerAlias
	{
		get { return _strategy.PlayerAlias(); }
	}
	
	public string PlayerIdentifier()
	{
		return _strategy.PlayerIdentifier();
	}
	
	/// <summary>
	/// Logs the id, then forwards it to the strategy.
	/// </summary>
	public void ReportAchievment(string id)
	{
		Debug.Log("Reported achievment for: "+id);
		_strategy.ReportAchievment(id);
	}
	
	public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge)
	{
		_strategy.ConfigureChallengeBanners(showBannerForLocallyCompletedChallenge, showBannerForLocallyReceivedChallenge, showBannerForRemotelyCompletedChallenge);
	}
	
	
	
	/// <summary>
	/// The players requested here come back through OnPlayerDataLoadedEvent, and photos through
	/// OnProfilePhotoLoadedEvent.
	/// </summary>
	public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages)
	{
		_strategy.LoadPlayerData(playerIdArray, loadProfileImages);
	}
	
	public void LoadProfilePhotoForLocalPlayer()
	{
		_strategy.LoadProfilePhotoForLocalPlayer();
	}
	
	
	public void LoadChallengesList()
	{
		_strategy.LoadChallengesList();
	}
	
	public void ShowGameCenterViewController(EndlessViewControllerState viewState, EndlessLeaderboardTimeScope timeScope, string leaderboardId)
	{
		_strategy.ShowGameCenterViewController(viewState, timeScope, leaderboardId);
	}
	
	public void ReportScore(long score, string leaderboardId)
	{
		_strategy.ReportScore(score, leaderboardId);
	}
	
	public void GetFriends()
	{
		_strategy.RetrieveFriends();
	}
	
	/// <summary>
	/// The payload string is what OnGameRequestAcceptedEvent later parses as a crystal amount when
	/// a request is accepted.
	/// </summary>
	public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "")
	{
		_strategy.SendGiftRequest(type, requestLifetimeDays, icon, description, playload);
	}

	public void ShowGameGifts()
	{
		_strategy.ShowGameGifts();
	}
	/// <summary>
	/// Keeps only challenges in the Pending state and passes that filtered list to listeners.
	/// challengeCount grows by the number kept, and nothing in this class resets it, so repeated
	/// loads add up: two loads of three pending challenges leave it at 6.
	/// </summary>
	public void OnChallengesLoadedEvent(List<EndlessChallenge> gameCenterChallenges)
	{
		
		List<EndlessChallenge> challenges = new List<EndlessChallenge>();
		
		for(int i = 0; i < gameCenterChallenges.Count; i++) {
			if(gameCenterChallenges[i].State == EndlessChallengeState.Pending) {
				challenges.Add(gameCenterChallenges[i]);
				challengeCount++;
			}
		}
		MonoLog.Log(MonoLog.Channel.GameCenter, "Endless::Context challengeCount " + challengeCount);
		if(OnChallengesLoaded != null) {
			OnChallengesLoaded(challenges);
		}
	}
	

	/// <summary>
	/// The challenge is stored before the level loads, so the endless level reads challengeMode and
	/// can look up the issuing player and score.
	/// </summary>
	public void OnPlayerDidSelectChallengeEvent(EndlessChallenge endlessChallenge)
	{
		PlayerPrefs.SetInt("Endless", 777);
		SelectedChallenge = endlessChallenge;
        Loader.Load("EndlessLevel01");

		if(OnPlayerDidSelectChallenge != null) {
			OnPlayerDidSelectChallenge(endlessChallenge);
		}
	}
	
	// these events might be useful in the future if we
	// want to communicate the score reporting status to
	// players via a progress bar or something...
	
	private void OnReportScoreFailedEvent(string message)
	{
		return;
	}
	
	private void OnReportScoreFinishedEvent(string message)
	{
		return;
	}
	
	private void OnRetrieveScoresFailedEvent(string message)
	{
		return;
	}
	
	/// <summary>
	/// Relays loaded scores unchanged; the other score callbacks above are ignored.
	/// </summary>
	private void OnScoresForPlayerIdLoadedEvent(List<EndlessScore> scores)
	{
		if(OnScoresForPlayerIdLoaded != null) {
			OnScoresForPlayerIdLoaded(scores);
		}
	}

	private void OnGiftResultSuccessEvent()
	{
		if(OnGiftRequestSentSuccess != null) {
			OnGiftRequestSentSuccess();
		}
	}

	/// <summary>
	/// Credits each accepted request in turn, so several gifts add up in one call.
	/// </summary>
	private void OnGameRequestAcceptedEvent(List<GPGameRequest> gifts)
	{
		foreach(GPGameRequest gift in gifts)
		{
			// The log shows the id and payload only when the id is not null.
			Debug.Log("EndlessContext::OnGameRequestAcceptedEvent Request " + (gift.id != null ? gift.id + " accepted. Playload: " + gift.playload : " "));

			int cur = 0;
			try
			{
				// A payload of "50" adds 50. A null payload converts to 0, and text that is not a
				// number or overflows an int throws, which the catch turns into 0.
				cur = Convert.ToInt32(gift.playload);
			}
			catch(Exception ex)
			{
				Debug.LogError("EndlessContext::OnGameRequestAcceptedEvent Exception " + ex.ToString() + " source data " + gift.playload);
				Debug.LogException(ex);
				cur = 0;
			}

			// Negative amounts are clamped to 0, so a gift can never reduce the crystal total.
			if(cur < 0)
			{
				Debug.LogError("EndlessContext::OnGameRequestAcceptedEvent Negative amount in source data " + gift.playload);
				cur = 0;
			}

			GameStatisticNew.Instance.TotalCrystals += cur;
			// The menu UI is refreshed only when a menu facade instance exists; otherwise only the
			// total changes.
			if(MenuFacade.Instance != null)
				MenuFacade.Instance.View.UpdateUI();
		}
	}
	
}
