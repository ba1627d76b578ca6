/*
 * Flags enum of stores with one bit each, so the values combine, e.g. AppStore | GoogleMarket = 3.
 */
using System;


namespace CytaVan.InAppPurchases
{
    [Flags]
    public enum InAppMarket
    {
        AppStore = 1,
        GoogleMarket = 1 << 1,
        AmazonMarket = 1 << 2
    }
}
