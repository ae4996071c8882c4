// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). No ad network is reached: loading
// succeeds at once, showing plays the ad's events in order, and each step is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds initialised");
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

    public abstract class Ad
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// OnAdLoaded fires before LoadAd returns here; the real SDK raises it later, once the ad
        /// network answers.
        /// </summary>
        protected void Load()
        {
            Debug.Log(GetType().Name + " loaded");
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        protected void Open() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Close()
        {
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request)
        {
            Load();
            Debug.Log("Banner shown");
        }
        public void Destroy() => Debug.Log("Banner destroyed");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => Load();
        /// <summary>
        /// Opening and closing fire before Show returns, and OnAdLeavingApplication is never
        /// raised; in the real SDK these events come later, as the player watches.
        /// </summary>
        public void Show()
        {
            Debug.Log("Interstitial shown");
            Open();
            Close();
        }
        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        // Whether the player watches to the end; only a test's own call sets it false.
        public bool WatchedToEnd = true;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();
        public void Show()
        {
            Debug.Log("Rewarded video shown");
            Open();
            if (WatchedToEnd)
                OnAdRewarded?.Invoke(this, new Reward());
            Close();
        }
    }
}
