/*
 * Game-service challenge states, with Invalid (0) as the default value.
 */
namespace CytaVan.Domain
{
    public enum GameServiceChallengeState
    {
        Invalid,
        Pending,
        Completed,
        Declined
    };
}
