/*
 * Lookup keys for the rate-me prompt's texts: the title, the body, and the rate-now,
 * remind-me-later and no-thanks button labels.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public class LocalizationRateMeKeys
    {
        public const string rateMeTitle = "rateme_title";
        public const string rateMeBody = "rateme_body";
        public const string rateNowButtonText = "rate_now_button_text";
        public const string remindMeLaterButtonText = "remind_me_later_button_text";
        public const string noThanks = "no_thanks";
    }
}
