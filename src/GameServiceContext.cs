/*
 * Keeps a single game-service front end that hands every request to an IGameService strategy and
 * re-raises the strategy's callbacks as its own events. OnCreate adds a GooglePlayStrategy
 * component, subscribes to its callbacks and schedules authentication, which goes ahead only if
 * the internet check succeeds. A successful login triggers a challenge load and banner setup.
 * Loaded challenges are cached and filtered, and accepted game requests are turned into gold in
 * the app wallet. Every public method uses _strategy, so none of them can run before OnCreate has
 * assigned it.
 */
using UnityEngine;
using System.Collections.Generic;
using CytaVan.Domain;
using System;
using CytaVan.Core;
using CytaVan.Utils;

[CytaVan.Core.AppSingleton]
public class GameServiceContext : DonDestroyMonoSingleton<GameServiceContext>
{
    #region Achievments
    /// <summary>
    /// Achievement IDs meant for ReportAchievment, which passes the string to the strategy
    /// unchanged.
    /// </summary>
    public const string kStartedChapterFirst = "YOUR_ACHIEVEMENT_ID_STARTED_CHAPTER_FIRST";
    public const string kStartedChapterSecond = "YOUR_ACHIEVEMENT_ID_STARTED_CHAPTER_SECOND";
    public const string kStartedChapterThird = "YOUR_ACHIEVEMENT_ID_STARTED_CHAPTER_THIRD";
    public const string kDefeatedScarablata = "YOUR_ACHIEVEMENT_ID_DEFEATED_SCARABLATA";
    public const string kDefeatedPrickleMonster = "YOUR_ACHIEVEMENT_ID_DEFEATED_PRICKLE_MONSTER";
    public const string kDefeatedLizardMonster = "YOUR_ACHIEVEMENT_ID_DEFEATED_LIZARD_MONSTER";
    public const string kDefeatedRedWillow = "YOUR_ACHIEVEMENT_ID_DEFEATED_RED_WILLOW";
    public const string kDefeatedWickedWitch = "YOUR_ACHIEVEMENT_ID_DEFEATED_WICKED_WITCH";
    public const string kDefeatedFireBreather = "YOUR_ACHIEVEMENT_ID_DEFEATED_FIRE_BREATHER";
    public const string kDefeatedFlameVortexHydra = "YOUR_ACHIEVEMENT_ID_DEFEATED_FLAME_VORTEX_HYDRA";
    #endregion
    /// <summary>
    /// Set once in OnCreate and used by every public call, so calling any of them earlier throws a
    /// NullReferenceException.
    /// </summary>
    IGameService _strategy;
    /// <summary>
    /// Overwritten whenever the strategy reports that the player picked a challenge.
    /// </summary>
    private GameServiceChallenge selectedChallenge;
    private Texture2D _coinsLogoForGift;
    /// <summary>
    /// Reset and recounted on each challenge load, and it counts only Pending challenges.
    /// </summary>
    public int challengeCount;

    #region Properties

    public GameServiceChallenge SelectedChallenge
    {
        get { return selectedChallenge; }
        set { selectedChallenge = value; }
    }
    #endregion
    #region Events

    public event Action<List<GameServicePlayer>> OnPlayerDataLoaded;

    public event Action<string> OnProfilePhotoLoaded;

    public event Action OnPlayerAuthenticated;

    public event Action<string> OnPlayerFailedAuthenticated;

    public event Action<List<GameServiceScore>> OnScoresForPlayerIdLoaded;

    public event Action<List<GameServiceChallenge>> OnChallengesLoaded;

    public event Action<GameServiceChallenge> OnPlayerDidSelectChallenge;

    public event Action OnGiftRequestSentSuccess;

    public event Action<string> OnTokenLoaded;

    #endregion

    #region App Singleton

    protected override void OnCreate()
    {
        // The strategy is a component on this same GameObject, so it lives and dies with the
        // context.
        _strategy = gameObject.AddComponent<GooglePlayStrategy>();

        // All subscriptions are made before the delayed authentication below, so no early callback
        // is missed.
        _strategy.OnTokenLoaded += OnTokenLoadedEvent;
        _strategy.OnPlayerDataLoaded += OnPlayerDataLoadedEvent;
        _strategy.OnProfilePhotoLoaded += OnProfilePhotoLoadedEvent;
        _strategy.OnPlayerAuthenticated += OnPlayerAuthenticatedEvent;
        _strategy.OnPlayerFailedToAuthenticate += OnPlayerFailedAuthenticatedEvent;
        _strategy.OnChallengesLoaded += OnChallengesLoadedEvent;
        _strategy.OnPlayerDidSelectChallenge += OnPlayerDidSelectChallengeEvent;
        _strategy.OnReportScoreFailed += OnReportScoreFailedEvent;
        _strategy.OnReportScoreFinished += OnReportScoreFinishedEvent;
        _strategy.OnRetrieveScoresFailed += OnRetrieveScoresFailedEvent;
        _strategy.OnScoresForPlayerIdLoaded += OnScoresForPlayerIdLoadedEvent;
        _strategy.OnGiftResultSuccess += OnGiftResultSuccessEvent;
        _strategy.OnGameRequestAccepted += OnGameRequestAcceptedEvent;
        // Unity's Invoke finds the method by its name string after 1.1 seconds, so renaming
        // AuthenticateLocalPlayer silently stops the automatic login.
        Invoke("AuthenticateLocalPlayer", 1.1f);

    }

