/*
 * Subscription item states; NONE (0) is the default for an unset state.
 */
namespace BloomixQuest.Domain.Shops
{
    public enum SubscriptionItemState
    {
        NONE,
        AVAILABLE,
        UNAVAILABLE,
        ACTIVATE
    }
}
