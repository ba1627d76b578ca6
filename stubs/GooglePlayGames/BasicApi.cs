// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames.BasicApi): the status codes, leaderboard
// query enums, LeaderboardScoreData and PlayerStats the game uses. (DataSource of this namespace is in src.)
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        Success = 0,
        SignInRequired = 4
    }

    public enum LeaderboardStart
    {
        TopScores = 1
    }

    public enum LeaderboardCollection
    {
        Public = 1
    }

    public enum LeaderboardTimeSpan
    {
        AllTime = 3
    }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(string id, IScore[] scores)
        {
            Id = id;
            Scores = scores;
        }

        public string Id { get; private set; }
        public IScore[] Scores { get; private set; }
    }

    // Player statistics; a field that the service did not provide is unset (its Has... method answers false).
    public class PlayerStats
    {
        public PlayerStats(bool valid)
        {
            Valid = valid;
            NumberOfPurchases = -1;
            NumberOfSessions = -1;
            AvgSessonLength = -1;
            DaysSinceLastPlayed = -1;
            SessPercentile = -1;
            ChurnProbability = -1;
        }

        public bool Valid { get; private set; }
        public int NumberOfPurchases { get; set; }
        public int NumberOfSessions { get; set; }
        public float AvgSessonLength { get; set; }
        public int DaysSinceLastPlayed { get; set; }
        public float SessPercentile { get; set; }
        public float ChurnProbability { get; set; }

        public bool HasNumberOfPurchases() { return NumberOfPurchases >= 0; }
        public bool HasNumberOfSessions() { return NumberOfSessions >= 0; }
        public bool HasAvgSessonLength() { return AvgSessonLength >= 0; }
        public bool HasDaysSinceLastPlayed() { return DaysSinceLastPlayed >= 0; }
        public bool HasSessPercentile() { return SessPercentile >= 0; }
        public bool HasChurnProbability() { return ChurnProbability >= 0; }
    }
}
