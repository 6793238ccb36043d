// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api, the old interstitial API GameAdds calls):
// no ad ever fills. LoadAd raises OnAdFailedToLoad with a message, IsLoaded stays false and Show shows nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender { Unknown, Male, Female }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " requested");
            // The plug-in reports a failed load later, through its own callback; here
            // OnAdFailedToLoad runs before LoadAd returns, and every Builder argument is ignored.
            if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }
        public bool IsLoaded() { return false; }
        public void Show() { }
    }
}
