/*
 * Grants a random daily gold reward on start when the next eligible date stored in PlayerPrefs has
 * been reached. On a grant it adds the gold to the wallet and shows the view with the amount;
 * otherwise the view is hidden.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using CytaVan.Core;
using BloomixQuest.Domain.Shops;
using BloomixQuest.App;

namespace BloomixQuest.UI.Popup
{
	public class PopupDailyLotteryController : UIController<PopupDailyLotteryView>
	{

        public const int DailyReward1 = 50;
		public const int DailyReward2 = 150;
		public const int DailyReward3 = 250;
		public const int DailyReward4 = 500;
		public const int DailyReward5 = 1000;
		public const int DailyReward6 = 2500;
        
		/// <summary>
		/// Weighted table where each entry is one draw slot, so repeats raise a tier's odds: of 13
		/// slots, 50 has 4, 150 has 3, 250 and 500 have 2 each, 1000 and 2500 have 1.
		/// </summary>
		public static readonly int[] DailyRewards = new int[13]
		{
			DailyReward1,
			DailyReward1,
			DailyReward1,
			DailyReward1,
			DailyReward2,
			DailyReward2,
			DailyReward2,
			DailyReward3,
			DailyReward3,
			DailyReward4,
			DailyReward4,
			DailyReward5,
			DailyReward6
		};
        
        public static int GetReward()
        {
            // The int overload of Random.Range excludes the upper bound, giving an index from 0 to
            // 12; for example 50 comes up with chance 4/13.
            int i = UnityEngine.Random.Range(0, DailyRewards.Length);
            return DailyRewards[i];
        }

        protected override void OnStart()
        {
            if (!TryGetDailyBonus())
            {
                View.gameObject.SetActive(false);
            }
        }

        private bool TryGetDailyBonus()
        {
			// IsDayPassed also writes the next eligible date, so two calls on the same day grant
			// at most once.
			var isDayPassed = IsDayPassed();
			if (isDayPassed)
			{
				var reward = GetReward();
				var wallet = MonoSingleton<AppController>.Instance.Model.Wallet;
				// Gold is added before the view is shown, so the wallet already holds the reward
				// when the popup appears.
				wallet.Gold += reward;
				View.gameObject.SetActive(true);
				View.ApplyModel(reward);
				return true;
			}
			return false;
        }

		/// <summary>
		/// Stores the next eligible date as a string. The first run is always eligible. After that
		/// the bonus is given once the stored date has been reached, and the date then moves to the
		/// day after today.
		/// </summary>
		private bool IsDayPassed()
		{
            var time = false;
            var date = System.DateTime.Today;
            if (PlayerPrefs.HasKey("nextDailyBonusDate"))
            {
                var nextDay = System.DateTime.Now;
                // A stored value that does not parse gives false and leaves the key unchanged.
                if (System.DateTime.TryParse(PlayerPrefs.GetString("nextDailyBonusDate"), out nextDay))
                {
                    // date is today at midnight, so a stored date of today or earlier qualifies.
                    if (nextDay.Ticks <= date.Ticks)
                    {
                        time = true;
                        PlayerPrefs.SetString("nextDailyBonusDate", date.AddDays(1).ToString());
                    }
                }
            }
            else
            {
                PlayerPrefs.SetString("nextDailyBonusDate", date.AddDays(1).ToString());
                time = true;
            }
            return time;
		}
	}
}
