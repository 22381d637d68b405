/*
 * Wraps the Adfurikun Java controller for Unity on Android and implements IAdfurikunAPI by turning
 * each call into a static Java method call. Every call goes through CallStatic, which puts the
 * current activity first in the argument list and forwards nothing on other platforms. The
 * registration methods keep local counters and return them as indexes, and the banner and
 * interstitial show and hide methods check indexes against those counters. Init should run before
 * custom-size ads are added, because it reads the display density those methods scale by.
 */
using UnityEngine;

namespace Miveno.Ads.Adfurikun.API
{
    public class AdfurikunPluginAndroid : IAdfurikunAPI
    {
        /// <summary>
        /// The Java class handles and the activity are fetched lazily by the properties below and
        /// then cached for the life of this object.
        /// </summary>
        private AndroidJavaClass _plugin;
        private AndroidJavaClass _player;
        private AndroidJavaObject _activity;
        /// <summary>
        /// Display density read from DisplayMetrics in Init; it stays 1 until Init runs on a
        /// device.
        /// </summary>
        private float androidDensity = 1f;

        /// <summary>
        /// Java側のAdfurikunControllerクラス
        /// </summary>
        private AndroidJavaClass Plugin
        {
            get {
                if (this._plugin == null)
                {
                    this._plugin = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController");
                }
                return this._plugin;
            }
        }

