/*
 * Maps an ad definition's network type to a concrete banner or interstitial implementation.
 * Gravity-based banners come from a switch over network types. Coordinate-based banners throw for
 * every network. Interstitials fall back to an empty implementation, and can optionally be wired
 * to show themselves on readiness and begin loading at once.
 */
using UnityEngine;
using System;
using Miveno.Ads.Implementations;

namespace Miveno.Ads
{
    public static class AdFactory
    {
        public static IBannerAd CreateBannerWithGravity(AdDef def, BannerSize size, AdPosition position)
        {
            switch (def.NetworkType)
            {
                case AdNetworks.None:
                    return new EmptyBannerAd(def, size, position);
                case AdNetworks.GoogleAds:
                    return new GoogleAdsBanner(def, size, position);
                case AdNetworks.Nend:
                    return new Implementations.Nend.NendBannerAd(def, size, position);
                case AdNetworks.Adfurikun:
                    return new Implementations.Adfurikun.BannerAd(def, size, position);
            }
            // Networks not listed above, such as any new enum value, produce null, so callers must
            // check the result.
            return null;
        }

        public static IBannerAd CreateBannerWithCoords(AdDef def, BannerSize size, float x, float y)
        {
            switch (def.NetworkType)
            {
                case AdNetworks.Nend:
                case AdNetworks.Adfurikun:
                    throw new NotImplementedException();
            }
            // Every network reaches a throw, including the two listed, so coordinate placement
            // never returns a banner.
            throw new NotImplementedException();
        }

        public static IInterstitialAd CreateInterstital(AdDef def, bool showAutomatically, bool loadAutomatically = false)
        {
            IInterstitialAd inter;
            switch (def.NetworkType)
            {
                case AdNetworks.None:
                    inter = new EmptyInterstitialAd();
                    break;
                case AdNetworks.GoogleAds:
                    inter = new GoogleAdsInterstitial();
                    break;
                case AdNetworks.Adfurikun:
                    inter = new Implementations.Adfurikun.InterstitialAd();
                    break;
                // Unhandled networks, Nend included, get the empty interstitial rather than null,
                // unlike banner creation.
                default:
                    inter = new EmptyInterstitialAd();
                    break;
            }
            // Subscribing before StartLoading means the handler is already attached whenever
            // OnReadied fires.
            if (showAutomatically) inter.OnReadied += inter.Show;

            if(loadAutomatically) inter.StartLoading(def);

            return inter;
        }
    }
}
