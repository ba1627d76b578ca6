/*
 * Displays the player's gold in a label and its shadow, counting toward a new total over several
 * frames instead of jumping. OnEnable snaps to the current wallet gold plus any
 * HonestlyCrystalsCollected bonus. OnApplyModel only sets the target. Update moves the shown value
 * a tenth of the remaining gap per frame.
 */
using System;
using System.Linq.Expressions;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using UnityEngine;

namespace BloomixQuest.UI.Wallet
{
    public class WalletView : UIView
    {
		public bool InGameWallet;

        [SerializeField]
        private TextMesh _gold;
        [SerializeField]
        private TextMesh _shadowGold;

        public event Action OnOpenIAPEvent;
        
        protected override void OnStart()
        {
            base.OnStart();
        }


        private void OnEnable()
        {
            var generalInfo = MonoSingleton<AppController>.Instance.Model.Wallet;

            newGoldValue = oldGoldValue = generalInfo.Gold;
            int honestlyBonus = 0;
            if (CommonFacade.Instance != null)
            {
                honestlyBonus = CommonFacade.Instance.Controller.Model.HonestlyCrystalsCollected;
            }
      
            _shadowGold.text = _gold.text = (oldGoldValue + honestlyBonus).ToString();
        }


        int oldGoldValue;
        /// <summary>
        /// -1 marks that no target has been set yet.
        /// </summary>
        int newGoldValue=-1;

        protected override void OnApplyModel(object model)
        {
            if (model is BloomixQuest.Domain.App.Wallet)
            {
                var wallet = model as BloomixQuest.Domain.App.Wallet;

                if (newGoldValue == -1)
                {
                    newGoldValue = oldGoldValue = wallet.Gold;
                }

                newGoldValue = wallet.Gold;
            }
        }
        
        void OnOpenIAPBtn()
        {
            if (OnOpenIAPEvent != null)
            {
                OnOpenIAPEvent();
            }
        }

        void Update()
        {
            if (oldGoldValue != newGoldValue)
            {
                var difference = (newGoldValue - oldGoldValue);

                // Rounding away from zero keeps each step at least one unit and never overshoots.
                // A gap of 25 moves 3, then 3 again from 22, a gap of 1 moves exactly 1, and -25
                // moves -3.
                var animValue = difference > 0 ? Math.Ceiling(difference / 10f) : Math.Floor(difference / 10f);

                
                oldGoldValue += (int)animValue;


                _shadowGold.text = _gold.text = oldGoldValue.ToString();
            }
            
        }

    }
}
