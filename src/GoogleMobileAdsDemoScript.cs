using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// On Start this creates a bottom smart banner and preloads one interstitial. Instance is assigned
/// here, so it stays null until this component's Start has run.
/// </summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    private string applicationID = "YOUR_ADMOB_APP_ID";
    private string bannerID = "YOUR_BANNER_AD_UNIT_ID";
    private string interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private BannerView bannerView; //AD
    private InterstitialAd interstitial;

    public static GoogleMobileAdsDemoScript Instance { get; private set; }
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        SingIn();
        RequestBanner();
        RequestInterstitial();

    }


    private void SingIn()
    {


        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(applicationID);
    }

    private void RequestBanner()
    {

        // Create a smart banner at the bottom of the screen.
        this.bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);
        // Register for ad events.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        this.bannerView.OnAdClosed += this.HandleAdClosing;
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
        // Load a banner ad.
        this.bannerView.LoadAd(this.createAdRequest());
    }

    /// <summary>
    /// This is public because each shown interstitial is used up. Callers show the ad and then call
    /// this to build and load a fresh one with its handlers attached.
    /// </summary>
    public void RequestInterstitial()
    {

        // Destroy the previous InterstitialAd, then initialize a new one.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        this.interstitial = new InterstitialAd(interstitialID);
        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosing;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        this.interstitial.LoadAd(this.createAdRequest());
    }

    // Returns an ad request that registers the simulator as a test device.
    private AdRequest createAdRequest()
    {
        // Every request marks the simulator as a test device, so runs there receive test ads.
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .Build();
    }

    // Show the interstitial ad if it has loaded.
    public void ShowInterstitial()
    {
        // If no ad has finished loading, this does nothing and the chance to show one is skipped,
        // not queued.
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
    }

    #region Banner callback handlers


    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion


}
