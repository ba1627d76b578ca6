/*
 * Leaderboard time scopes: Today (0), Week (1) and AllTime (2).
 */
namespace CytaVan.Domain
{
    public enum GameServiceLeaderboardTimeScope
    {
        Today,
        Week,
        AllTime
    };
}
