/*
 * Holds an integer multiplier for a limited time: Activate sets it and restarts a countdown, and a
 * per-frame check resets it to 1 when the timer stops running. The timer is stopped on pause and
 * started on resume, so the countdown is held while the app is in the background.
 */
using System;
using UniRx;
using UnityEngine;

public class TemporaryBooster : MonoBehaviour
{
    ReactiveProperty<int> _multiplier = new ReactiveProperty<int>(1);

    CountDownTimer _timer = new CountDownTimer();

    System.IDisposable _update;

    public int multiplier
    {
        get { return _multiplier.Value; }
    }

    public float remainingTime
    {
        get { return _timer.current; }
    }

    public void Activate(int multiplier, float duration)
    {
        _multiplier.Value = multiplier;
        _timer.Restart(duration);
    }

    public IObservable<Unit> onChanged
    {
        get { return _multiplier.AsUnitObservable(); }
    }

    void Awake()
    {
        _update = Observable.EveryUpdate()
            .Select(_ => _timer.isRunning)
            .DistinctUntilChanged()
            .Where(isRunning => !isRunning)
            .Subscribe(_ => _multiplier.Value = 1);
    }

    void OnDestroy()
    {
        // The per-frame subscription is not tied to the component, so it is disposed here.
        if (_update != null)
        {
            _update.Dispose();
            _update = null;
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            _timer.Stop();
        }
        else
        {
            _timer.Start();
        }
    }
}
