/*
 * Shared compile-time constants: store links for rating the app, a push key, a feedback mail
 * address and a Google Play public key, plus the app version.
 */
using UnityEngine;

namespace CytaVan
{
    public class Service
    {
        public const string iosVoteURL = "https://itunes.apple.com/us/app/example-game/id000000000";
		public const string androidGooglePlayVoteURL = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";

        public const string pushServerApiKey = ""; 
		public const string feedbackMailAddress = "support@company.example";
        public const string googlePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    }

    public class AppVersion
    {
        /// <summary>
        /// As const fields, these numbers are copied into any code that reads them when that code
        /// is compiled.
        /// </summary>
        public const int major = 1;
        public const int minor = 5;
        public const int build = 1891;
    }
}
