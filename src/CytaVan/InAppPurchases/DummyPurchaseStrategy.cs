/*
 * Purchase service that talks to no store: it records purchase and restore requests, echoes
 * product ids as prices, and runs the stored success callback only when UpdateSuccessPurchase is
 * called.
 */
using System;
using CytaVan.Utils;

namespace CytaVan.InAppPurchases {
	public class DummyPurchaseStrategy : PurchaseService {
		private static bool _isInitialized = false;
		
		private bool _isPurchasing;
		private Action _OnSuccess;
		
		private bool _isRestoringPurchase;
		private bool _isProductListRecieved = true;

		public override bool isPurchasing {
			get {
				return _isPurchasing;
			}
			// Setting false also drops the stored success callback, so a later
			// UpdateSuccessPurchase raises the event without calling it.
			protected set {
				_isPurchasing = value;
				if (!_isPurchasing) {
					_OnSuccess = null;
				}
			}
		}

		public override void Initialize() {
			_isRestoringPurchase = false;

			WWWUtils.Instance.InitializeCountryCode(() => {
				countryCode = WWWUtils.Instance.CountryCode;
			});
		}

		public override void PurchaseProduct(string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null) {
			isPurchasing = true;
			_OnSuccess = OnSuccess;
		}

		public override void RestorePurchases() {
			_isRestoringPurchase = true;
		}

		public override string GetFormattedPrice(string productID) {
			return productID;
		}

		public override void UpdateSuccessPurchase(string productId, int validThru = -1) {
			RaiseUpdateSuccessPurchase(productId, validThru);
			if (_OnSuccess != null) {
				_OnSuccess();
			}
		}
	}
}
