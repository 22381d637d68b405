// Stand-in for NGUI's click delivery: UICamera turns a tap on an object into OnClick, and a
// UIButton there calls the handlers the scene binds to it (EventDelegate).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class UICamera
{
    public static void Tap(GameObject target)
    {
        var position = Camera.main.WorldToScreenPoint(target.transform.position);
        EngineHost.SetMouse(position, true);
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        EngineHost.SetMouse(position, false);
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        foreach (var handler in onClick) {
            handler.Execute();
        }
    }
}

// Calls a method of the target by name, public or not, with the bound parameters. Serializable,
// so a cloned prefab's buttons call the clone (bound parameters are not serialized).
[Serializable]
public class EventDelegate
{
    [SerializeField] MonoBehaviour _target;
    [SerializeField] string _methodName;
    object[] _parameters;

    EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        _target = target;
        _methodName = methodName;
        _parameters = parameters;
    }

    public void Execute()
    {
        var method = _target.GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method.Invoke(_target, _parameters);
    }
}
