/*
 * Lists the three transform types: Serenix (0), Bloomix (1) and Mythix (2).
 */
namespace BloomixQuest.Configuration
{
    public enum TransformType
    {
        Serenix,
        Bloomix,
        Mythix
    }
}
