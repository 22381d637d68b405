using System;

namespace Miveno.Ads
{
    public interface IInterstitialAd
    {
        /// <summary>
        /// Raised once the ad loaded by StartLoading can be shown.
        /// </summary>
        event Action OnReadied;
        void Show();
        void StartLoading(AdDef def);
    }
}
