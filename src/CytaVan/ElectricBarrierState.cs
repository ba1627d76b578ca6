/*
 * Declares the two barrier states, UP (0) and DOWN (1).
 */
namespace CytaVan
{
    public enum ElectricBarrierState
    {
        UP,
        DOWN
    }
}
