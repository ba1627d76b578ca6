/*
 * Keeps the wallet view in step with the app's wallet. OnStart registers as an observer and pushes
 * the current wallet, each change notification re-applies it, and releasing resources unregisters.
 * While enabled, it listens for the view's request to open purchases and answers by showing the
 * refill-crystals popup, passing the view's InGameWallet flag.
 */
using System;
using System.Linq.Expressions;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.Domain.App;
using BloomixQuest.App;
using CytaVan.Domain.Observer;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Game;

namespace BloomixQuest.UI.Wallet
{
    public class WalletController : UIController<WalletView>, IObserver
    {
        private BloomixQuest.Domain.App.Wallet _wallet;
        
        protected override void OnStart()
        {
            // The wallet is stored so OnReleaseResource can remove this same observer later.
            _wallet = MonoSingleton<AppController>.Instance.Model.Wallet;
            _wallet.AddObserver(this);
            View.ApplyModel(_wallet);
        }

        protected override void _OnEnable()
        {
            base._OnEnable();
            // The handler is subscribed on each enable and removed on disable, so it is never
            // attached twice.
            View.OnOpenIAPEvent += OnOpenIAPEvent;
        }

        protected override void _OnDisable()
        {
            base._OnDisable();
            View.OnOpenIAPEvent -= OnOpenIAPEvent;
        }

        void OnOpenIAPEvent()
        {
            var popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
            popup.Show(null, View.InGameWallet, View.InGameWallet);
        }

        public void OnObjectChanged(object observable)
		{
            if(observable is BloomixQuest.Domain.App.Wallet)
            {
                View.ApplyModel(observable as BloomixQuest.Domain.App.Wallet);
            }
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            if (_wallet != null)
            {
                _wallet.RemoveObserver(this);
            }
        }
    }
}
