namespace Miveno.Ads.Adfurikun.API
{
    /// <summary>
    /// The Adfurikun SDK as AdfurikunUtility calls it; AdfurikunPluginAndroid implements it.
    /// </summary>
    public interface IAdfurikunAPI
    {
        void Init(AdfurikunUtility.TestMode testMode);
        int RegisterBannerAd(AdfurikunBannerAd ad, AdfurikunUtility.TestMode isTestMode);
        void ShowBannerAd(int index);
        void HideBannerAd(int index);
        int RegisterInterstitialAd(AdfurikunIntersAd ad, AdfurikunUtility.TestMode isTestMode);
        void ShowIntersAd(int index);
    }
}
