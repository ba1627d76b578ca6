/*
 * App-wide singleton that keeps subscription items, subscription controllers and a list of
 * subscribed blaster names. After creation it clears the item table; Init then hooks every
 * registered controller's resolve event, starts each controller and re-checks their states. Unity
 * pause events are passed on to all controllers. A reported purchase only converts and stores the
 * expiry time.
 */
using CytaVan.Core;
using CytaVan.Utils;
using BloomixQuest.Domain.Shops;
using System;
using System.Collections.Generic;



namespace Mivezo.InAppPurchases
{
    [AppSingleton]
    public class SubscriptionManager : DonDestroyMonoSingleton<SubscriptionManager>
    {
        private Dictionary<string, SubscriptionItem> _subscriptions = new Dictionary<string, SubscriptionItem>();
        private Dictionary<string, SubscriptionController> _subscriptionControllers = new Dictionary<string, SubscriptionController>();
        private List<string> _subscribedBlasters = new List<string>();

        /// <summary>
        /// Holds the latest expiry from OnSubscriptionPurchased; it starts as DateTime's default
        /// value.
        /// </summary>
        private DateTime dateSub = new DateTime();

        public Dictionary<string, SubscriptionItem> Subscriptions
        {
            get { return _subscriptions; }
        }

        public Dictionary<string, SubscriptionController> SubscriptionControllers
        {
            get { return _subscriptionControllers; }
        }

        public List<string> SubscribedBlasters
        {
            get { return _subscribedBlasters; }
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            FillItems();
        }

        /// <summary>
        /// Unity calls this on pause and resume; each controller is told in turn.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            foreach (var subCont in _subscriptionControllers.Values)
            {
                subCont.OnApplicationPause(paused);
            }
        }

        public void Init()
        {
            InitSubscription();
        }

        private void FillItems()
        {
            _subscriptions.Clear();
        }

        /// <summary>
        /// validThru goes through UnixTimeStampToDateTime into dateSub; controllers are not told of
        /// the purchase here.
        /// </summary>
        public void OnSubscriptionPurchased(string SKU, int validThru)
        {
            dateSub = CytaVan.WWWUtils.UnixTimeStampToDateTime(validThru);
        }

        /// <summary>
        /// Controllers added after this call are neither hooked nor initialized, so they must be
        /// registered before Init.
        /// </summary>
        private void InitSubscription()
        {
            foreach (var controller in _subscriptionControllers.Values)
            {
                // Hooked before controller.Init, so a controller that resolves during Init still
                // reaches the state check.
                controller.OnResolveSubscription += UpadteSubStates;
                controller.Init();
            }

            UpadteSubStates();
        }

        private void UpadteSubStates()
        {
            bool anyVipActive = false;
            foreach (var controller in _subscriptionControllers.Values)
            {
                if (controller.Item is SubscriptionItem &&
                    controller.Item.State == SubscriptionItemState.ACTIVATE)
                {
                    anyVipActive = true;
                }
            }
        }

        /// <summary>
        /// The Contains check keeps each blaster name at most once in the list.
        /// </summary>
        public void AddSubscribeBlaster(string blasterType)
        {
            if ( ! _subscribedBlasters.Contains(blasterType) )
            {
                _subscribedBlasters.Add(blasterType);
            }
        }

        /// <summary>
        /// Names not in the list are ignored; since AddSubscribeBlaster never adds duplicates, one
        /// Remove clears the name.
        /// </summary>
        public void RemoveSubscribeBlaster(string blasterType)
        {
            if (_subscribedBlasters.Contains(blasterType))
            {
                _subscribedBlasters.Remove(blasterType);
            }
        }
    }
}