    void OnDisable()
    {
        _strategy.OnTokenLoaded -= OnTokenLoadedEvent;
        _strategy.OnPlayerDataLoaded -= OnPlayerDataLoadedEvent;
        _strategy.OnProfilePhotoLoaded -= OnProfilePhotoLoadedEvent;
        _strategy.OnPlayerAuthenticated -= OnPlayerAuthenticatedEvent;
        _strategy.OnChallengesLoaded -= OnChallengesLoadedEvent;
        _strategy.OnPlayerDidSelectChallenge -= OnPlayerDidSelectChallengeEvent;
        _strategy.OnReportScoreFailed -= OnReportScoreFailedEvent;
        _strategy.OnReportScoreFinished -= OnReportScoreFinishedEvent;
        _strategy.OnRetrieveScoresFailed -= OnRetrieveScoresFailedEvent;
        _strategy.OnScoresForPlayerIdLoaded -= OnScoresForPlayerIdLoadedEvent;
        _strategy.OnGiftResultSuccess -= OnGiftResultSuccessEvent;
        _strategy.OnGameRequestAccepted -= OnGameRequestAcceptedEvent;


    }

    void OnPlayerAuthenticatedEvent()
    {
        // Raising an event that has no subscribers would throw, hence the null check. The same
        // pattern is used for every forwarded event below.
        if (OnPlayerAuthenticated != null)
            OnPlayerAuthenticated();

        // Subscribers hear about the login first. Then the challenge list is requested, and it
        // arrives later through OnChallengesLoadedEvent.
        LoadChallengesList();

        ConfigureChallengeBanners(true, true, true);
    }

    void OnPlayerFailedAuthenticatedEvent(string result)
    {
        if (OnPlayerFailedAuthenticated != null)
            OnPlayerFailedAuthenticated(result);
    }

    void OnPlayerDataLoadedEvent(List<GameServicePlayer> playerData)
    {
        if (OnPlayerDataLoaded != null)
            OnPlayerDataLoaded(playerData);
    }

    void OnProfilePhotoLoadedEvent(string pathToPhoto)
    {
        if (OnProfilePhotoLoaded != null)
            OnProfilePhotoLoaded(pathToPhoto);
    }

    #endregion

    #region Gettter

    public void AuthenticateLocalPlayer()
    {
        // The strategy's login runs only inside the success callback. On failure nothing is
        // retried, and the only trace is the log line.
        CheckInternetService.Instance.CheckInternet(
            () =>
        {
            Debug.Log("GameServiceContext::AuthenticateLocalPlayer Success");
            _strategy.AuthenticateLocalPlayer();
        }, 
            (string errorMsg) =>
        {
            Debug.Log("GameServiceContext::AuthenticateLocalPlayer Fail");
        }, false);
    }

    public void RetrieveScoresForPlayerId(string playerID, string leaderboardID)
    {
        _strategy.RetrieveScoresForPlayerId(playerID, leaderboardID);
    }

    public bool IsPlayerAuthenticated()
    {
        return _strategy.IsPlayerAuthenticated();
    }

    public static string FaceBookPlayerID = string.Empty;

    /// <summary>
    /// Holds the full, unfiltered list from the last load. Each load replaces it rather than
    /// merging into it.
    /// </summary>
    private List<GameServiceChallenge> _gameCenterChallenges = new List<GameServiceChallenge>();

    public List<GameServiceChallenge> GameServiceChallenges
    {
        get
        {
            return _gameCenterChallenges;
        }
    }

    public string PlayerAlias
    {
        get
        {
            return _strategy.PlayerAlias();
        }
    }

    public string PlayerIdentifier()
    {
        return _strategy.PlayerIdentifier();
    }

    public void ReportAchievment(string id)
    {
        _strategy.ReportAchievment(id);
    }

