/*
 * Requests ad preloading through APUnityPlugin and reports the result as an observable that emits
 * one Unit and completes on success, or errors on failure. The publisher field is non-null only
 * while a request runs, and a second Request during that time returns an error. Either callback
 * clears the field, so a later call can start.
 */
using System;
using UniRx;
using UnityEngine;

namespace FenreNex
{
    /// <summary>
    /// 事前ロードの要求を行う
    /// </summary>
    public class RequestPrepareAd : MonoBehaviour
    {
        private Subject<Unit> publisher; // リクエストに対するイベント送出用

        public IObservable<Unit> Request()
        {
            if (publisher != null)
            {
                return Observable.Throw<Unit>(new InvalidOperationException());
            }
            publisher = new Subject<Unit>();

            var setting = new APUnityPluginSetting();
            APUnityPlugin.PrepareAdDelegate(setting, PrepareAdSuccess, PrepareAdFailure);

            return publisher;
        }

        private void PrepareAdSuccess()
        {
            if (publisher != null)
            {
                publisher.OnNext(Unit.Default);
                publisher.OnCompleted();
                publisher = null;
            }
        }

        private void PrepareAdFailure(string error)
        {
            if (publisher != null)
            {
                publisher.OnError(new InvalidOperationException(error));
                publisher = null;
            }
        }
    }
}
