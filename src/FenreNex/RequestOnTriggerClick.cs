/*
 * Wraps one video ad play through APUnityPlugin as an observable. Request builds the plugin
 * settings, registers four private callbacks and returns the shared publisher subject, and the
 * callbacks then push Event values into it. The reward callback emits RewardReceived without
 * ending the stream. End card close emits EndCardClosed and completes, and either failure callback
 * errors the stream. Whichever callback ends the stream also sets publisher back to null, which
 * lets Request be called again.
 */
using System;
using UniRx;
using UnityEngine;

namespace FenreNex
{
    /// <summary>
    /// 動画広告プレイを行う
    /// </summary>
    public class RequestOnTriggerClick : MonoBehaviour
    {
        /// <summary>
        /// Immutable item pushed to subscribers; Reward is set for RewardReceived and is null for
        /// EndCardClosed.
        /// </summary>
        public class Event
        {
            public Event(EventType eventType, Reward reward)
            {
                EventType = eventType;
                Reward = reward;
            }

            public EventType EventType { get; private set; }
            public Reward Reward { get; private set; }
        }

        public enum EventType
        {
            RewardReceived,
            EndCardClosed,
        }

        public class Reward
        {
            public Reward(string rewardAmount, string rewardUnit, string userId)
            {
                RewardAmount = rewardAmount;
                RewardUnit = rewardUnit;
                UserId = userId;
            }

            public string RewardAmount { get; private set; }
            public string RewardUnit { get; private set; }
            public string UserId { get; private set; }

            public override string ToString()
            {
                return string.Format("RewardAmount:{0} RewardUnit:{1} UserId:{2}", RewardAmount, RewardUnit, UserId);
            }
        }

        /// <summary>
        /// Non-null exactly while a request is in progress; every callback does nothing once it is
        /// null.
        /// </summary>
        private Subject<Event> publisher; // リクエストに対するイベント送出用

        public IObservable<Event> Request(string triggerKey, string creativeId, string secretKey)
        {
            // A second call before the first one ends returns an erroring observable instead of
            // starting another play.
            if (publisher != null)
            {
                return Observable.Throw<Event>(new InvalidOperationException());
            }
            publisher = new Subject<Event>();

            var setting = new APUnityPluginSetting();
            string userId = APUnityPlugin.CreateRegisteredUserId(15);

            setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, triggerKey);
            setting.setParam(APUnityPluginSetting.AndroidVideoAdCreativeId, creativeId);
            setting.setParam(APUnityPluginSetting.AndroidVideoAdSecretKey, secretKey);
            setting.setParam(APUnityPluginSetting.AndroidVideoAdUserId, userId);
            // エンドカードのCloseイベントとFailureイベントを受信するように設定します
            setting.setParam(APUnityPluginSetting.isReceiveEndcardEventNotification, true);

            APUnityPlugin.OnTriggerClick(setting, VideoAdPlaySuccess, VideoAdPlayFailure, VideoAdEndcardClose, VideoAdEndcardFailure);

            // The subject is hot, so only events raised after a caller subscribes reach that
            // caller.
            return publisher;
        }

        private void VideoAdPlaySuccess(string responseText)
        {
            if (publisher != null)
            {
                // TryGetValue leaves a missing key's string null, so Reward can hold null fields;
                // values stay strings as parsed, e.g. an amount of "10" is not converted to a
                // number.
                string reward_amount, reward_unit, user_id;
                var dict = APUnityPlugin.parseObjectToDictionary(responseText);
                dict.TryGetValue("RewardAmount", out reward_amount);
                dict.TryGetValue("RewardUnit", out reward_unit);
                dict.TryGetValue("USERID", out user_id);

                // Does not complete: the stream stays open until an end card callback or a failure
                // ends it.
                publisher.OnNext(new Event(EventType.RewardReceived, new Reward(reward_amount, reward_unit, user_id)));
            }
        }

        private void VideoAdPlayFailure(string error)
        {
            if (publisher != null)
            {
                publisher.OnError(new InvalidOperationException(error));
                publisher = null;
            }
        }

        private void VideoAdEndcardClose()
        {
            if (publisher != null)
            {
                publisher.OnNext(new Event(EventType.EndCardClosed, null));
                // Completing right after the last item lets subscribers that wait for the final
                // value, such as LastOrDefault, receive EndCardClosed.
                publisher.OnCompleted();
                publisher = null;
            }
        }

        private void VideoAdEndcardFailure(string error)
        {
            if (publisher != null)
            {
                publisher.OnError(new InvalidOperationException(error));
                publisher = null;
            }
        }
    }
}
