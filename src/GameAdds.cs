/*
 * Wraps one Google Mobile Ads interstitial for the scene, reached through the static instance set
 * in Start. RequestInterstitial creates a new InterstitialAd, attaches the handler methods to its
 * events and starts loading. admobInterstitial shows the ad only once loading has finished. When
 * the ad closes, the closed handler sets Time.timeScale back to 1 and calls RequestInterstitial,
 * so a fresh ad loads for the next show.
 */
using UnityEngine;
using System;

public class GameAdds : MonoBehaviour
{


    private const string AD_UNIT_ID = "";
    private const string INTERSTITIAL_ID = "ca-app-pub-0000000000000000/0000000000";
    /// <summary>
    /// Points at a new object after each RequestInterstitial call, so admobInterstitial needs Start
    /// to have run first.
    /// </summary>
    GoogleMobileAds.Api.InterstitialAd interstitial;
    public bool adsTrigger;
    public static GameAdds instance;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        // The interstitial is created and loaded at start, and again after each close, and
        // admobInterstitial needs it to exist.
        RequestInterstitial();
    }

    public void admobInterstitial()
    {
        print("Showing Google Add");
        // Set before the load check, so it turns true even when nothing is shown. This class never
        // sets it back to false.
        adsTrigger = true;
        // An ad that is still loading, or that failed to load, is skipped silently, with no retry
        // and no deferred show.
        if (interstitial.IsLoaded())
            interstitial.Show();
    }
    public void RequestInterstitial()
    {
        string adUnitId = INTERSTITIAL_ID;
        // The handlers below are attached to this new object, which replaces whatever the field
        // held before.
        this.interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += HandleInterstitialOpened;
        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // A bare request with no keywords, targeting or test devices. createAdRequest builds a
        // separate, configured request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);

    }

    /// <summary>
    /// Chains test devices, a keyword, demographic settings, a not-child-directed tag and a
    /// background color extra into one request.
    /// </summary>
    public GoogleMobileAds.Api.AdRequest createAdRequest()
    {
        return new GoogleMobileAds.Api.AdRequest.Builder()
                .AddTestDevice(GoogleMobileAds.Api.AdRequest.TestDeviceSimulator)
                .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                .AddKeyword("game")
                .SetGender(GoogleMobileAds.Api.Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("Handle Interstitial Opened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("Handle Interstitial Closing event received");

        Time.timeScale = 1;
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("Handle Interstitial Closed event received");


        // Restores normal game speed, then starts loading the next interstitial so one is ready
        // for the next show.
        Time.timeScale = 1;
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion

}
