/*
 * Level status values, where None (0) is the default for an unset status.
 */
namespace BloomixQuest.Domain.Game.UI
{
    public enum LevelStatus
    {
        None,
        Completed,
        Unlocked,
        Locked
    }
}
