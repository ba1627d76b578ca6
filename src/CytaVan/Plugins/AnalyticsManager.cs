/*
 * Sends game analytics to Flurry and AppsFlyer and keeps two time baselines: the moment this
 * singleton was created and a first-launch Unix timestamp held in PlayerPrefs. OnCreate sets both
 * baselines and starts the AppsFlyer and Flurry sessions. Ad tracking goes through LogEvent, with
 * the minutes since first launch as its label. Level and purchase events go straight to Flurry
 * with string parameters. LogInApp adds an AppsFlyer purchase event for server-confirmed buys.
 */
namespace CytaVan.Plugins
{
    using CytaVan.Core;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Newtonsoft.Json;

    [AppSingleton]
    public class AnalyticsManager : DonDestroyMonoSingleton<AnalyticsManager>
    {
        /// <summary>
        /// Session start, set once in OnCreate and read by GetSecondsFromStart.
        /// </summary>
        DateTime _initialDateTime;
        /// <summary>
        /// Used as the Flurry event name in InAppPurchased; empty until some caller assigns it.
        /// </summary>
        public string currentLevel = string.Empty;

        protected override void OnCreate()
        {
            _initialDateTime = DateTime.Now;


            // The first-launch stamp is written only when missing or not positive, so later
            // launches keep the original value.
            int firstLaunchTimeStamp = PlayerPrefs.GetInt("FIRST_LAUNCH_TIMESTAMP", 0);

            if (firstLaunchTimeStamp <= 0)
            { 
                PlayerPrefs.SetInt("FIRST_LAUNCH_TIMESTAMP", unix_timestamp());
                PlayerPrefs.Save();
            }
            // Init APPS FLYER
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            Debug.Log("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());

            // Init FLURRY
            KHD.FlurryAnalytics.Instance.SetAppVersion(Application.version);
            KHD.FlurryAnalytics.Instance.StartSession("YOUR_FLURRY_API_KEY_1", "YOUR_FLURRY_API_KEY_2", true);
        }

        protected override void OnReleaseResource()
        {
        }

        /// <summary>
        /// Whole seconds since the Unix epoch, truncated into an int; the value fits while the
        /// count stays below int.MaxValue.
        /// </summary>
        public int unix_timestamp()
        {
            return (int)(System.DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        /// <summary>
        /// Measured in local time from _initialDateTime, so it restarts from zero on each run.
        /// </summary>
        public int GetSecondsFromStart()
        {
            return (int)(DateTime.Now - _initialDateTime).TotalSeconds;
        }

        /// <summary>
        /// Integer division drops partial minutes: 150 seconds after first launch gives 2.
        /// </summary>
        public int GetMinutesFromFirstStart()
        {
            int unixTimeStamp = unix_timestamp();
            int firstLaunchTimeStamp = PlayerPrefs.GetInt("FIRST_LAUNCH_TIMESTAMP", 0);

            return ((unixTimeStamp - firstLaunchTimeStamp) / 60);
        }

        /// <summary>
        /// The ad tracking methods share one shape: the category names the event, the screen or
        /// status is the action, the minutes since first launch are the label, and the value stays
        /// 0.
        /// </summary>
        public void TrackClickShowVideoAds(string screenName)
        {
            LogEvent("ShowVideoAds", screenName, GetMinutesFromFirstStart().ToString());
        }

        public void TrackClickShowInterstitialAds(string screenName)
        {
            LogEvent("ShowInterstitialAds", screenName, GetMinutesFromFirstStart().ToString());
        }

        public void TrackClickShowIncentivizedAds(string screenName)
        {
            LogEvent("ShowRewardedVideoAds", screenName, GetMinutesFromFirstStart().ToString());
        }

        public void TrackShowIncentivizedAds(string statusName)
        {
            LogEvent("RewardedVideoAds", statusName, GetMinutesFromFirstStart().ToString());
        }

        public void TrackShowVideoAds(string statusName)
        {
            LogEvent("VideoAds", statusName, GetMinutesFromFirstStart().ToString());
        }

        public void TrackShowInterstitialAds(string statusName)
        {
            LogEvent("InterstitialAds", statusName, GetMinutesFromFirstStart().ToString());
        }

        /// <summary>
        /// Same shape as the ad trackers above, but the caller picks the category.
        /// </summary>
        public void TrackAdsStatus(string AdsType, string status)
        {
            LogEvent(AdsType, status, GetMinutesFromFirstStart().ToString());
        }


        /// <summary>
        /// Level events go only to Flurry, each with LevelName and GameStatus parameters.
        /// </summary>
        public void EnterOnLevel(string levelName)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { "LevelName", levelName },
                { "GameStatus", "Enter" }
            };
            FlurryAnalyticsLogEventParams("EnterLevel", dictionary);
        }

        public void LevelFailed(string levelName)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { "LevelName", levelName },
                { "GameStatus", "Failed" }
            };
            // Failure and success share the PlayLevel event name and differ only in GameStatus.
            FlurryAnalyticsLogEventParams("PlayLevel", dictionary);
        }

