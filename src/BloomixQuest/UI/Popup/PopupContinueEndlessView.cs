/*
 * Endless-run continue popup that counts down and offers two choices: continue for a crystal price
 * that depends on the number of collisions, or restart. Show starts a tween that holds the popup
 * in place for the countdown while its update step writes the remaining seconds; when the tween
 * ends, the popup closes and the completion callback runs. Paying takes the price from the wallet.
 * Without enough gold, it opens the refill popup and observes the wallet, then continues as soon
 * as a change leaves gold above the price. OnDisable removes the observer and kills the tween.
 */
using CytaVan.Core;
using CytaVan.Domain.Observer;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game.Endless;
using EndlessRunnerModel = BloomixQuest.UI.Game.Endless.EndlessRunnerModel;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.WeeklyMissions;
using BloomixQuest.UI;
using UnityEngine;
using System;
using CytaVan.UI;
using BloomixQuest;
using DG.Tweening;

namespace BloomixQuest.UI.Popup
{
    using Wallet = BloomixQuest.Domain.App.Wallet;

    public class PopupContinueEndlessView : PopupView, IObserver
    {
        public event Action OnBtnRestartEvent;


        [SerializeField]
        private TextMesh _priceForContinue;
        [SerializeField]
        private TextMesh _shadowPriceForContinue;
        [SerializeField]
        private TextMesh _countdown;
        /// <summary>
        /// Price to continue, set by OnApplyModel and compared against Wallet.Gold; it stays 0
        /// until a model is applied.
        /// </summary>
        private int penalty;
        [SerializeField]
        private TextMesh _shadowCountdown;
        Tweener waitTween;
        private Action _onComplete;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each enable adds a handler that restarts the countdown when the popup manager
            // reports this popup as activated. OnDisable sets the whole popUpDidActive delegate to
            // null, which drops every handler on it, not only this one.
            DonDestroyMonoSingleton<PopupManager>.Instance.popUpDidActive += (popup) =>
            {
                if (popup is PopupContinueEndlessView)
                {
                    waitTween.Restart();
                }
            };
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (MonoSingleton<AppController>.IsAlive && MonoSingleton<AppController>.Instance.Model != null && MonoSingleton<AppController>.Instance.Model.Wallet != null)
            {
                Wallet wallet = MonoSingleton<AppController>.Instance.Model.Wallet;
                wallet.RemoveObserver(this);
            }
            waitTween.Kill();
            DonDestroyMonoSingleton<PopupManager>.Instance.popUpDidActive = null;
        }

        protected override void OnStart()
        {
            Close();
        }

        /// <summary>
        /// The n-th collision costs the n-th price, and the price holds at the last entry. Example:
        /// prices {5,10,20}: the first collision costs 5, the fourth 20. An empty CollidePrices array
        /// throws.
        /// </summary>
        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            if (model is EndlessRunnerModel)
            {
                var p = model as EndlessRunnerModel;
                var collideCount = p.Collides;
                if (collideCount > p.CollidePrices.Length)
                {
                    penalty = p.CollidePrices[p.CollidePrices.Length - 1];
                }
                else
                {
                    // A count of 0 or less uses the first price, the same as one collision.
                    penalty = p.CollidePrices[collideCount <= 0 ? 0 : collideCount - 1];
                }
                _shadowPriceForContinue.text = _priceForContinue.text = penalty.ToString();
            }
        }

        public void OnObjectChanged(object observable)
        {
            if (observable is Wallet)
            {
                // The check is strict: with a price of 10, gold of exactly 10 does not continue.
                if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold > penalty)
                {
                    var purchaseCrystals = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
                    purchaseCrystals.Close();
                    OnSuccessContinue();
                }
            }
        }

        public void Show(int seconds = 5, Action completeCallback = null)
        {
            gameObject.SetActive(true);
            _onComplete = completeCallback;
            // Moving to the current local Y changes nothing on screen, so the tween serves only as
            // a timer. SetUpdate(true) makes it run on unscaled time, so it keeps counting while
            // Time.timeScale is 0.
            waitTween = transform
             .DOLocalMoveY(transform.localPosition.y, seconds)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                Close();
                if (_onComplete != null)
                {
                    _onComplete();
                }
            })
            .OnUpdate(() =>
            {
                // Remaining seconds are truncated: with seconds 5 and 1.3 elapsed, 3.7 shows as 3.
                var txt = (int)(seconds - waitTween.Elapsed(true));
                _shadowCountdown.text = _countdown.text = txt.ToString();
            });
        }



        /// <summary>
        /// Pausing stops the countdown, so its completion does not fire while the restart runs.
        /// </summary>
        private void OnBtnRestartClick()
        {
            if (waitTween != null)
                waitTween.Pause();
            if (OnBtnRestartEvent != null)
                OnBtnRestartEvent();
        }

        private void OnBtnContinueByCrystalsClick()
        {
            var wallet = MonoSingleton<AppController>.Instance.Model.Wallet;
            if (waitTween != null)
                waitTween.Pause();
            // With enough gold, the price is deducted at once. Otherwise the countdown stays
            // paused while the refill popup is open, and OnObjectChanged finishes the continue.
            if (wallet.Gold > penalty)
            {
                wallet.Gold -= penalty;
                OnSuccessContinue();
            }
            else
            {
                var purchaseCrystals = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
                purchaseCrystals.Show(null, true, false);
                wallet.AddObserver(this);
            }
        }

        private void OnSuccessContinue()
        {
            gameObject.SetActive(false);
            var hudController = FindObjectOfType<GameController>().View.EndlessHUDController;
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
                hudController.OnBtnGameContinueClick();
        }

        public override void Close()
        {
            gameObject.SetActive(false);
            if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }
}
