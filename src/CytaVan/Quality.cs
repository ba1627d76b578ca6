/*
 * Spaced quality values that rise with quality, so Good (210) sorts between Simple (200) and
 * Beautiful (300).
 */
namespace CytaVan
{
    public enum Quality
    {
        Fast = 100, 
        Simple = 200,
        Good = 210,
        Beautiful = 300,
        Fantastic = 500
    }
}
