namespace Miveno.Ads
{
    /// <summary>
    /// Which network an ad comes from and its id there.
    /// </summary>
    public class AdDef
    {
        public AdNetworks NetworkType;
        public string AdId1;
    }

    public enum AdNetworks
    {
        None,
        GoogleAds,
        Nend,
        Adfurikun,
    }

    public enum BannerSize
    {
        NewBanner,
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }
}
