/*
 * Purchase context that exposes its GameObject and, for a given InAppMarket, the list of product
 * ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.InAppPurchases
{
    public interface IPurchaseContext
    {
        GameObject GameObject { get; }
        List<string> GetProductsIds(InAppMarket market);
    }
}
