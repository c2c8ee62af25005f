// Stand-in for the Google Mobile Ads plug-in (not the plug-in): no ad network here. Loading makes an
// ad ready (a rewarded load is logged as a request); a ready ad shown is watched and closes on the
// next frame, and then it must be loaded again.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        readonly Dictionary<string, string> extras;

        AdRequest(Dictionary<string, string> extras) { this.extras = extras; }

        public class Builder
        {
            readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build() { return new AdRequest(extras); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ads: interstitial shown");
            Host.nextFrame.Add(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { loaded = false; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            // This stub raises the loaded event at once inside LoadAd. The plug-in raises it
            // later, once the ad has arrived.
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show() { Debug.Log("Ads: banner shown"); }

        public void Hide() { Debug.Log("Ads: banner hidden"); }

        public void Destroy() { }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Debug.Log("Ads: rewarded video requested");
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ads: rewarded video watched");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            Host.nextFrame.Add(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        // A new run of the game starts with a fresh plug-in.
        internal void Clear()
        {
            loaded = false;
            OnAdClosed = null;
            OnAdRewarded = null;
        }
    }
}
