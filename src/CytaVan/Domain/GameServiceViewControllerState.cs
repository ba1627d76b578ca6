/*
 * View states, where Default = -1 shifts Leaderboards to 0, Achievements to 1 and Challenges to 2.
 */
namespace CytaVan.Domain
{
    public enum GameServiceViewControllerState
    {
        Default = -1,
        Leaderboards,
        Achievements,
        Challenges
    };    
}
