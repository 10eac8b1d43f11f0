// Stand-in for the mobile-ads SDK (the ad network cannot be had here): a load succeeds at once, Show
// prints the ad and raises OnAdClosed, and a shown ad is no longer loaded.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            UnityEngine.Debug.Log("ad interstitial " + adUnitId + " shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        internal bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            UnityEngine.Debug.Log("ad rewarded " + adUnitId + " loaded");
        }

        public bool IsLoaded() { return loaded; }
    }
}
