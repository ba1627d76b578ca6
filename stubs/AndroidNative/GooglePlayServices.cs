// Stand-in for the Android Native Plugin (Stan's Assets): its Google Play game-services part (GooglePlayManager,
// GooglePlayConnection, GPConnectionState, GooglePlayerTemplate, GPScore, GPGameRequest, GPGameRequestType and the
// result types). There is no sign-in on this path, so the connection stays disconnected and no player is known;
// scores, achievements, gift requests and UI calls are recorded on the manager.
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}

public static class GooglePlayConnection
{
    public static GPConnectionState State
    {
        get { return GPConnectionState.STATE_DISCONNECTED; }
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public readonly Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
    public readonly List<string> deviceGoogleAccountList = new List<string>();
    public readonly List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();
    public readonly List<string> UnlockedAchievements = new List<string>();
    public readonly List<GPGameRequest> SentGiftRequests = new List<GPGameRequest>();
    public string LastUiShown;

    public GooglePlayerTemplate player
    {
        get { return null; }
    }

    public void ShowAchievementsUI()
    {
        LastUiShown = "achievements";
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        LastUiShown = "leaderboard:" + leaderboardId;
    }

    public void ShowRequestsAccepDialog()
    {
        LastUiShown = "requests";
    }

    public void SubmitScoreById(string leaderboardId, long score)
    {
        SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
    }

    public void UnlockAchievementById(string achievementId)
    {
        if (!UnlockedAchievements.Contains(achievementId))
            UnlockedAchievements.Add(achievementId);
    }

    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload)
    {
        // Lifetime, icon and description are ignored and nothing is sent; the plug-in sends the
        // request through Play Games.
        SentGiftRequests.Add(new GPGameRequest("local-request-" + (SentGiftRequests.Count + 1), type, playload));
    }

    /// <summary>
    /// Empty here, so no leaderboard data ever arrives. The plug-in loads it from Play Games.
    /// </summary>
    public void LoadLeaderBoards()
    {
    }
}

public class GooglePlayerTemplate
{
    public readonly string playerId;
    public readonly string name;
}

public class GPScore
{
    private readonly string _playerId;
    private readonly int _rank;
    private readonly long _score;

    public string PlayerId { get { return _playerId; } }
    public string playerId { get { return _playerId; } }
    public int Rank { get { return _rank; } }
    public int rank { get { return _rank; } }
    public long LongScore { get { return _score; } }
    public long score { get { return _score; } }
}

public enum GPGameRequestType
{
    TYPE_GIFT = 1
}

public class GPGameRequest
{
    public readonly string id;
    public readonly GPGameRequestType type;
    public readonly string playload;

    public GPGameRequest(string id, GPGameRequestType type, string playload)
    {
        this.id = id;
        this.type = type;
        this.playload = playload;
    }
}

public class GooglePlayResult
{
    public readonly bool isSuccess;

    public GooglePlayResult(bool isSuccess)
    {
        this.isSuccess = isSuccess;
    }
}

public class GooglePlayConnectionResult : GooglePlayResult
{
    public GooglePlayConnectionResult(bool isSuccess) : base(isSuccess) { }
}

public class GooglePlayGiftRequestResult : GooglePlayResult
{
    public GooglePlayGiftRequestResult(bool isSuccess) : base(isSuccess) { }
}

public class GP_AchievementResult : GooglePlayResult
{
    public GP_AchievementResult(bool isSuccess) : base(isSuccess) { }
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_LeaderboardResult(bool isSuccess) : base(isSuccess) { }
}
