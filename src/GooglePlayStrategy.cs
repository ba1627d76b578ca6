/*
 * Connects the game's IGameService interface to the Google Play Games platform by forwarding each
 * call to PlayGamesPlatform.Instance. Platform results arrive later through callbacks, which are
 * turned into this class's C# events, so subscribers must be attached before the call that raises
 * them. Profile photos are stored as PNG files under Application.persistentDataPath, named after
 * the player id with colons removed. LoadPlayerData and the DownloadAndSave coroutine build that
 * name the same way, so they read and write the same files. Enabling the component registers two
 * debug console commands that query the signed-in account.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames.BasicApi;

using CytaVan.Domain;
using CytaVan.Utils;

using PribeZa.Debuger;

/// <summary>
/// Derives from MonoBehaviour so it can run the photo download as a coroutine with StartCoroutine,
/// and so OnEnable is called.
/// </summary>
public class GooglePlayStrategy : MonoBehaviour, IGameService
{
    public event Action OnPlayerAuthenticated;
    public event Action<string> OnPlayerFailedToAuthenticate;
    public event Action<string> OnLoadPlayerDataFailed;
    public event Action<List<GameServicePlayer>> OnPlayerDataLoaded;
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

    /// <summary>
    /// Runs every time the component is enabled, registering the getEmail and getPlayerStats
    /// console commands under these names.
    /// </summary>
    void OnEnable()
    {
        PribeZa.Debuger.Console.RegisterCommand("getEmail", CMDGetEmail, "Return current account email");
        PribeZa.Debuger.Console.RegisterCommand("getPlayerStats", CMDGetPlayerStats, "Request Player Stats");
    }

    #region IGameService implementation
    /// <summary>
    /// Authentication is requested only when the player is not already signed in. In the
    /// already-signed-in case neither OnPlayerAuthenticated nor OnPlayerFailedToAuthenticate fires,
    /// so callers that wait on an event should check IsPlayerAuthenticated first.
    /// </summary>
    public void AuthenticateLocalPlayer()
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((state) =>
                    {
                        if (state)
                        {
                            Debug.Log("GooglePlayStrategy::AuthenticateLocalPlayer authenticate result: " + state);
                            if (OnPlayerAuthenticated != null)
                                OnPlayerAuthenticated();
                        } else
                        {
                            // The callback gives only a bool, so the failure handler passes a
                            // fixed message rather than a platform reason.
                            Debug.LogError("GooglePlayStrategy::AuthenticateLocalPlayer authenticate result: " + state);
                            if (OnPlayerFailedToAuthenticate != null)
                                OnPlayerFailedToAuthenticate("Error Occured. Something goes wrong");
                        }
                    }
                );
    }

    public bool IsPlayerAuthenticated() {
        return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
    }

    /// <summary>
    /// Only the Achievements state opens the achievements UI; every other state opens the
    /// leaderboard UI for leaderboardId, and timeScope is not passed on.
    /// </summary>
    public void ShowGameCenterViewController(GameServiceViewControllerState viewState, GameServiceLeaderboardTimeScope timeScope, string leaderboardId)
    {
        if (viewState == GameServiceViewControllerState.Achievements)
            GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
        else
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
    }

    public void ShowGameGifts() { }
    public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge){}
    public void LoadChallengesList(){}

    /// <summary>
    /// The lambda captures score and leaderboardId, so both the success message and the failure
    /// message name the exact submission. For example, 1200 sent to "lb1" yields "Success Score
    /// 1200 report to lb1".
    /// </summary>
    public void ReportScore(long score, string leaderboardId)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(
            score, leaderboardId, (state) =>
                {
                    if (state)
                    {
                        if (OnReportScoreFinished != null)
                            OnReportScoreFinished(
                                string.Format(
                                    "Success Score {0} report to {1}", score, leaderboardId
                    ));
                    } else
                    {
                        if (OnReportScoreFailed != null)
                            OnReportScoreFailed(
                                string.Format(
                                    "Error Score {0} report to {1}", score, leaderboardId
                    ));
                    }
                }
        );
    }

    public void RetrieveFriends()
    {
    }

    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "")
    {
        if (icon == null)
            icon = new Texture2D(32, 32, TextureFormat.ARGB32, false);
    }

    /// <summary>
    /// The platform callback receives one profile per returned user. OnPlayerDataLoaded is raised
    /// once per profile with a one-element list, so three profiles raise it three times. An empty
    /// result raises no event at all.
    /// </summary>
    public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.LoadUsers(playerIdArray,
            (IUserProfile[] playersData) => {
                for (int i = 0; i < playersData.Length; i++)
                {
                    IUserProfile player = playersData[i];

                    // The list is created inside the loop, so each event carries only the current
                    // player and never the ones before it.
                    List<GameServicePlayer> resultPlayers = new List<GameServicePlayer>();

                    GameServicePlayer player1 = new GameServicePlayer();
                    player1.Alias = player.userName;
                    player1.DisplayName = player.userName;
                    player1.PlayerId = player.id;
                    // Builds the same file name that DownloadAndSave uses: an id of "g:123"
                    // becomes "g123.png" under the persistent data folder.
                    player1.ProfilePhotoPath = System.IO.Path.Combine(Application.persistentDataPath, string.Format("{0}.png", player1.PlayerId).Replace(":", string.Empty));

                    // SavePhoto is called only when the platform returned an image, while
                    // LoadPhoto runs in either case after it, using the path set above.
                    if (player.image != null)
                        player1.SavePhoto(player.image);

                    player1.LoadPhoto();

                    resultPlayers.Add(player1);

                    if (OnPlayerDataLoaded != null)
                        OnPlayerDataLoaded(resultPlayers);
                }

            }
        );
    }

    /// <summary>
    /// The request is fixed at the top five public all-time scores of leaderboardId. A null result
    /// is reported through OnScoresForPlayerIdFailed instead of as an empty list.
    /// </summary>
    public void RetrieveScoresForPlayerId(string playerId, string leaderboardId)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(leaderboardId,
            LeaderboardStart.TopScores, 5, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData scoreData) => {
                if (scoreData != null)
                {
                    IScore[] scores = scoreData.Scores;
                    List<GameServiceScore> resultScores = new List<GameServiceScore>();
                    // Each platform IScore is wrapped in a GameServiceScore, in the order the
                    // platform returned them.
                    for (int i = 0; i < scores.Length; i++)
                    {
                        resultScores.Add(new GameServiceScore(scores[i]));
                    }

                    if (OnScoresForPlayerIdLoaded != null)
                        OnScoresForPlayerIdLoaded(resultScores);
                } else
                {
                    if (OnScoresForPlayerIdFailed != null)
                        OnScoresForPlayerIdFailed("Error. While Getting scores");
                }
            }
        );
    }

    public string PlayerIdentifier()
    {
        return GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();
    }

    public string PlayerAlias()
    {
        return GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName();
    }

    public void ReportAchievment(string achievementId)
    {
        // Reports progress of 100, which marks the achievement fully complete. Both the success
        // and the failure event receive the achievement id so listeners can match the result to
        // the request.
        GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, 100, (bool result) =>
            {
                if (result)
                {
                    if (OnAchievmentUpdated != null)
                        OnAchievmentUpdated(achievementId);
                } else
                {
                    if (OnAchievmentUpdateFailed != null)
                        OnAchievmentUpdateFailed(achievementId);
                }
            });
    }

    /// <summary>
    /// Reads the photo URL and user id from the signed-in player and starts the download. No event
    /// is raised here; the coroutine only writes the file.
    /// </summary>
    public void LoadProfilePhotoForLocalPlayer()
    {
        string photoURL = GooglePlayGames.PlayGamesPlatform.Instance.GetUserImageUrl();
        string playerId = GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();

        Debug.Log(string.Format("GooglePlayStrategy::LoadProfilePhotoForLocalPlayer for userId {0} from {1}", playerId, photoURL));

        StartCoroutine(DownloadAndSave(photoURL, playerId));
    }
    #endregion

    #region Console registrations

    /// <summary>
    /// Console command. It returns an error text when no player is signed in, and also when the
    /// platform returns a null or empty email.
    /// </summary>
    private object CMDGetEmail(params string[] args)
    {
        string result = string.Empty;

        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            result = "Error. Need Authenticated before!";
        else
            result = GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail();

        if (string.IsNullOrEmpty(result))
            result = "Error. eMail Not Ready Yet";

        return result;
    }

    /// <summary>
    /// Console command. It returns "Request Send" at once, while the statistics arrive later in the
    /// callback.
    /// </summary>
    private object CMDGetPlayerStats(params string[] args)
    {
        Debug.Log("GooglePlayStrategy::CMDGetPlayerStats");
        GooglePlayGames.PlayGamesPlatform.Instance.GetPlayerStats((CommonStatusCodes statusCode, PlayerStats playerStats) => {
            // The text starts with the status code. On success, each statistic is appended only if
            // its Has... check passes; otherwise "***no info***" is appended in its place.
            string val = string.Format("PlayerStats statusCode {0}", statusCode);
            if (statusCode == CommonStatusCodes.Success)
            {
                val += string.Format("Valid {0}\n", playerStats.Valid);

                if (playerStats.HasNumberOfPurchases())
                    val += string.Format("NumberOfPurchases {0}\n", playerStats.NumberOfPurchases);
                else
                    val += string.Format("NumberOfPurchases {0}\n", "***no info***");

                if (playerStats.HasNumberOfSessions())
                    val += string.Format("NumberOfSessions {0}\n", playerStats.NumberOfSessions);
                else
                    val += string.Format("NumberOfSessions {0}\n", "***no info***");

                if (playerStats.HasAvgSessonLength())
                    val += string.Format("AvgSessonLength {0}\n", playerStats.AvgSessonLength);
                else
                    val += string.Format("AvgSessonLength {0}\n", "***no info***");

                if (playerStats.HasDaysSinceLastPlayed())
                    val += string.Format("DaysSinceLastPlayed {0}\n", playerStats.DaysSinceLastPlayed);
                else
                    val += string.Format("DaysSinceLastPlayed {0}\n", "***no info***");

                if (playerStats.HasSessPercentile())
                    val += string.Format("SessPercentile {0}\n", playerStats.SessPercentile);
                else
                    val += string.Format("SessPercentile {0}\n", "***no info***");

                if (playerStats.HasChurnProbability())
                    val += string.Format("ChurnProbability {0}\n", playerStats.ChurnProbability);
                else
                    val += string.Format("ChurnProbability {0}\n", "***no info***");
            }
        });
        return "Request Send";
    }
    #endregion

    /// <summary>
    /// Coroutine that downloads the image at url and caches it as a PNG named after playerId.
    /// </summary>
    private IEnumerator DownloadAndSave(string url, string playerId)
    {
        string imageFileName = string.Format("{0}.png", playerId).Replace(":", string.Empty);
        string folderToSave = Application.persistentDataPath;

        // If the file is already cached, no request is made, so an existing photo is never
        // refreshed by this method.
        if (IOSystem.IsFileExist(folderToSave, imageFileName))
            yield break;

        WWW www = new WWW(url);
        yield return www;

        // Any download error ends the coroutine silently without writing a file.
        if (!String.IsNullOrEmpty(www.error))
            yield break;

        // Existence is checked again after the yield, because the same file may have been written
        // while the download was in progress; in that case the existing file is left untouched.
        if (!IOSystem.IsFileExist(folderToSave, imageFileName))
        {
            // The downloaded texture is re-encoded to PNG before saving, so the stored file
            // matches the .png name whatever format the server returned.
            byte[] bytes = www.texture.EncodeToPNG();
            IOSystem.SaveBytes(Application.persistentDataPath,
                                   imageFileName.ToString(), ref bytes);
        }
    }
}
