/*
 * Turns the plugin's callback-based trigger load into a one-shot observable that yields a single
 * Trigger parsed from the plugin's response text. Request creates the subject and registers both
 * callbacks; whichever callback fires publishes on the subject and clears it, so only one load can
 * be pending at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace FenreNex
{
    public class RequestLoadTrigger : MonoBehaviour
    {
        /// <summary>
        /// Result of a trigger load, read-only from outside because only the constructor sets its
        /// fields.
        /// </summary>
        public class Trigger
        {
            public Trigger(string triggerUrl, string triggerKey, string creativeId)
            {
                this.TriggerUrl = triggerUrl;
                this.TriggerKey = triggerKey;
                this.CreativeId = creativeId;
            }

            public string TriggerUrl { get; private set; }
            public string TriggerKey { get; private set; }
            public string CreativeId { get; private set; }

            public override string ToString()
            {
                return string.Format("TriggerUrl:{0} TriggerKey:{1} CreativeId:{2}", TriggerUrl, TriggerKey, CreativeId);
            }
        }

        Subject<Trigger> publisher;

        public IObservable<Trigger> Request(string triggerKey)
        {
            // While a load is pending, a second call errors at once instead of overwriting the
            // subject that the pending callbacks still use.
            if (publisher != null)
            {
                return Observable.Throw<Trigger>(new InvalidOperationException());
            }

            publisher = new Subject<Trigger>();

            APUnityPluginSetting setting = new APUnityPluginSetting();
            setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, triggerKey);
            APUnityPlugin.LoadTrigger(setting, new APUnityPlugin.AndroidLoadTriggerDelegate(this.LoadTriggerSuccess),
                          new APUnityPlugin.AndroidLoadTriggerErrorDelegate(this.LoadTriggerFailure));

            return publisher;
        }

        private void LoadTriggerSuccess(string responseText)
        {
            if (publisher != null)
            {
                string triggerUrl;
                string triggerKey;
                string creativeId;

                Dictionary<string, string> hashMap = APUnityPlugin.parseObjectToDictionary(responseText);
                // TryGetValue leaves the out variable null when a key is absent, so a Trigger may
                // carry null fields instead of the load failing; the creative id comes from the
                // "tCreativeId" key.
                hashMap.TryGetValue("triggerUrl", out triggerUrl);
                hashMap.TryGetValue("triggerKey", out triggerKey);
                hashMap.TryGetValue("tCreativeId", out creativeId);


                publisher.OnNext(new Trigger(triggerUrl, triggerKey, creativeId));
                publisher.OnCompleted();
                // Resetting after completion allows the next Request.
                publisher = null;
            }
        }

        private void LoadTriggerFailure(string error)
        {
            if (publisher != null)
            {
                publisher.OnError(new InvalidOperationException(error));
                publisher = null;
            }
        }
    }
}
