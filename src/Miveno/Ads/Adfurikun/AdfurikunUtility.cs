/*
 * Gives the game one shared Adfurikun front. The register methods initialize the plugin on their
 * first call, pass the ad on and return the plugin's index for it, which the show and hide methods
 * take back. Only registration initializes, so a show or hide call made before any ad is
 * registered reaches a plugin whose Init has not run. The nested enums and the ad classes below
 * only hold settings.
 */
using Miveno.Ads.Adfurikun.API;

namespace Miveno.Ads
{
    /// <summary>
    /// Facade of the Adfurikun ads: it hands every call on to the plugin, initialized with the test
    /// mode of the first registration.
    /// </summary>
    public class AdfurikunUtility
    {
        public enum TestMode
        {
            TEST,
        }

        public enum AdSize
        {
            BANNER,
            ICON,
        }

        static AdfurikunUtility sharedInstance;

        public static AdfurikunUtility SharedInstance
        {
            // Created on first access, so every caller shares one plugin and one initialized flag.
            get { return sharedInstance ?? (sharedInstance = new AdfurikunUtility()); }
        }

        /// <summary>
        /// The Android plugin is used on every platform; no other IAdfurikunAPI is chosen here.
        /// </summary>
        IAdfurikunAPI api = new AdfurikunPluginAndroid();
        bool initialized;

        void Init(TestMode testMode)
        {
            // The flag is set before api.Init, so a later registration never initializes again,
            // even with another test mode.
            if (!initialized)
            {
                initialized = true;
                api.Init(testMode);
            }
        }

        public int RegisterBannerAd(AdfurikunBannerAd ad, TestMode testMode)
        {
            Init(testMode);
            // The returned index is what showBannerAd and hideBannerAd take to find this banner.
            return api.RegisterBannerAd(ad, testMode);
        }

        public void showBannerAd(int index)
        {
            api.ShowBannerAd(index);
        }

        public void hideBannerAd(int index)
        {
            api.HideBannerAd(index);
        }

        public int RegisterInterstitialAd(AdfurikunIntersAd ad, TestMode testMode)
        {
            Init(testMode);
            // Interstitials share the same one-time Init as banners, so whichever kind registers
            // first sets the test mode.
            return api.RegisterInterstitialAd(ad, testMode);
        }

        public void showIntersAd(int index)
        {
            api.ShowIntersAd(index);
        }
    }

    public class AdfurikunBannerAd
    {
        public enum Position
        {
            TOP,
            BOTTOM,
        }

        public enum AndroidTransition
        {
            NONE,
        }

        public string androidAppID;
        public string iPhoneAppID;
        public Position position;
        public AndroidTransition transition;
        public bool visible;
    }

    public class AdfurikunIntersAd
    {
        public string androidAppID;
        public int frequency;
        public int max;
        public string intersadButtonName;
        public string cancelButtonName;
        public string customButtonName;
    }

    public class AdfurikunWallAd
    {
        public string androidAppID;
        public int theme;
    }
}
