using System;

namespace Miveno.Ads.Implementations
{
    /// <summary>
    /// The banner of no network: it shows nothing.
    /// </summary>
    public class EmptyBannerAd : IBannerAd
    {
        public EmptyBannerAd(AdDef def, BannerSize size, AdPosition pos)
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }
    }

    /// <summary>
    /// The interstitial of no network: it never readies and shows nothing.
    /// </summary>
    public class EmptyInterstitialAd : IInterstitialAd
    {
        public event Action OnReadied;

        public void Show()
        {
        }

        public void StartLoading(AdDef def)
        {
        }
    }
}
