/*
 * Implements IVideoAdClient by adding a request component to the same GameObject for each call,
 * forwarding that component's observable, and destroying the component when the observable ends.
 * If a component of the same type is already present, the call is treated as still in flight and
 * the method returns an error instead. Each cleanup subscription is tied to this component's
 * lifetime through AddTo.
 */
using System;
using UniRx;
using UnityEngine;

namespace FenreNex
{
    /// <summary>
    /// 動画広告プレイのビジネスロジック
    /// </summary>
    public class VideoAdClient : MonoBehaviour, IVideoAdClient
    {
        public IObservable<Unit> InitVideoAd(string appKey)
        {
            if (GetComponent<RequestInitVideoAd>())
            {
                return Observable.Throw<Unit>(new InvalidOperationException("VideoAdClient.InitVideoAd is already running."));
            }

            var request = gameObject.AddComponent<RequestInitVideoAd>();
            var observable = request.Request(appKey);

            // This internal subscription ignores errors, so a failed request still reaches Finally
            // and removes the component; the caller receives the original, unfiltered observable.
            observable.CatchIgnore().Finally(() =>
                {
                    Destroy(request);
                }).Subscribe().AddTo(this);

            return observable;
        }

        public IObservable<Unit> PrepareAd()
        {
            if (GetComponent<RequestPrepareAd>())
            {
                return Observable.Throw<Unit>(new InvalidOperationException("VideoAdClient.PrepareAd is already running."));
            }

            var request = gameObject.AddComponent<RequestPrepareAd>();
            var observable = request.Request();

            observable.CatchIgnore().Finally(() =>
                {
                    Destroy(request);
                }).Subscribe().AddTo(this);

            return observable;
        }

        public IObservable<RequestLoadTrigger.Trigger> LoadTrigger(string triggerKey)
        {
            if (GetComponent<RequestLoadTrigger>())
            {
                return Observable.Throw<RequestLoadTrigger.Trigger>(new InvalidOperationException("VideoAdClient.LoadTrigger is already running."));
            }

            var request = gameObject.AddComponent<RequestLoadTrigger>();
            var observable = request.Request(triggerKey);

            observable.CatchIgnore().Finally(() =>
                {
                    Destroy(request);
                }).Subscribe().AddTo(this);

            return observable;
        }

        public IObservable<RequestOnTriggerClick.Event> OnTriggerClick(string triggerKey, string creativeId, string secretKey)
        {
            if (GetComponent<RequestOnTriggerClick>())
            {
                return Observable.Throw<RequestOnTriggerClick.Event>(new InvalidOperationException("VideoAdClient.OnTriggerClick is already running."));
            }

            var request = gameObject.AddComponent<RequestOnTriggerClick>();
            var observable = request.Request(triggerKey, creativeId, secretKey);

            // Waits for the stream to end rather than for its first item, since RewardReceived
            // arrives without ending the stream; CatchIgnore turns an error into completion, so
            // LastOrDefault still fires and the component is destroyed.
            observable.CatchIgnore().LastOrDefault().Subscribe(_ =>
                {
                    Destroy(request);
                }).AddTo(this);

            return observable;
        }
    }
}
