/*
 * Abstract store backend that a purchase context attaches to its own GameObject and drives.
 * Subclasses do the store work and report completed purchases through a shared event that the
 * context listens to.
 */
using System;
using UnityEngine;

namespace CytaVan.InAppPurchases
{
    public abstract class PurchaseService : MonoBehaviour
    {
        public event Action<string, int> OnUpdateSuccessPurchase;

        public string countryCode
        {
            get
            {
                return _countryCode;
            }
            protected set
            {
                _countryCode = value;
            }
        }
        [SerializeField]
        string _countryCode = string.Empty;
        protected IPurchaseContext _context;

        static public T Create<T>(IPurchaseContext context) where T: PurchaseService
        {
            // The service is added as a component to the context's GameObject, so it lives and
            // dies with it; Create does not call Initialize, which is left to the caller.
            T service = context.GameObject.AddComponent<T>();
            service._context = context;
            return service;
        }

        public abstract bool isPurchasing { get; protected set; }

        public abstract void Initialize();

        public abstract void PurchaseProduct(string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null);

        public abstract void RestorePurchases();

        public abstract string GetFormattedPrice(string productID);

        public abstract void UpdateSuccessPurchase(string productId, int validThru);

        /// <summary>
        /// Subclasses call this to notify listeners; with no subscriber it does nothing.
        /// </summary>
        protected void RaiseUpdateSuccessPurchase(string productId, int validThru)
        {
            if ( OnUpdateSuccessPurchase != null )
            {
                OnUpdateSuccessPurchase.Invoke(productId, validThru);
            }
        }
    }
}
