/*
 * Holds the state shared by subscription types and the base for controllers that manage one
 * subscription each. A context records when a subscription starts and derives its end from a
 * length in seconds. Controllers receive item, pause, init and purchase calls, and signal through
 * OnResolveSubscription when a subscription's state has been settled.
 */
using CytaVan.Core;
using CytaVan.Utils;
using BloomixQuest.Domain.Shops;
using System;


namespace Mivezo.InAppPurchases
{
    public abstract class SubscriptionContext
    {
        public SubscriptionItem sItem;
        public string nameSub;
        public DateTime dateEnd;
        public DateTime dateStart;
        public int periodSub;

        public SubscriptionContext(SubscriptionItem sItem, string nameSub, DateTime dateStart, int periodSub)
        {
            this.sItem = sItem;
            this.nameSub = nameSub;

            this.dateStart = dateStart;
            // Period is taken in seconds, e.g. a start at noon with periodSub 86400 ends at noon
            // the next day.
            this.dateEnd = dateStart.AddSeconds(periodSub);

            this.periodSub = periodSub;
        }
    }


    public abstract class SubscriptionController
    {
        public event System.Action OnResolveSubscription;
        public abstract SubscriptionItem Item { get; }
        /// <summary>
        /// Constant names used as keys for stored subscription fields; nothing shown here reads
        /// them.
        /// </summary>
        public const string SUBSCRIPTION_NAME_MASK = "nameSub";
        public const string SUBSCRIPTION_STARTDATE_MASK = "dateStartStamp";
        public const string SUBSCRIPTION_DURATION_MASK = "countPay";
        public const string SUBSCRIPTION_PERIOD_MASK = "periodAction";
        public const string SUBSCRIPTION_WORKSDAY_MASK = "donePay";

        public abstract void SetSubsciptionItem(SubscriptionItem subItem);
        public abstract void OnApplicationPause(bool paused);
        public abstract void Init();
        public abstract void OnSubscriptionPurchased(int validThru);

        /// <summary>
        /// Subclasses call this to notify listeners such as SubscriptionManager; it is a no-op
        /// without subscribers.
        /// </summary>
        protected virtual void ResolveSubscription()
        {
            if (OnResolveSubscription != null)
            {
                OnResolveSubscription();
            }
        }
    }
}
