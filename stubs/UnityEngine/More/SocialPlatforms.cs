// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the score and user-profile interfaces
// that leaderboard plug-ins hand back.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }
}
