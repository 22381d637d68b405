// Stand-in for the Tapjoy SDK (events and their video ads). No ad network: an event that is sent
// finds content, and content that is shown plays through; each answer comes a frame later through
// ITapjoyEvent and TapjoyPlugin.videoAdCompleted, as the plugin's would. Every call is logged.
using System;
using UniRx;
using UnityEngine;

public static class TapjoyPlugin
{
    public static Action videoAdCompleted;
}

public interface ITapjoyEvent
{
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
    void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
    void ContentDidAppear(TapjoyEvent tapjoyEvent);
    void ContentDidDisappear(TapjoyEvent tapjoyEvent);
    void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}

public class TapjoyEventRequest
{
}

public class TapjoyEvent
{
    readonly string _name;
    readonly string _parameter;
    readonly ITapjoyEvent _callback;

    public TapjoyEvent(string name, string parameter, ITapjoyEvent callback)
    {
        _name = name;
        _parameter = parameter;
        _callback = callback;
    }

    public void EnablePreload(bool enable)
    {
        Debug.Log($"Tapjoy: EnablePreload({enable}) for event {_name}");
    }

    public void Send()
    {
        Debug.Log($"Tapjoy: Send event {_name} ({_parameter})");
        Observable.NextFrame().Subscribe(_ =>
        {
            _callback.SendEventSucceeded(this, true);
            _callback.ContentIsReady(this, 0);
        });
    }

    public void Show()
    {
        Debug.Log($"Tapjoy: Show content of event {_name}");
        Observable.NextFrame().Subscribe(_ =>
        {
            _callback.ContentDidAppear(this);
            if (TapjoyPlugin.videoAdCompleted != null)
                TapjoyPlugin.videoAdCompleted();
            _callback.ContentDidDisappear(this);
        });
    }
}
