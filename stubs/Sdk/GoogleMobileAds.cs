// Stand-in for Google Mobile Ads (GoogleMobileAds.Api: BannerView, InterstitialAd). No ad network:
// the ads log what they are asked; an interstitial answers LoadAd a frame later with OnAdLoaded,
// as the SDK would, and on Android its screen pauses the app until the next frame the host asks for.
using System;
using UniRx;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        readonly string _adUnitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            _adUnitId = adUnitId;
            Debug.Log($"GoogleMobileAds: banner {adUnitId} ({size}, {position})");
        }

        public void LoadAd()
        {
            Debug.Log($"GoogleMobileAds: banner {_adUnitId} LoadAd");
        }

        public void Show()
        {
            Debug.Log($"GoogleMobileAds: banner {_adUnitId} Show");
        }

        public void Hide()
        {
            Debug.Log($"GoogleMobileAds: banner {_adUnitId} Hide");
        }
    }

    public class InterstitialAd
    {
        readonly string _adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd()
        {
            Debug.Log($"GoogleMobileAds: interstitial {_adUnitId} LoadAd");
            Observable.NextFrame().Subscribe(_ =>
            {
                if (OnAdLoaded != null)
                    OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            Debug.Log($"GoogleMobileAds: interstitial {_adUnitId} Show");
            // On Android the ad's own screen sends the app to the background until it is closed.
            if (Application.platform == RuntimePlatform.Android) {
                EngineHost.Pause();
                Action close = null;
                close = () => {
                    EngineHost.WhilePaused -= close;
                    EngineHost.Resume();
                };
                EngineHost.WhilePaused += close;
            }
        }

        public void Destroy()
        {
            Debug.Log($"GoogleMobileAds: interstitial {_adUnitId} Destroy");
        }
    }
}
