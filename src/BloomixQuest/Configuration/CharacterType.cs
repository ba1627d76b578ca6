/*
 * Lists the six playable character types, numbered 0 (Bloom) through 5 (Flora).
 */
namespace BloomixQuest.Configuration
{
    public enum CharacterType
    {
        Bloom,
        Stella,
        Musa,
        Tecna,
        Roxy,
        Flora
    }
}
