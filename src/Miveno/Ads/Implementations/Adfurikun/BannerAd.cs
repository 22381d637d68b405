/*
 * Wraps an Adfurikun banner by registering it with the shared utility and keeping only the
 * returned index. An unsupported size or position sets the index to -1, which turns Show, Hide and
 * the finalizer into no-ops. A static dictionary keyed on app ID plus position reuses one
 * registration for matching banners, so several instances can hold the same index. Registration is
 * always done in test mode.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Miveno.Ads.Implementations.Adfurikun
{
    public class BannerAd : IBannerAd
    {
        int index;
        /// <summary>
        /// Shared by all instances and created lazily on the first registration.
        /// </summary>
        static Dictionary<string, int> indexes;

        public BannerAd (AdDef def, BannerSize size, AdPosition pos)
        {
            if(size != BannerSize.NewBanner)
            {
                Debug.LogWarning("Adfurikun does not support size:" + size);
                index = -1;
                return;
            }

            AdfurikunBannerAd ba = new AdfurikunBannerAd();
            // The same ID is assigned for both Android and iPhone.
            ba.androidAppID = ba.iPhoneAppID = def.AdId1;

            switch(pos)
            {
                case AdPosition.Bottom: ba.position = AdfurikunBannerAd.Position.BOTTOM; break;
                case AdPosition.Top: ba.position = AdfurikunBannerAd.Position.TOP; break;
                default: Debug.LogWarning("Adfurikun does not pos size:" + pos); index = -1; return;
            }

            index = GetOrCreateIndexForAd(ba);
        }

        static int GetOrCreateIndexForAd(AdfurikunBannerAd ad)
        {
            if(indexes == null) indexes = new Dictionary<string, int>();

            // Position is appended by its enum name; for example, ID "abc" at the bottom gives the
            // key "abcBOTTOM".
            string key = ad.iPhoneAppID + ad.position;

            if(!indexes.ContainsKey(key)) indexes.Add(key, AdfurikunUtility.SharedInstance.RegisterBannerAd(ad, AdfurikunUtility.TestMode.TEST));

            return indexes[key];
        }

        /// <summary>
        /// Runs when the object is collected. Because indexes are shared per key, this also hides
        /// the banner for other instances holding the same index.
        /// </summary>
        ~BannerAd()
        {
            if(index == -1) return;
            Hide();
        }

        public void Show()
        {
            if(index == -1) return;
            AdfurikunUtility.SharedInstance.showBannerAd(index);
        }

        public void Hide()
        {
            if(index == -1) return;
            AdfurikunUtility.SharedInstance.hideBannerAd(index);
        }
    }
}
