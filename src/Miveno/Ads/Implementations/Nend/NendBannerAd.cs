using UnityEngine;

namespace Miveno.Ads.Implementations.Nend
{
    /// <summary>
    /// Nend's banner takes its spot, size and position from its own settings, so only the id
    /// names its object.
    /// </summary>
    public class NendBannerAd : IBannerAd
    {
        NendAdBanner banner;

        public NendBannerAd(AdDef def, BannerSize size, AdPosition pos)
        {
            banner = new GameObject("NendAdBanner " + def.AdId1).AddComponent<NendAdBanner>();
            banner.Load();
        }

        public void Show()
        {
            banner.Show();
        }

        public void Hide()
        {
            banner.Hide();
        }
    }
}
