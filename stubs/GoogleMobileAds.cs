// Stand-in for the Google Mobile Ads (AdMob) plugin: no ad is fetched or shown. An ad asked for with an id
// that is set loads at once, and one that is shown plays to its end at once, raising the events of a full view.
// An interstitial asked for with an empty id fails a frame later.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;
        bool reportingFailure;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (!string.IsNullOrEmpty(adUnitId))
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else if (!reportingFailure)
            {
                // A request made while a failure is reported is not failed again, so a retry on failure ends.
                reportingFailure = true;
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
                reportingFailure = false;
            }
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("AdMob: rewarded video played");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (!loaded)
            {
                Engine.coroutines.Add(FailToLoad());
            }
        }

        /// <summary>
        /// A failed request is answered a frame later, as the network's answer comes.
        /// </summary>
        IEnumerator FailToLoad()
        {
            Debug.Log("AdMob: interstitial failed to load");
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
            yield break;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("AdMob: interstitial played");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (!string.IsNullOrEmpty(adUnitId))
            {
                Debug.Log("AdMob: banner shown at " + position);
            }
        }

        public void Destroy() => Debug.Log("AdMob: banner removed from " + position);
    }
}
