// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames): PlayGamesPlatform with the calls the game
// makes. Sign-in always succeeds with a local player ("local-player", alias "Player"); reported scores and
// achievement progress are kept in public static collections, UI calls are recorded in LastUiShown, and leaderboard
// and user queries answer from that local data. Callbacks run inside the call.
// GooglePlayGames types already in src (IClientImpl, TokenClient, ReportProgress, BasicApi.DataSource) are not
// repeated here.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public const string LocalPlayerId = "local-player";
        public const string LocalPlayerName = "Player";

        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
        public static readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();
        public static string LastUiShown;

        private static PlayGamesPlatform _instance;
        private bool _isAuthenticated;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PlayGamesPlatform();
                return _instance;
            }
        }

        // For tests and the host: signed out, nothing reported, no UI shown.
        public static void Reset()
        {
            _instance = null;
            ReportedScores.Clear();
            AchievementProgress.Clear();
            LastUiShown = null;
        }

        public bool IsAuthenticated()
        {
            return _isAuthenticated;
        }

        public void Authenticate(Action<bool> callback)
        {
            _isAuthenticated = true;
            if (callback != null)
                callback(true);
        }

        public string GetUserId()
        {
            return _isAuthenticated ? LocalPlayerId : string.Empty;
        }

        public string GetUserDisplayName()
        {
            return _isAuthenticated ? LocalPlayerName : string.Empty;
        }

        // The local player has no picture and no e-mail address.
        public string GetUserImageUrl()
        {
            return null;
        }

        public string GetUserEmail()
        {
            return string.Empty;
        }

        public void ShowAchievementsUI()
        {
            LastUiShown = "achievements";
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            LastUiShown = "leaderboard:" + leaderboardId;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_isAuthenticated)
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null)
                callback(_isAuthenticated);
        }

        // Progress only goes up: a lower report keeps the higher value.
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (_isAuthenticated)
            {
                double current;
                if (!AchievementProgress.TryGetValue(achievementId, out current) || progress > current)
                    AchievementProgress[achievementId] = progress;
            }
            if (callback != null)
                callback(_isAuthenticated);
        }

        // Only the local player is known, so only its profile can be returned.
        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            var profiles = new List<IUserProfile>();
            if (_isAuthenticated && userIds != null && userIds.Contains(LocalPlayerId))
                profiles.Add(new PlayGamesUserProfile(LocalPlayerId, LocalPlayerName));
            if (callback != null)
                callback(profiles.ToArray());
        }

        // The board holds the local player's best reported score, if any; null when signed out.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (callback == null)
                return;
            if (!_isAuthenticated)
            {
                callback(null);
                return;
            }
            var scores = new List<IScore>();
            var reported = ReportedScores.Where(s => s.Key == leaderboardId).Select(s => s.Value).ToList();
            if (reported.Count > 0 && rowCount > 0)
                scores.Add(new PlayGamesScore(LocalPlayerId, reported.Max(), 1));
            callback(new LeaderboardScoreData(leaderboardId, scores.ToArray()));
        }

        // Nothing is known about the local player's play history, so every field is unset.
        public void GetPlayerStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            if (callback == null)
                return;
            if (_isAuthenticated)
                callback(CommonStatusCodes.Success, new PlayerStats(true));
            else
                callback(CommonStatusCodes.SignInRequired, new PlayerStats(false));
        }
    }

    public class PlayGamesUserProfile : IUserProfile
    {
        public PlayGamesUserProfile(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }

        public string id { get; private set; }
        public string userName { get; private set; }
        public Texture2D image { get { return null; } }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string userID, long value, int rank)
        {
            this.userID = userID;
            this.value = value;
            this.rank = rank;
        }

        public string userID { get; private set; }
        public long value { get; private set; }
        public int rank { get; private set; }
    }
}
