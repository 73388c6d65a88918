// Stand-ins for the ad networks (Google Mobile Ads, AdColony, Vungle): no ads are served here. Banners
// and interstitials load, show and hide with a log line; a rewarded video starts, plays to the end
// after a short while and reports it through the callbacks the game set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public readonly List<string> keywords = new List<string>();

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddKeyword(string keyword)
            {
                request.keywords.Add(keyword);
                return this;
            }

            /// <summary>
            /// Build returns the builder's one request, so later AddKeyword calls still change it;
            /// the real builder makes a new AdRequest on each Build.
            /// </summary>
            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class BannerView
    {
        private readonly string unit;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unit = adUnitId + " at " + position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[AdMob] banner " + unit + " loaded for " + string.Join(", ", request.keywords));
        }

        public void Show()
        {
            Debug.Log("[AdMob] banner " + unit + " shown");
        }

        public void Hide()
        {
            Debug.Log("[AdMob] banner " + unit + " hidden");
        }
    }

    public class InterstitialAd
    {
        private readonly string unit;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            unit = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // The ad counts as loaded at once, with no load events, whereas the real interstitial
            // loads asynchronously and IsLoaded stays false until the network answers.
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("[AdMob] interstitial " + unit + " shown");
        }
    }
}

public static class AdColony
{
    public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

    public delegate void V4VCResultDelegate(bool success, string currencyName, int currencyAwarded);

    public delegate void VideoStartedDelegate();

    public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
    public static V4VCResultDelegate OnV4VCResult;
    public static VideoStartedDelegate OnVideoStarted;

    private static List<string> zones = new List<string>();

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones.AddRange(zoneIds);
        Debug.Log("[AdColony] configured " + appId + " with " + zoneIds.Length + " zone(s)");
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return zones.Contains(zoneId);
    }

    public static bool ShowV4VC(bool popupPrePopup, string zoneId)
    {
        if (!IsV4VCAvailable(zoneId))
            return false;
        Debug.Log("[AdColony] playing a rewarded video of zone " + zoneId);
        if (OnVideoStarted != null)
            OnVideoStarted();
        Engine.schedule(UnityEngine.Advertisements.Advertisement.adLength, () =>
        {
            if (OnV4VCResult != null)
                OnV4VCResult(true, "case", 1);
        });
        return true;
    }
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
    public bool WasCallToActionClicked { get; set; }
    public double TimeWatched { get; set; }
    public double TotalDuration { get; set; }
}

public static class Vungle
{
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;
    public static event Action<string> onLogEvent;

    private static bool initialized;

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        initialized = true;
        if (onLogEvent != null)
            onLogEvent("Vungle initialised for " + androidAppId);
        Engine.schedule(0, () => { if (adPlayableEvent != null) adPlayableEvent(true); });
    }

    public static bool isAdvertAvailable()
    {
        return initialized;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Debug.Log("[Vungle] playing an ad, incentivized: " + options["incentivized"]);
        if (onAdStartedEvent != null)
            onAdStartedEvent();
        double length = UnityEngine.Advertisements.Advertisement.adLength;
        Engine.schedule((float)length, () =>
        {
            if (onAdFinishedEvent != null)
                onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = length, TotalDuration = length });
        });
    }
}
