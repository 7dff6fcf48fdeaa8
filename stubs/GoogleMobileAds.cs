// Stand-in for the AdMob Unity plugin (GoogleMobileAds.Api): it sends nothing anywhere. LoadAd loads
// at once and raises OnAdLoaded; a shown or destroyed interstitial is used up until it is loaded
// again. Each step is printed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only prints a line, whereas the real plugin starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(string appId) => Engine.Say("AdMob", "initialised");
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>What banners and interstitials share: the events and loading.</summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Nothing in this stub raises this event, so a load never fails, unlike the plugin, whose
        /// requests go over the network and can fail.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        protected bool loaded;

        protected abstract string What { get; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Engine.Say("AdMob", What + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void Open()
        {
            loaded = false;
            Engine.Say("AdMob", What + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position) => this.position = position;

        protected override string What => "banner at " + position;
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        protected override string What => "interstitial";

        public bool IsLoaded() => loaded;

        public void Show() => Open();

        public void Destroy()
        {
            loaded = false;
            Engine.Say("AdMob", "interstitial destroyed");
        }
    }
}
