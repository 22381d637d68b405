/*
 * Temporary income multiplier registered as a service: Activate(2, 30) gives a times-two bonus
 * until the 30-second countdown stops, when a per-frame check resets it to 1. The countdown is
 * stopped while the app is paused and started again on resume.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class TemporaryIncomeBooster : MonoBehaviour
{
    ReactiveProperty<int> _multiplier = new ReactiveProperty<int>(1);
    CountDownTimer _timer = new CountDownTimer();

    public IObservable<Unit> onChanged
    {
        get { return _multiplier.AsUnitObservable(); }
    }

    public XTimesBonus bonus
    {
        get { return new XTimesBonus(_multiplier.Value); }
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

    void Awake()
    {
        Services.main.AddService(this);

        // DistinctUntilChanged makes the reset fire once per stop rather than every frame.
        this.UpdateAsObservable()
            .Select(_ => _timer.isRunning)
            .DistinctUntilChanged()
            .Where(isRunning => !isRunning)
            .Subscribe(_ => _multiplier.Value = 1);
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
