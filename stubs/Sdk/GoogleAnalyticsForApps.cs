// Stand-in for GoogleAnalyticsForApps (the Google Analytics client): it records each hit in `hits`
// and logs it; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsForApps
{
    public static readonly List<string> hits = new List<string>();

    public GoogleAnalyticsForApps(string trackingId, string appName, string appVersion, MonoBehaviour host)
    {
        Debug.Log($"GoogleAnalyticsForApps: {trackingId} {appName} {appVersion}");
    }

    public void TrackEvent(string category, string action, string label, int value)
    {
        Hit($"event {category}, {action}, {label}, {value}");
    }

    public void TrackAppview(string contentDescription)
    {
        Hit("appview " + contentDescription);
    }

    static void Hit(string hit)
    {
        hits.Add(hit);
        Debug.Log("GoogleAnalyticsForApps: " + hit);
    }
}
