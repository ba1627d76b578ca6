/*
 * Declares the three trigger modes: Connect (0), Switch (1) and Forward (2).
 */
namespace BloomixQuest.Game.Triggers
{
    public enum TriggerMode
    {
        Connect,
        Switch,
        Forward
    }
}
