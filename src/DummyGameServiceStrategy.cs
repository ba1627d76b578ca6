/*
 * Implements IGameService as a MonoBehaviour that does nothing. Every request method returns at
 * once, none of the declared events is raised by this class, and the player is always reported as
 * not authenticated. The only data it returns are a single-space player identifier and the
 * operating-system user name as the alias.
 */
using UnityEngine;
using System;
using CytaVan.Domain;
using System.Collections.Generic;

public class DummyGameServiceStrategy : MonoBehaviour, IGameService {
    private string playerId = string.Empty;

    /// <summary>
    /// These events are declared to satisfy IGameService; handlers can subscribe, but nothing in
    /// this class invokes them.
    /// </summary>
    public event Action OnPlayerAuthenticated;
    public event Action<string> OnPlayerFailedToAuthenticate;
    public event Action<string> OnLoadPlayerDataFailed;
    public event Action<List<GameServicePlayer>> OnPlayerDataLoaded;
    public event Action<List<GameServiceScore>> OnScoresForPlayerIdLoaded;
    public event Action<string> OnScoresForPlayerIdFailed;
    public event Action<string> OnProfilePhotoLoaded;
    public event Action<string> OnProfilePhotoFailed;
    public event Action<string> OnReportScoreFailed;
    public event Action<string> OnRetrieveScoresFailed;
    public event Action<string> OnReportScoreFinished;
    public event Action<List<GameServiceChallenge>> OnChallengesLoaded;
    public event Action<GameServiceChallenge> OnPlayerDidSelectChallenge;
    public event Action OnGiftResultSuccess;
    public event Action<System.Collections.Generic.List<GPGameRequest>> OnGameRequestAccepted;
    public event Action<string> OnTokenLoaded;
    public event Action<System.Collections.Generic.List<GPGameRequest>> OnPendingGiftsDetected; 
    public event Action<string> OnAchievmentUpdated;
    public event Action<string> OnAchievmentUpdateFailed;

    /// <summary>
    /// No authentication takes place, so neither OnPlayerAuthenticated nor
    /// OnPlayerFailedToAuthenticate fires from here.
    /// </summary>
    public void AuthenticateLocalPlayer() {}

    public bool IsPlayerAuthenticated() {
        // This is always false, whether or not AuthenticateLocalPlayer has been called.
        return false;
    }

    public void ShowGameCenterViewController(GameServiceViewControllerState viewState, GameServiceLeaderboardTimeScope timeScope, string leaderboardId) {}

    public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge) {}

    public void LoadChallengesList() {}

    public void ReportScore(long score, string leaderboardId) {}

    public void RetrieveFriends() {}

    /// <summary>
    /// All arguments, including the icon and the optional payload, are ignored.
    /// </summary>
    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "") {}

    public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages) {}

    public void RetrieveScoresForPlayerId(string playerId, string leaderboardId) {}

    public string PlayerIdentifier() {
        // An empty id is replaced once with a single space, so callers always get a non-empty
        // string that stays the same on later calls.
        if (string.IsNullOrEmpty(playerId)) {
            playerId = " ";
        }
        return playerId;
    }

    public string PlayerAlias() {
        // Environment.UserName is the account running the process, so the alias depends on the
        // machine and user.
        return Environment.UserName;
    }

    public void ReportAchievment(string id) {}

    public void LoadProfilePhotoForLocalPlayer() {}

    public void ShowGameGifts() {}
}
