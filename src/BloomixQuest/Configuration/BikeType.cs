/*
 * Declares the two bike types, Scooter (0) and WindRider (1).
 */
namespace BloomixQuest.Configuration
{
    public enum BikeType
    {
        Scooter,
        WindRider
    }
}
