/*
 * Declares the four suit types, with MainDress (0) as the default value.
 */
namespace BloomixQuest.Configuration
{ 
    public enum SuitType
    {
        MainDress,
        ActionSuit,
        MotoSuit,
        Regal
    }
}
