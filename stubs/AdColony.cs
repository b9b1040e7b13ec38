// Stand-in for the AdColony plugin: no ad is fetched or shown. A zone configured with an app id answers a
// request with an ad at once, and a shown ad plays to its end and grants its reward.
using System;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationAll }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup, ShowPostPopup;
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        static string[] configuredZones;
        public static event Action<InterstitialAd> OnRequestInterstitial, OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions options, string[] zoneIds)
        {
            configuredZones = string.IsNullOrEmpty(appId) ? null : zoneIds;
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions options)
        {
            if (!string.IsNullOrEmpty(zoneId) && configuredZones != null && Array.IndexOf(configuredZones, zoneId) >= 0)
            {
                OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
            }
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony: ad played");
            OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1);
        }
    }
}
