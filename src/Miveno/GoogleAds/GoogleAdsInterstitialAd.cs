using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Each time it is enabled it loads a new interstitial and shows it once loaded.
    /// </summary>
    public class GoogleAdsInterstitialAd : MonoBehaviour
    {
        public string adUnitId;

        InterstitialAd interstitial;

        void OnEnable()
        {
            interstitial = new InterstitialAd(adUnitId);
            interstitial.OnAdLoaded += OnAdLoaded;
            interstitial.LoadAd();
        }

        void OnDisable()
        {
            // Disabled before it loaded, it is dropped unseen.
            interstitial.OnAdLoaded -= OnAdLoaded;
            interstitial.Destroy();
        }

        void OnAdLoaded(object sender, EventArgs e)
        {
            interstitial.Show();
        }
    }
}
