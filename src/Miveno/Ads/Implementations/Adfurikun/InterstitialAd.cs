using System;

namespace Miveno.Ads.Implementations.Adfurikun
{
    /// <summary>
    /// Adfurikun sends no word when an interstitial is ready, so it counts as ready once
    /// registered.
    /// </summary>
    public class InterstitialAd : IInterstitialAd
    {
        int index;

        public event Action OnReadied;

        public void StartLoading(AdDef def)
        {
            AdfurikunIntersAd ad = new AdfurikunIntersAd();
            ad.androidAppID = def.AdId1;
            index = AdfurikunUtility.SharedInstance.RegisterInterstitialAd(ad, AdfurikunUtility.TestMode.TEST);

            if (OnReadied != null) OnReadied();
        }

        public void Show()
        {
            AdfurikunUtility.SharedInstance.showIntersAd(index);
        }
    }
}
