// Stand-in for Google Analytics for Unity v4 (GoogleAnalyticsV4 component), with the static log calls this game
// makes. Nothing is sent; each hit is recorded in GoogleAnalyticsV4.Hits for tests and the host.
// (GoogleAnalyticsHitType of this plug-in is in src.)
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static readonly List<string[]> Hits = new List<string[]>();

    public static void LogEventV4(string category, string action, string label, long value)
    {
        Hits.Add(new[] { "event", category, action, label, value.ToString() });
    }
}
