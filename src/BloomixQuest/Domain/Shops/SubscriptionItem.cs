/*
 * Abstract base for a subscription product with an SKU, a length in days, a purchase state and an
 * expiry time. One constructor sets the SKU and days. A second also sets type, bond type and
 * description. A third sets SKU, state, expiry and sale flags. State changes notify observers, a
 * return to AVAILABLE clears the expiry, and the expiry can only move later.
 */
using System;

using CytaVan.Domain;


namespace BloomixQuest.Domain.Shops
{
    public abstract class SubscriptionItem : DomainObject
    {
        protected int _durationDays;
		protected string _sku;
        protected string _type;

        protected string _bondType;

        protected string _desription;

        protected SubscriptionItemState _state;

        protected bool _isBestSeller;
        protected bool _isSale;

        /// <summary>
        /// DateTime.MinValue marks no expiry, so the setter accepts any real time over it.
        /// </summary>
        protected DateTime _expirationTime = DateTime.MinValue;

        public SubscriptionItem(string sku, int days)
        {
            _sku = sku;
            _durationDays = days;
        }

        public SubscriptionItem(string type, string bondType, string description, string sku, int days)
        {
            _type = type;
            _bondType = bondType;
            _desription = description;
            _sku = sku;
            _durationDays = days;
        }

        public SubscriptionItem(string title, string sku, SubscriptionItemState state, DateTime expirationTime, bool isSale = false, bool isBestSeller = false)
        {
            _sku = sku;
            _state = state;
            _expirationTime = expirationTime;
			_isSale = isSale;
			_isBestSeller = isBestSeller;
        }
			
		public int DurationDays
		{
			get
			{
				return _durationDays;
			}
			set
			{
				_durationDays = value;
			}
		}
		
		public string SKU
		{
			get
			{
				return _sku;
			}
		}

        public string Type
        {
            get
            {
                return _type;
            }
        }

        public string BondType
        {
            get
            {
                return _bondType;
            }
        }

        public string Description
        {
            get
            {
                return _desription;
            }
        }
		
		public SubscriptionItemState State
		{
			get
			{
				return _state;
			}
			// Setting the current value returns early without notifying. AVAILABLE resets the
			// expiry to MinValue, so the next ExpirationTime assignment is accepted.
			set
			{
				if (_state == value)
				{
					return;
				}
				_state = value;

                switch (value)
				{
				case SubscriptionItemState.AVAILABLE:
					_expirationTime = DateTime.MinValue;
					break;
				case SubscriptionItemState.UNAVAILABLE:
					break;
				case SubscriptionItemState.ACTIVATE:
					break;
				}
				
				CommitAndNotify();
			}
		}
		
		public DateTime ExpirationTime
		{
			get
			{
				return _expirationTime;
			}
			// Only a later time replaces the stored one: with an expiry on day 10, setting day 12
			// is kept and day 8 is ignored. Unlike State, this setter does not notify observers.
			set
			{
				if (value.CompareTo(_expirationTime) > 0)
				{
					_expirationTime = value;
				}
			}
		}
		
		public bool IsBestSeller
		{
			get
			{
				return _isBestSeller;
			}
		}
		
		public bool IsSale
		{
			get
			{
				return _isSale;
			}
		}
		
		/// <summary>
		/// The IsValid label shows the State value.
		/// </summary>
		public override string ToString ()
		{
		return string.Format ("[SubscriptionItem: DurationDays={0}, SKU={1}, IsValid={2}, ExpirationTime={3}]", DurationDays, SKU, State, ExpirationTime, IsBestSeller, IsSale);
		}
    }
}
