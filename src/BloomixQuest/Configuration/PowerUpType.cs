/*
 * Enumerates the five power-up types, from Magnet (0) to TransformFlight (4).
 */
namespace BloomixQuest.Configuration
{
    public enum PowerUpType
    {
        Magnet,
        Shield,
        TimeWarp,
        CrystalEnchancement,
        TransformFlight
    }
}
