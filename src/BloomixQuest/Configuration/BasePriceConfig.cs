/*
 * Product id and price fields that priced config entries inherit; price defaults to zero.
 */
namespace BloomixQuest.Configuration
{
    public class BasePriceConfig
    {
        public string productId = string.Empty;
        public float price = 0;
    }
}
