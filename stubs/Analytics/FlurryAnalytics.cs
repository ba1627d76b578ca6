// Stand-in for the Flurry Analytics plug-in (KHD.FlurryAnalytics): nothing is sent; the session, app version,
// logged events and ended timed events are recorded for tests and the host.
using System.Collections.Generic;

namespace KHD
{
    public class FlurryAnalytics
    {
        private static FlurryAnalytics _instance;

        public readonly List<KeyValuePair<string, Dictionary<string, string>>> LoggedEvents =
            new List<KeyValuePair<string, Dictionary<string, string>>>();
        public readonly List<string> EndedTimedEvents = new List<string>();

        public static FlurryAnalytics Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new FlurryAnalytics();
                return _instance;
            }
        }

        public string AppVersion { get; private set; }
        public bool IsSessionStarted { get; private set; }

        public void SetAppVersion(string version)
        {
            AppVersion = version;
        }

        /// <summary>
        /// This stub ignores both API keys and sendErrorsToFlurry and only sets the flag, whereas
        /// the plug-in starts a Flurry session with the running platform's key.
        /// </summary>
        public void StartSession(string iOSApiKey, string androidApiKey, bool sendErrorsToFlurry)
        {
            IsSessionStarted = true;
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            LoggedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(
                eventName, new Dictionary<string, string>(parameters ?? new Dictionary<string, string>())));
        }

        public void EndTimedEvent(string eventName)
        {
            EndedTimedEvents.Add(eventName);
        }
    }
}
