/*
 * Sends crystal-pack purchases and other product purchases to PurchaseContext by product id, and
 * passes along an optional success callback. The fixed Buy methods differ only in the id string
 * they pass, while BuyProduct takes any id. It also relays a crystal-amount notification to static
 * subscribers. Outside code must call CallPurchaseCoinsSuccessEvent for subscribers to hear about
 * a purchase, because nothing in this class raises the event by itself.
 */
namespace CytaVan
{

    using System;



    public class PurchasingBehaviour : MonoSingleton<PurchasingBehaviour>
    {

        /// <summary>
        /// The event is static, so subscribers outlive any one instance and must unsubscribe
        /// themselves.
        /// </summary>
        public static event Action<int> OnPurchaseCoinsSuccessEvent;

        public void Buy500Crystalls(Action onSuccess = null)
        {

            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.500crystals", onSuccess);
        }

        public void Buy1500Crystalls(Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.1500crystals", onSuccess);
        }

        public void Buy2500Crystalls(Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.2500crystals", onSuccess);
        }

        public void Buy4500Crystalls(Action onSuccess = null)
        {
            // This pack's id has its own suffix. ShowroomView looks up the price with the same
            // string, so the two must change together.
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.4500crystals.android", onSuccess);
        }

        public void Buy10000Crystalls(Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.10000crystals", onSuccess);
        }

        public void Buy30000Crystalls(Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.30000crystals", onSuccess);
        }

        public void Buy50000Crystalls(Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.50000crystals", onSuccess);
        }

        public void Buy100000Crystalls(Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct("com.cytavan.draretec.100000crystals", onSuccess);
        }

        public void BuyProduct(string productId, Action onSuccess = null)
        {
            PurchaseContext.Instance.PurchaseProduct(productId, onSuccess);
        }

        public void CallPurchaseCoinsSuccessEvent(int crystalAmount)
        {
            // Skips the call when nothing has subscribed; invoking a null delegate would throw.
            if (OnPurchaseCoinsSuccessEvent != null)
            {
                OnPurchaseCoinsSuccessEvent(crystalAmount);
            }
        }
    }
}
