// Stand-ins for small plugins: analytics (GameAnalytics, Google Analytics: events and hits logged),
// InternetReachabilityVerifier (verified while the device is online), LocalAndroidNotification (a
// scheduled notification, logged: there is no device) and Reporter (the in-game log viewer, which
// has no screen to draw on here).
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("[GameAnalytics] design event " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("[GameAnalytics] design event " + eventName + " = " + eventValue);
        }
    }
}

public static class GoogleAnalytics
{
    private static readonly GoogleAnalyticsClient client = new GoogleAnalyticsClient();

    public static GoogleAnalyticsClient Client
    {
        get { return client; }
    }

    public static void StartTracking()
    {
        Debug.Log("[GoogleAnalytics] tracking started");
    }
}

public class GoogleAnalyticsClient
{
    private readonly List<string> hit = new List<string>();

    public void CreateHit(GoogleAnalyticsHitType hitType)
    {
        hit.Clear();
        hit.Add("t=" + hitType.ToString().ToLower());
    }

    public void SetEventCategory(string category) { hit.Add("ec=" + category); }
    public void SetEventAction(string action) { hit.Add("ea=" + action); }
    public void SetEventLabel(string label) { hit.Add("el=" + label); }
    public void SetEventValue(int value) { hit.Add("ev=" + value); }
    public void SetTransactionID(string id) { hit.Add("ti=" + id); }
    public void SetTransactionAffiliation(string affiliation) { hit.Add("ta=" + affiliation); }
    public void SetTransactionRevenue(float revenue) { hit.Add("tr=" + revenue); }
    public void SetCurrencyCode(string code) { hit.Add("cu=" + code); }

    public void Send()
    {
        Debug.Log("[GoogleAnalytics] hit " + string.Join("&", hit));
    }
}

public class InternetReachabilityVerifier
{
    public enum Status
    {
        Offline,
        NetVerified
    }

    private static readonly InternetReachabilityVerifier instance = new InternetReachabilityVerifier();

    public static InternetReachabilityVerifier Instance
    {
        get { return instance; }
    }

    public Status status
    {
        get { return Application.internetReachability == NetworkReachability.NotReachable ? Status.Offline : Status.NetVerified; }
    }
}

public static class LocalAndroidNotification
{
    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound)
    {
        Debug.Log("[Notification] #" + id + " in " + delay + " s: \"" + title + "\" " + message);
    }
}

public class Reporter : MonoBehaviour
{
    // The log viewer draws over the game screen; there is no screen here.
    public void OnGUIDraw()
    {
    }
}