    public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge)
    {
        _strategy.ConfigureChallengeBanners(showBannerForLocallyCompletedChallenge, showBannerForLocallyReceivedChallenge, showBannerForRemotelyCompletedChallenge);
    }

    public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages)
    {
        _strategy.LoadPlayerData(playerIdArray, loadProfileImages);
    }

    public void LoadProfilePhotoForLocalPlayer() {
        _strategy.LoadProfilePhotoForLocalPlayer();
    }

    public void LoadChallengesList()
    {
        _strategy.LoadChallengesList();
    }

    public void ShowGameCenterViewController(GameServiceViewControllerState viewState, GameServiceLeaderboardTimeScope timeScope, string leaderboardId)
    {
        Debug.Log("GameServiceContext::ShowGameCenterViewController " + IsPlayerAuthenticated());
        // Authentication is only started here and not awaited. The view is requested on the next
        // line whatever the login result turns out to be.
        if (!IsPlayerAuthenticated())
        {
            AuthenticateLocalPlayer();
        }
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

    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "")
    {
        if (icon == null)
        {
            // The coin texture is loaded from Resources on first need and then reused. If the load
            // returns null or a non-Texture2D asset, the cache stays null and the load is tried
            // again on the next call.
            if (_coinsLogoForGift == null)
            {
                _coinsLogoForGift = Resources.Load("Textures/Mivezo_Coin") as Texture2D;
            }

            _strategy.SendGiftRequest(type, requestLifetimeDays, _coinsLogoForGift, description, playload);
        }
        else
        {
            _strategy.SendGiftRequest(type, requestLifetimeDays, icon, description, playload);
        }
    }

    public void ShowGameGifts()
    {
        _strategy.ShowGameGifts();
    }

    #endregion

    #region Events
    private static Action<string> alk;

    /// <summary>
    /// Caches every challenge but tells subscribers only about the Pending ones. For example, three
    /// challenges of which two are Pending give challengeCount 2, a list of two for
    /// OnChallengesLoaded, and three in GameServiceChallenges.
    /// </summary>
    public void OnChallengesLoadedEvent(List<GameServiceChallenge> gameCenterChallenges)
    {
        challengeCount = 0;
        List<GameServiceChallenge> answer = new List<GameServiceChallenge>();
        for (int i = 0; i < gameCenterChallenges.Count; i++)
        {
            if (gameCenterChallenges[i].State == GameServiceChallengeState.Pending)
            {
                answer.Add(gameCenterChallenges[i]);
                challengeCount++;
            }
        }
        // The caller's list object itself is stored, not a copy.
        _gameCenterChallenges = gameCenterChallenges;
        if (OnChallengesLoaded != null)
            OnChallengesLoaded(answer);
    }

    public void OnPlayerDidSelectChallengeEvent(GameServiceChallenge endlessChallenge)
    {
        SelectedChallenge = endlessChallenge;
        if (OnPlayerDidSelectChallenge != null)
            OnPlayerDidSelectChallenge(endlessChallenge);
    }

    void OnReportScoreFailedEvent(string message)
    {
        Debug.LogWarning("GameServiceContext::OnReportScoreFailedEvent " + message);
    }

    void OnReportScoreFinishedEvent(string message)
    {
        Debug.Log("GameServiceContext::OnReportScoreFinishedEvent " + message);
    }

    void OnRetrieveScoresFailedEvent(string message)
    {
        Debug.Log("GameServiceContext::OnRetrieveScoresFailedEvent " + message);
    }

    void OnScoresForPlayerIdLoadedEvent(List<GameServiceScore> scores)
    {
        // Reads scores.Count before forwarding, so a null list would throw here.
        Debug.Log("GameServiceContext::OnScoresForPlayerIdLoadedEvent " + scores.Count);

        if (OnScoresForPlayerIdLoaded != null)
            OnScoresForPlayerIdLoaded(scores);
    }

    void OnGiftResultSuccessEvent()
    {
        if (OnGiftRequestSentSuccess != null)
            OnGiftRequestSentSuccess();
    }

    void OnTokenLoadedEvent(string token)
    {
        if (OnTokenLoaded != null)
            OnTokenLoaded(token);
    }


    /// <summary>
    /// Each accepted request's payload is read as a whole number of coins and added to the wallet's
    /// Gold, one request at a time.
    /// </summary>
    void OnGameRequestAcceptedEvent(List<GPGameRequest> gifts)
    {
        foreach (var item in gifts)
        {
            // A null id is logged as a blank so that the concatenation still reads clearly.
            Debug.Log("GameServiceContext::OnGameRequestAcceptedEvent Request " + (item.id == null ? " " : item.id) + " accepted. Playload: " + item.playload);

            int coinsIssued = 0;

            try
            {
                // Convert.ToInt32 returns 0 for a null string, but it throws on text that is not
                // an integer or is out of Int32 range. For example, "50" adds 50 gold, while "abc"
                // goes to the catch block.
                coinsIssued = Convert.ToInt32(item.playload);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("GameServiceContext::OnGameRequestAcceptedEvent Exception " + ex.ToString() + " source data " + item.playload);
                Debug.LogException(ex);
                // A bad payload still reaches the wallet update below, but it adds 0, so the loop
                // carries on with the remaining requests.
                coinsIssued = 0;
            }

            // The wallet is fetched for every request, from the app controller's model singleton.
            var wallet = MonoSingleton<BloomixQuest.App.AppController>.Instance.Model.Wallet;
            wallet.Gold += coinsIssued;
        }
    }
    #endregion
}
