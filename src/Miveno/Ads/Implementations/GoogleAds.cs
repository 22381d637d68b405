/*
 * Adapts Google Mobile Ads to IBannerAd and IInterstitialAd. The banner is created and starts
 * loading in its constructor, so Show and Hide only toggle it. The interstitial is created in
 * StartLoading and raises OnReadied from the SDK's loaded event, so Show belongs after OnReadied.
 */
using System;
using GoogleMobileAds.Api;

namespace Miveno.Ads.Implementations
{
    public class GoogleAdsBanner : IBannerAd
    {
        BannerView view;

        public GoogleAdsBanner(AdDef def, BannerSize size, AdPosition pos)
        {
            // NewBanner, the only size, is Google's standard banner.
            view = new BannerView(def.AdId1, AdSize.Banner, pos == AdPosition.Top ? GoogleMobileAds.Api.AdPosition.Top : GoogleMobileAds.Api.AdPosition.Bottom);
            view.LoadAd();
        }

        public void Show()
        {
            view.Show();
        }

        public void Hide()
        {
            view.Hide();
        }
    }

    public class GoogleAdsInterstitial : IInterstitialAd
    {
        InterstitialAd ad;

        public event Action OnReadied;

        public void StartLoading(AdDef def)
        {
            ad = new InterstitialAd(def.AdId1);
            ad.OnAdLoaded += (sender, e) =>
            {
                if (OnReadied != null) OnReadied();
            };
            ad.LoadAd();
        }

        public void Show()
        {
            // StartLoading must have run first, since ad stays null until then.
            ad.Show();
        }
    }
}
