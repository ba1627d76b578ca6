/*
 * Enumerates the level types, with None (0) meaning no type is set.
 */
namespace BloomixQuest.Domain.Game.UI
{
    public enum LevelType
    {
        None,
        Collect,
        BossBattle,
        Pursuit,
        Endless
    }
}