        private AndroidJavaClass Player
        {
            get {
                if (this._player == null)
                {
                    this._player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                return this._player;
            }
        }

        private AndroidJavaObject Activity
        {
            get {
                if (this._activity == null)
                {
                    this._activity = this.Player.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return this._activity;
            }
        }

        /// <summary>
        /// Pluginのstatic関数の呼び出し
        /// </summary>
        /// <param name="name">関数名</param>
        /// <param name="args">引数</param>
        private void CallStatic(string name, params object[] args)
        {
            // Off Android the call is dropped without notice, but callers' counters still advance.
            if (Application.platform == RuntimePlatform.Android)
            {
                // 第一引数にActivityを渡す処理(;´Д`)
                object[] param = new object[args.Length + 1];
                // For args ("id", 3) this builds (activity, "id", 3): the arguments shift one slot
                // right so slot 0 can hold the activity.
                System.Array.Copy (args, 0, param, 1, args.Length);
                param[0] = this.Activity;
                    
                this.Plugin.CallStatic (name, param);
            }
        }

        /// <summary>
        /// アドフリくんSDKのOnPause()を呼びます
        /// </summary>
        /// <param name="isPause">SDKをPauseModeにする場合true</param>
        public void OnPause(bool isPause)
        {
            this.CallStatic ("onPause", isPause);
        }

        #region IAdfurikunAPI interface

        public void Init(AdfurikunUtility.TestMode testMode)
        {
            if (Application.isEditor)
            {
                return;
            }

            if (UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                // The SDK is initialized before the density is read. Each step of the window
                // manager to display chain is null-checked, so a missing object leaves the density
                // at 1.
                this.CallStatic ("adfurikunInitialize", (int)testMode);

                // activityのフィールドにアクセスしてdensityを取る処理(´・ω・`)
                var wm = this.Activity.Call<AndroidJavaObject> ("getWindowManager");
                if (wm != null)
                {
                    var disp = wm.Call<AndroidJavaObject> ("getDefaultDisplay");
                    if (disp != null)
                    {
                        var metrics = new AndroidJavaObject ("android.util.DisplayMetrics");
                        // getMetrics fills the passed DisplayMetrics object in place, so it is
                        // created first and read afterwards.
                        disp.Call ("getMetrics", metrics);
                        this.androidDensity = metrics.Get<float> ("density");
                    }
                }
            }
        }

        /// <summary>
        /// Counts banners registered by this instance. The returned value is the count before the
        /// increment, so the first banner gets 0 and the second gets 1. Interstitials below use the
        /// same scheme.
        /// </summary>
        int bannerIndex = 0;
        public int RegisterBannerAd(AdfurikunBannerAd ad, AdfurikunUtility.TestMode isTestMode)
        {
            this.CallStatic ("addBannerAd", ad.androidAppID, (int)ad.position, (int)ad.transition, ad.visible);
            return bannerIndex++;
        }

        int interstitialIndex = 0;
        public int RegisterInterstitialAd(AdfurikunIntersAd ad, AdfurikunUtility.TestMode isTestMode)
        {
            this.CallStatic ("addIntersAdSetting", ad.androidAppID, ad.frequency, ad.max, ad.intersadButtonName, ad.cancelButtonName, ad.customButtonName);
            return interstitialIndex++;
        }

        bool wallIsSet = false;
        public bool TryRegisterWallAd(AdfurikunWallAd ad, AdfurikunUtility.TestMode isTestMode)
        {
            if (wallIsSet)
            {
                Debug.LogWarning ("Adfurikun API does not support multiple wall ads!");
                return false;
            }
            // The flag is set before the Java call, so a second attempt is refused even if the
            // first call was dropped off Android.
            wallIsSet = true;
            this.CallStatic ("initializeWallAdSetting", ad.androidAppID, (int)ad.theme);
            return true;
        }

        public void HideBannerAd(int index)
        {
            // Indexes at or above the number of registered banners are ignored without a message.
            if (index < bannerIndex)
            {
                this.CallStatic ("hideBannerAd", index);
            }
        }

        public void ShowBannerAd(int index)
        {
            if ( index < bannerIndex && Application.platform == RuntimePlatform.Android)
            {
                this.CallStatic ("showBannerAd", index);
            }
        }

        /// <summary>
        /// This counter is static, so the numbers AddCustomSizeAd returns are shared across all
        /// instances and are not read back from the Java side.
        /// </summary>
        static int currentIndexGuess = 0;
        private static int GetNextIndexGuess()
        {
            return currentIndexGuess++;
        }
        public int AddCustomSizeAd(string appid, float x, float y, AdfurikunUtility.AdSize adsize,
            AdfurikunBannerAd.AndroidTransition transition, bool visible)
        {
            // Preset sizes are in points. For example, ICON at density 1.5 becomes 73*1.5+0.5=110
            // → 110 by 75*1.5+0.5=113 → 113 pixels. Any other size returns -1 without calling Java
            // or advancing the counter.
            switch (adsize)
            {
            case AdfurikunUtility.AdSize.BANNER:
                return AddCustomSizeAd (appid, x, y, 320f, 50f, transition, visible);
            case AdfurikunUtility.AdSize.ICON:
                return AddCustomSizeAd (appid, x, y, 73f, 75f, transition, visible);
            default:
                return -1;
            }
        }

        public int AddCustomSizeAdWithPixels(string appid, float x, float y, float width, float height,
            AdfurikunBannerAd.AndroidTransition transition, bool visible)
        {
            // Pixel values are divided by the helper's ratio here, then multiplied by
            // androidDensity in the overload below.
            float density = UnityUtility.DeviceHelper.DevicePointToPixelRatio();
            x = x / density;
            y = y / density;
            width = width / density;
            height = height / density;
            return AddCustomSizeAd (appid, x, y, width, height, transition, visible);
        }

        public int AddCustomSizeAd(string appid, float x, float y, float width, float height,
            AdfurikunBannerAd.AndroidTransition transition, bool visible)
        {
            // Point values are scaled by the density read in Init. Without Init, in the editor or
            // off Android it stays 1. Sizes are rounded to whole pixels.
            this.CallStatic ("addCustomSizeAd", appid, x * this.androidDensity, y * this.androidDensity,
                (float)(int)(width * this.androidDensity + 0.5f), (float)(int)(height * this.androidDensity + 0.5f), (int)transition, visible);
            // Positions are sent unrounded, but sizes are truncated after adding 0.5. At density
            // 2, BANNER becomes 640 by 100.
            return GetNextIndexGuess ();
        }

        public void HideCustomSizeAd(int index)
        {
            this.CallStatic ("hideCustomSizeAd", index);
        }

        public void ShowCustomSizeAd(int index)
        {
            this.CallStatic ("showCustomSizeAd", index);
        }

        public void CancelIntersAd()
        {
            this.CallStatic ("cancelIntersAd");
        }

        public void ShowIntersAd(int index)
        {
            // Interstitial indexes at or above the registered count are ignored.
            if (index <  this.interstitialIndex)
            {
                this.CallStatic ("showIntersAd", index);
            }
        }

        public void ShowWallAd()
        {
            this.CallStatic ("showWallAd");
        }

        #endregion
    }
}
