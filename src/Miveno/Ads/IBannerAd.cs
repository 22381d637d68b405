/*
 * Lets callers show or hide a banner without knowing its ad network.
 */
namespace Miveno.Ads
{
    public interface IBannerAd
    {
        void Show();
        void Hide();
    }
}
