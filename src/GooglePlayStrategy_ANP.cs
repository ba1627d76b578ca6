/*
 * Connects the game-service interface to the GooglePlayManager singleton. The public methods pass
 * authentication checks, leaderboard, achievement, gift and player-identity requests on to
 * GooglePlayManager.Instance. A few private handlers convert its results into the interface's
 * score and player types and then raise the matching events, so subscribers get data only through
 * those events. Player photos live under Application.persistentDataPath as "<playerId>.png" with
 * colons removed. The player-loaded handler and the DownloadAndSave coroutine both rely on this
 * shared naming.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using CytaVan.Domain;
using CytaVan.Utils;

public class GooglePlayStrategy_ANP : MonoBehaviour, IGameService {
	public event Action OnPlayerAuthenticated;
	public event Action<string> OnPlayerFailedToAuthenticate;
	public event Action<string> OnLoadPlayerDataFailed;
	/// <summary>
	/// Raised by OnLoadPlayerCompletedEvent with a list that always holds exactly one player.
	/// </summary>
	public event Action<List<GameServicePlayer>> OnPlayerDataLoaded;
	/// <summary>
	/// Raised by OnLoadScoresSucceededEvent with every received score converted to
	/// GameServiceScore.
	/// </summary>
	public event Action<List<GameServiceScore>> OnScoresForPlayerIdLoaded;
	public event Action<string> OnScoresForPlayerIdFailed;
	public event Action<string> OnProfilePhotoLoaded;
	public event Action<string> OnProfilePhotoFailed;
	public event Action<string> OnReportScoreFailed;
	public event Action<string> OnReportScoreFinished;
	public event Action<string> OnRetrieveScoresFailed;
	public event Action<List<GameServiceChallenge>> OnChallengesLoaded;
	public event Action<GameServiceChallenge> OnPlayerDidSelectChallenge;
	public event Action OnGiftResultSuccess;
	public event Action<List<GPGameRequest>> OnGameRequestAccepted;
	public event Action<List<GPGameRequest>> OnPendingGiftsDetected;
	public event Action<string> OnAchievmentUpdated;
	public event Action<string> OnAchievmentUpdateFailed;
	public event Action<GooglePlayConnectionResult> OnConnectionResultReceived;
	public event Action<string> OnTokenLoaded;

	void OnEnable() {
	}

	void OnDisable() {
	}

	public void AuthenticateLocalPlayer() {
	}
	
	public bool IsPlayerAuthenticated() {
		// Only STATE_CONNECTED counts as authenticated, so any other connection state returns
		// false.
		return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
	}

	public void ShowGameCenterViewController(GameServiceViewControllerState viewState, GameServiceLeaderboardTimeScope timeScope, string leaderboardId) {
		// Only the Achievements view state opens the achievements UI. Every other state opens the
		// leaderboard named by leaderboardId, and timeScope is never passed on.
		if (viewState == GameServiceViewControllerState.Achievements) {
			GooglePlayManager.Instance.ShowAchievementsUI();			
		}
		else {
			GooglePlayManager.Instance.ShowLeaderBoardById(leaderboardId);			
		}
	}

	public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge) {

	}

	public void LoadChallengesList() {

	}
	
	public void ReportScore(long score, string leaderboardId) {
		// The manager takes its arguments in the opposite order to this method: leaderboard id
		// first, then score.
		GooglePlayManager.Instance.SubmitScoreById(leaderboardId, score);
	}
	
	public void RetrieveFriends() {
	}

	public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "") {
		// A null icon becomes a blank 32x32 ARGB32 texture without mipmaps, so the manager always
		// receives a texture.
		if (icon == null) {
			icon = new Texture2D(32, 32, TextureFormat.ARGB32, false);
		}

		GooglePlayManager.Instance.SendGiftRequest(type, requestLifetimeDays, icon, description, playload);
	}
	
	public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages) {
		// Ids missing from the manager's players dictionary are skipped, and a null array throws
		// at Length.
		for (int i = 0; i < playerIdArray.Length; i++) {
			if (GooglePlayManager.Instance.players.ContainsKey(playerIdArray[i])) {
				GooglePlayerTemplate player = GooglePlayManager.Instance.players[playerIdArray[i]] as GooglePlayerTemplate;
			}
		}
	}
	
	public void RetrieveScoresForPlayerId(string playerId, string leaderboardId) {
		// Asks the manager to load all leaderboards. Neither playerId nor leaderboardId is used to
		// narrow the request.
		GooglePlayManager.Instance.LoadLeaderBoards();
	}
	
	public string PlayerIdentifier() {
        // With no current player this returns an empty string rather than null, and PlayerAlias
        // below does the same.
        if(GooglePlayManager.Instance.player != null)
		    return GooglePlayManager.Instance.player.playerId;        
        
        return string.Empty;
	}
	
	public string PlayerAlias() {
        if(GooglePlayManager.Instance.player != null)
            return GooglePlayManager.Instance.player.name;

		return string.Empty;
	}

	public void ReportAchievment(string id) {
		GooglePlayManager.Instance.UnlockAchievementById(id);
	}

	public void LoadProfilePhotoForLocalPlayer() {
	}

	void OnPlayerAuthenticatedEvent(string result) {
		Debug.Log("GooglePlayStrategy::OnPlayerAuthenticatedEvent " + result);
	}
	void OnPlayerFailedToAuthenticateEvent(string result) {
		Debug.LogWarning("GooglePlayStrategy::OnPlayerFailedToAuthenticateEvent " + result);
	}

	void OnReportScoreFinishedEvent(string key, Dictionary<string, object> result) {
	}

	void OnReportScoreFailedEvent(string key, string errorMsg) {
	}

	void OnAchievmentUpdatedEvent(bool succes, string id) {
	}
	
	//		Events
	void OnLoadLeaderboardsEvent(GooglePlayResult result) {
		if (result.isSuccess) {
		}
	}
	
	void OnLoadScoresSucceededEvent(List<GPScore> scores) {
		List<GameServiceScore> _items = new List<GameServiceScore>();

		// The order of the scores is preserved, so subscribers see them as the manager delivered
		// them.
		for (int i = 0; i < scores.Count; i++) {
			_items.Add(new GameServiceScore(scores[i]));
		}

		// An empty score list still raises the event, carrying an empty list.
		if (OnScoresForPlayerIdLoaded != null)
			OnScoresForPlayerIdLoaded(_items);
	}
	
	void OnLoadScoresFailedEvent(string key, string msgError) {
	}
	
	void OnLoadPlayerCompletedEvent(GooglePlayerTemplate player, string key) {
		List<GameServicePlayer> players = new List<GameServicePlayer>();

		GameServicePlayer p = new GameServicePlayer();
		// The Google player has one name, so it fills both Alias and DisplayName.
		p.Alias = player.name;
		p.DisplayName = player.name;
		p.PlayerId = player.playerId;
		// For example, playerId "g:123" becomes "g123.png" under persistentDataPath.
		// DownloadAndSave writes exactly this name, so this path points at its saved file.
		p.ProfilePhotoPath = System.IO.Path.Combine(Application.persistentDataPath, String.Format("{0}.png", p.PlayerId).Replace(":", String.Empty));

		p.LoadPhoto();

		players.Add(p);

		if (OnPlayerDataLoaded != null)
			OnPlayerDataLoaded(players);
	}
	
	void OnProfilePhotoLoadedEvent(string pathToImage) {
	}
	
	//			
	//		Events from Android SDK
	//	
	void OnAchivementUpdated(GP_AchievementResult result) {
	}
	
	void OnAchievementLoaded(GooglePlayResult result) {
	}
	
	void OnScoreSubmited(GP_LeaderboardResult result) {
	}
	
	void OnScoreRequestReceived(GP_LeaderboardResult result)  {
	}
	
	void OnPlayerDisconnected() {		
	}
	
	void OnPlayerConnected()    {
	}
	
	void OnConnectionResult(GooglePlayConnectionResult result) {
	}
	
	void OnConnectionStateChanged(GPConnectionState connectionState) {
	}
	
	void OnGiftResult(GooglePlayGiftRequestResult result) {
	}
	
	void OnFriendListLoaded(GooglePlayResult result) {
	}
	
	void OnPendingGiftsDetectedEvent(List<GPGameRequest> requests) {
	}

	//Call this event when you player go to requests list and press a button "Accept gift"
	public void ShowGameGifts() {
		// Opens the manager's dialog where the player can accept received requests.
		GooglePlayManager.Instance.ShowRequestsAccepDialog();
	}
	
	void OnGameRequestAcceptedEvent(List<GPGameRequest> gifts) {
	}
	
	void OnAccsLoaded(List<string> accounts ) {
		string text = "Device contains following google accounts:\n";
		foreach(string accName in GooglePlayManager.Instance.deviceGoogleAccountList) {
			text += accName + "\n";
		}
	}
	
	void OnTokenLoadedEvent(string token) {
		Debug.Log("GooglePlayStrategy_ANP::OnTokenLoadedEvent g+ token loaded");
	}

	IEnumerator DownloadAndSave(string url, string playerId) {
		// The file name is built with the same rule as ProfilePhotoPath in
		// OnLoadPlayerCompletedEvent, so both refer to one cached file per player.
		string imageFileName = String.Format("{0}.png", playerId).Replace(":", String.Empty);
		string folderToSave = Application.persistentDataPath;

		// If the file is already cached, the coroutine ends before any download starts.
		if (IOSystem.IsFileExist(folderToSave, imageFileName))
			yield break;
		
		WWW www = new WWW(url);
		yield return www;

		// On any download error nothing is written, so a later call will try again.
		if (!String.IsNullOrEmpty(www.error))
			yield break;
		
		// The file is checked again after the yield, because another download may have written it
		// while this one was waiting.
		if (!IOSystem.IsFileExist(folderToSave, imageFileName)) {
			// The downloaded image is decoded into a texture and re-encoded as PNG, so the
			// contents match the .png name whatever format the server sent.
			byte[] bytes = www.texture.EncodeToPNG();
			IOSystem.SaveBytes(Application.persistentDataPath, imageFileName, ref bytes, false, false);
		}
	}
}
