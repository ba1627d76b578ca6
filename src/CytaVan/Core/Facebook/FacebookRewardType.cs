/*
 * Facebook reward types, set explicitly to Login = 0, then Share, Like and Invite (1 to 3).
 */
namespace CytaVan.Core.Facebook
{
    public enum FacebookRewardType
    {
        Login = 0,
        Share,
        Like,
        Invite
    }
}