        public void LevelFinishedSuccess(string levelName)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { "LevelName", levelName },
                { "GameStatus", "Success" }
            };
            FlurryAnalyticsLogEventParams("PlayLevel", dictionary);
        }

        public void ExitFromLevel(string levelName)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {

                { "LevelName", levelName },
                { "GameStatus", "Exit" }
            };
            FlurryAnalyticsLogEventParams("ExitLevel", dictionary);
            // After the ExitLevel event, Flurry's timed PlayLevel event is ended by name.
            KHD.FlurryAnalytics.Instance.EndTimedEvent("PlayLevel");
        }

        public void TrackRespawnOnLevel(string levelName, int respawnCount)
        {

            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { "LevelName", levelName },
                { "RespawnCount", respawnCount.ToString() }
            };
            FlurryAnalyticsLogEventParams("Respawn", dictionary);
        }

        public void InAppPurchased(string inAppID)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { "InApp", inAppID }
            };
            // The event name is whatever currentLevel holds at call time.
            FlurryAnalyticsLogEventParams(currentLevel, dictionary);
        }


        public void TrackPurchase(string eventName, string inAppID, string state)
        {
            // The product id is the key and the state its value, so each product shows as its own
            // parameter.
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { inAppID, state }
            };
            FlurryAnalyticsLogEventParams(eventName, dictionary);
        }

        public static void InitAnalytics()
        {
        }

        public static void LogException(string description, bool isFatal = false)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Desription", description);
            dictionary.Add("isFatal", isFatal.ToString());

            UnityAnalyticsLogEventParams("exception_hit", dictionary);
        }

        public static void LogScene(string screenName)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("sceneOpened", screenName);

            UnityAnalyticsLogEventParams("scene", dictionary);
        }


        /// <summary>
        /// All parameters are strings: value is converted with ToString, and the same dictionary
        /// goes to both handlers.
        /// </summary>
        public static void LogEvent(string category, string action, string label = "", int value = 0)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("action", action);
            dictionary.Add("label", label);
            dictionary.Add("value", value.ToString());

            // Unity analytics
            UnityAnalyticsLogEventParams(category, dictionary);
            // Flurry Analytics
            FlurryAnalyticsLogEventParams(category, dictionary);

        }

        public static void LogInApp(string transactionId, string name, string SKU, float price, int quantity = 1, string category = "", string currencyCode = "")
        {

            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("transactionId", transactionId);
            dictionary.Add("productName", name);
            dictionary.Add("productId", SKU);
            // Unlike af_revenue below, this price string uses the current culture, so 4.99 can
            // appear as 4,99.
            dictionary.Add("price", price.ToString());
            dictionary.Add("currencyCode", currencyCode);


            // Runs on every call, before the category check.
            UnityAnalyticsLogTransaction(transactionId, (decimal)price, currencyCode, null, null);

            // Only a category of exactly BuyServerSuccess sends the AppsFlyer purchase and the
            // Flurry Purchase event.
            if (category == "BuyServerSuccess")
            {
                Dictionary<string, string> aInApp = new Dictionary<string, string>();
                aInApp.Add("af_content_id", SKU);
                aInApp.Add("af_currency", currencyCode);
                // Revenue keeps its fraction and uses a culture-invariant decimal point: 4.99 is sent as "4.99".
                aInApp.Add("af_revenue", price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                aInApp.Add("af_quantity", "1");

                string jsonParams = JsonConvert.SerializeObject(aInApp);
                Debug.LogWarning("AnalyticsManager Send Data To AppsFlyer " + jsonParams);

                // AppsFlyer
                AppsFlyer.trackRichEvent("af_purchase", aInApp);
                // Flurry
                FlurryAnalyticsLogEventParams("Purchase", dictionary);
            }
        }


        static void UnityAnalyticsLogEventParams(string eventName, Dictionary<string, string> dict)
        {
            IDictionary<string, object> analyticsParameters = new Dictionary<string, object>();
            foreach (KeyValuePair<string, string> item in dict)
            {
                analyticsParameters.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Every Flurry event log in this class passes through here to
        /// KHD.FlurryAnalytics.Instance.
        /// </summary>
        static void FlurryAnalyticsLogEventParams(string eventName, Dictionary<string, string> dict)
        {
            KHD.FlurryAnalytics.Instance.LogEventWithParameters(eventName, dict);
        }

        static void UnityAnalyticsLogTransaction(string productId, decimal price, string currency, string receipt, string signature)
        {
        }
    }
}
