/*
 * Declares the steps of playing a video ad as UniRx observables: initialize with an app key,
 * prepare an ad, load a trigger by key, and report a trigger click.
 */
using System;
using UniRx;

namespace FenreNex
{
    /// <summary>
    /// 動画広告プレイのビジネスロジック (VideoAdClient, VideoAdClientSimulator)
    /// </summary>
    public interface IVideoAdClient
    {
        IObservable<Unit> InitVideoAd(string appKey);

        IObservable<Unit> PrepareAd();

        IObservable<RequestLoadTrigger.Trigger> LoadTrigger(string triggerKey);

        IObservable<RequestOnTriggerClick.Event> OnTriggerClick(string triggerKey, string creativeId, string secretKey);
    }
}
