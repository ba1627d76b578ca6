/*
 * In-app product kinds: Consumable (0), NonConsumable (1) and Subscriptions (2).
 */
namespace CytaVan.InAppPurchases
{
    public enum InAppType
    {
        Consumable,
        NonConsumable,
        Subscriptions
    }
    
}
