/*
 * Wraps the plugin's callback-based video ad initialization in a one-shot observable. Request
 * stores a subject and hands the plugin a success and a failure callback; whichever callback fires
 * then emits on that subject and clears it. Only one request can be pending at a time.
 */
using System;
using UnityEngine;
using UniRx;

namespace FenreNex
{
    public class RequestInitVideoAd : MonoBehaviour
    {
        Subject<Unit> publisher;

        public IObservable<Unit> Request(string appKey)
        {
            // While a request is pending, a second call returns an erroring observable instead of
            // replacing the subject that the pending callbacks will complete.
            if (publisher != null)
            {
                return Observable.Throw<Unit>(new InvalidOperationException());
            }

            publisher = new Subject<Unit>();

            APUnityPluginSetting setting = new APUnityPluginSetting();
            setting.setParam(APUnityPluginSetting.AndroidVideoAdAppKey, appKey);

            APUnityPlugin.InitVideoAdd(setting, new APUnityPlugin.AndroidInitVideoAdDelegate(this.InitVideoAdSuccess),
                          new APUnityPlugin.AndroidInitVideoAdErrorDelegate(this.InitVideoAdFailure));

            return publisher;
        }

        private void InitVideoAdSuccess()
        {
            if (publisher != null)
            {
                publisher.OnNext(Unit.Default);
                publisher.OnCompleted();
                // Clearing the field lets the next Request start a new initialization.
                publisher = null;
            }
        }

        private void InitVideoAdFailure(string error)
        {
            if (publisher != null)
            {
                publisher.OnError(new InvalidOperationException(error));
                publisher = null;
            }
        }
    }
}
