/*
 * Temporary multiplier for tap production, registered as a service and read by the per-tap gyoza
 * calculation; Activate sets it and restarts a countdown, and it returns to 1 once the countdown
 * stops.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class TemporaryTapProductionBooster : MonoBehaviour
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

        this.UpdateAsObservable()
            .Select(_ => _timer.isRunning)
            .DistinctUntilChanged()
            .Where(isRunning => !isRunning)
            .Subscribe(_ => _multiplier.Value = 1);
    }

    /// <summary>
    /// Pausing stops the countdown and resuming starts it again, so the countdown is held while the
    /// app is paused.
    /// </summary>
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
