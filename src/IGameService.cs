/*
 * Game-service facade for authentication, scores, challenges, player data and gifts. Most request
 * methods return void, so their results are exposed only through the success and failure events
 * declared above them, and a caller should subscribe to the matching pair, such as
 * OnPlayerDataLoaded and OnLoadPlayerDataFailed, before making the request.
 */
using System;
using System.Collections.Generic;
using CytaVan.Domain;
using UnityEngine;


public interface IGameService
{
	event Action<string> OnProfilePhotoLoaded;
	event Action<string> OnProfilePhotoFailed;
	event Action OnPlayerAuthenticated;
	event Action<string> OnPlayerFailedToAuthenticate;
	event Action<string> OnTokenLoaded;

	event Action<string> OnReportScoreFailed;
	event Action<string> OnReportScoreFinished;
	
	event Action<string> OnRetrieveScoresFailed;
	
	event Action<List<GameServicePlayer>> OnPlayerDataLoaded;
	event Action<string> OnLoadPlayerDataFailed;

	event Action<List<GameServiceScore>> OnScoresForPlayerIdLoaded;
	event Action<string> OnScoresForPlayerIdFailed;

	event Action<List<GameServiceChallenge>> OnChallengesLoaded;
	event Action<GameServiceChallenge> OnPlayerDidSelectChallenge;

	event Action OnGiftResultSuccess;
	event Action<List<GPGameRequest>> OnGameRequestAccepted;

	void AuthenticateLocalPlayer();

	/// <summary>
	/// Synchronous check, unlike AuthenticateLocalPlayer, which reports back through
	/// OnPlayerAuthenticated or OnPlayerFailedToAuthenticate.
	/// </summary>
	bool IsPlayerAuthenticated();
	
	string PlayerIdentifier();

	string PlayerAlias();

	void LoadProfilePhotoForLocalPlayer();

	/// <summary>
	/// Each flag controls banners separately for locally completed, locally received and remotely
	/// completed challenges.
	/// </summary>
	void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge,
	                               bool showBannerForLocallyReceivedChallenge,
	                               bool showBannerForRemotelyCompletedChallenge);

    void LoadChallengesList();

	/// <summary>
	/// A viewState of Default has the value -1; leaderboardId selects which board is shown.
	/// </summary>
	void ShowGameCenterViewController(GameServiceViewControllerState viewState,
	                                  GameServiceLeaderboardTimeScope timeScope,
									  string leaderboardId);

	void ReportScore(long score, string leaderboardId);
	
	/// <summary>
	/// Loads several players in one call; loadProfileImages also requests their photos.
	/// </summary>
	void LoadPlayerData(string[] playerIdArray, bool loadProfileImages);

	void RetrieveFriends();

	void RetrieveScoresForPlayerId(string playerId,
	                               string leaderboardId);
	
	void ReportAchievment(string id);

	/// <summary>
	/// The payload parameter defaults to an empty string, so callers may leave it out.
	/// </summary>
	void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays,
		Texture2D icon, string description, string playload = "");

	void ShowGameGifts();

}
