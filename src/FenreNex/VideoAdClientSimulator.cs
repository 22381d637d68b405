/*
 * Implements IVideoAdClient without the plugin: each call emits its result after one-second timer
 * delays. Trigger and reward values are built with null fields. None of the methods check whether
 * a call is already running.
 */
using System;
using UniRx;
using UnityEngine;

namespace FenreNex
{
    /// <summary>
    /// 動画広告プレイのビジネスロジックシミュレータ
    /// </summary>
    public class VideoAdClientSimulator : MonoBehaviour, IVideoAdClient
    {
        public IObservable<Unit> InitVideoAd(string appKey)
        {
            return Observable.Timer(TimeSpan.FromSeconds(1.0)).AsUnitObservable();
        }

        public IObservable<Unit> PrepareAd()
        {
            return Observable.Timer(TimeSpan.FromSeconds(1.0)).AsUnitObservable();
        }

        public IObservable<RequestLoadTrigger.Trigger> LoadTrigger(string triggerKey)
        {
            var trigger = new RequestLoadTrigger.Trigger(null, null, null);
            return Observable.Timer(TimeSpan.FromSeconds(1.0)).Select(_ => trigger);
        }

        public IObservable<RequestOnTriggerClick.Event> OnTriggerClick(string triggerKey, string creativeId, string secretKey)
        {
            var rewardReceived = new RequestOnTriggerClick.Event(RequestOnTriggerClick.EventType.RewardReceived, new RequestOnTriggerClick.Reward(null, null, null));
            var endCardClosed = new RequestOnTriggerClick.Event(RequestOnTriggerClick.EventType.EndCardClosed, null);

            // Emits after the one second timer plus a one second delay, so the result arrives
            // about two seconds after subscription.
            return Observable.Timer(TimeSpan.FromSeconds(1.0)).Select(_ => rewardReceived).Delay(TimeSpan.FromSeconds(1.0)).Select(_ => endCardClosed);
        }
    }
}
