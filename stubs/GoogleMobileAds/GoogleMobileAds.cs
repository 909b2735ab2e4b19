// Stand-in for the Google Mobile Ads SDK (AdMob). There is no ad service here: an ad unit id loads a
// test ad, an empty one fails to load; as in the SDK, the outcome is raised on a later frame, never
// inside the call. Showing an ad logs a line; an interstitial or rewarded video is then closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    // What the three ad formats share: loading by ad unit id, its events, and showing.
    public abstract class TestAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded, released;
        protected abstract string kind { get; }

        public bool IsLoaded() => loaded;

        // A destroyed ad is not loaded, and a load still under way ends without an event.
        protected void Release()
        {
            loaded = false;
            released = true;
        }

        protected void Load(string adUnitId)
        {
            Host.Post(() =>
            {
                if (released) return;
                loaded = !string.IsNullOrEmpty(adUnitId);
                if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
                else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
            });
        }

        // A full-screen ad: it shows, and on a later frame the user has closed it.
        protected void ShowAndClose()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: " + kind + " shown");
            Host.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class InterstitialAd : TestAd
    {
        readonly string adUnitId;
        protected override string kind => "interstitial";

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(adUnitId);
        public void Show() => ShowAndClose();
        public void Destroy() => Release();
    }

    public class RewardBasedVideoAd : TestAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        static RewardBasedVideoAd() => Host.runStarted += () => Instance = new RewardBasedVideoAd();
        protected override string kind => "rewarded video";

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);
        public void Show() => ShowAndClose();
    }

    // A banner shows once it has loaded, until it is hidden or destroyed.
    public class BannerView : TestAd
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        protected override string kind => "banner";

        public bool visible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
            OnAdLoaded += (sender, args) => Show();
        }

        public void LoadAd(AdRequest request) => Load(adUnitId);

        public void Show() => SetVisible(true);
        public void Hide() => SetVisible(false);

        public void Destroy()
        {
            visible = false;
            Release();
            Debug.Log("AdMob: banner destroyed");
        }

        void SetVisible(bool value)
        {
            if (value == visible || !IsLoaded()) return;
            visible = value;
            Debug.Log($"AdMob: {size} banner at {position} {(value ? "shown" : "hidden")}");
        }
    }
}
