// Stand-in for the AppsFlyer SDK (global static AppsFlyer): nothing is sent; the keys are kept and every tracked
// event is recorded in AppsFlyer.TrackedEvents for tests and the host.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents =
        new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }

    public static void init(string devKey)
    {
        DevKey = devKey;
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
    }

    // The id AppsFlyer gives this install; there is no install here, so a fixed local one.
    public static string getAppsFlyerId()
    {
        return "local-appsflyer-id";
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(
            eventName, new Dictionary<string, string>(eventValues ?? new Dictionary<string, string>())));
    }
}
