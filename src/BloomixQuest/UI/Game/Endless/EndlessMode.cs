/*
 * Endless mode options: singleMode (0) and challengeMode (1), in lower camel case.
 */
namespace BloomixQuest.UI.Game.Endless
{
    public enum EndlessMode
    {
        singleMode,
        challengeMode
    }
}
