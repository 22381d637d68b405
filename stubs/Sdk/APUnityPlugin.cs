// Stand-in for Applipromotion's video ad plugin (APUnityPlugin, APUnityPluginSetting). No ad
// network: each request is logged with its settings and answered a frame later through the
// delegates it was given, as the plugin would: init and preload succeed, a trigger loads, a video
// plays to its reward and its end card closes. Responses are JSON objects (empty here), which
// parseObjectToDictionary reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UniRx;
using UnityEngine;

public class APUnityPluginSetting
{
    public const string AndroidVideoAdAppKey = "AndroidVideoAdAppKey";
    public const string AndroidVideoAdTriggerKey = "AndroidVideoAdTriggerKey";
    public const string AndroidVideoAdCreativeId = "AndroidVideoAdCreativeId";
    public const string AndroidVideoAdSecretKey = "AndroidVideoAdSecretKey";
    public const string AndroidVideoAdUserId = "AndroidVideoAdUserId";
    public const string isReceiveEndcardEventNotification = "isReceiveEndcardEventNotification";

    readonly Dictionary<string, object> _params = new Dictionary<string, object>();

    public void setParam(string key, object value)
    {
        _params[key] = value;
    }

    public override string ToString()
    {
        return string.Join(", ", _params.Select(p => p.Key + "=" + p.Value));
    }
}

public static class APUnityPlugin
{
    public delegate void AndroidInitVideoAdDelegate();
    public delegate void AndroidInitVideoAdErrorDelegate(string error);
    public delegate void AndroidLoadTriggerDelegate(string responseText);
    public delegate void AndroidLoadTriggerErrorDelegate(string error);

    public static void InitVideoAdd(APUnityPluginSetting setting, AndroidInitVideoAdDelegate success, AndroidInitVideoAdErrorDelegate failure)
    {
        Answer("InitVideoAdd", setting, () => success());
    }

    public static void PrepareAdDelegate(APUnityPluginSetting setting, Action success, Action<string> failure)
    {
        Answer("PrepareAdDelegate", setting, success);
    }

    public static void LoadTrigger(APUnityPluginSetting setting, AndroidLoadTriggerDelegate success, AndroidLoadTriggerErrorDelegate failure)
    {
        Answer("LoadTrigger", setting, () => success("{}"));
    }

    public static void OnTriggerClick(APUnityPluginSetting setting, Action<string> success, Action<string> failure, Action endcardClose, Action<string> endcardFailure)
    {
        Answer("OnTriggerClick", setting, () =>
        {
            success("{}");
            endcardClose();
        });
    }

    public static string CreateRegisteredUserId(int length)
    {
        return Guid.NewGuid().ToString("N").Substring(0, length);
    }

    public static Dictionary<string, string> parseObjectToDictionary(string responseText)
    {
        return JsonSerializer.Deserialize<Dictionary<string, string>>(responseText);
    }

    static void Answer(string request, APUnityPluginSetting setting, Action answer)
    {
        Debug.Log($"APUnityPlugin: {request}({setting})");
        Observable.NextFrame().Subscribe(_ => answer());
    }
}
