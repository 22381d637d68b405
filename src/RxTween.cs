/*
 * Drives a float tween on Unity's update loop through UniRx. Once a delay observable fires, each
 * frame computes t from elapsed time, duration and phase shift, eases it and passes the result to
 * onUpdate. The constructor installs a one-frame delay, and SetDelay may replace it only until it
 * fires. Cancel functions are polled each frame and end the stream without completion. Otherwise
 * one final sample at the loop count is emitted and onCompleted fires. The extension methods are
 * fluent setters that return the same tween.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using UniRx;


public class RxTween : IDisposable
{
	public RxTween(Action<float> onUpdate)
	{
		if (onUpdate == null) {
			throw new ArgumentNullException("onUpdate");
		}

		_onUpdate = onUpdate;

		// Playback hangs off the subject rather than the delay itself, so SetDelay can swap the
		// delay without touching this subscription.
		_onDelayCompleted.Subscribe(_ => Play());

		// The default start is the next Update frame, which leaves the current frame for
		// configuration calls.
		SetDelay(Observable.NextFrame(FrameCountType.Update));
	}


	public IObservable<Unit> onDelayCompleted
	{
		get { return _onDelayCompleted; }
	}


	public IObservable<Unit> onCompleted
	{
		// Created lazily; if nothing ever asks for it, Play's completion handler skips signalling.
		get { return _onCompleted ?? (_onCompleted = new Subject<Unit>()); }
	}


	public float duration
	{
		get { return _duration; }
		set
		{
			// Zero is rejected because t divides elapsed time by duration; negative values are not
			// checked.
			if (value == 0) {
				throw new ArgumentOutOfRangeException();
			}
			_duration = value;
		}
	}


	public IEasingCurve easingCurve
	{
		get { return _easingCurve; }
		set
		{
			if (value == null) {
				throw new ArgumentNullException();
			}
			_easingCurve = value;
		}
	}


	/// <summary>
	/// The curve gets the unwrapped t, so 2 evaluates the curve on t from 0 to 2 instead of
	/// repeating it, and 1.5 ends at t = 1.5. Null means the tween never ends.
	/// </summary>
	public float? loopCount
	{
		get { return _loopCount; }
		set { _loopCount = value; }
	}


	/// <summary>
	/// Added to t, so 0.25 starts a quarter of the way in and reaches the loop count a quarter of a
	/// duration sooner.
	/// </summary>
	public float phaseShift
	{
		get { return _phaseShift; }
		set { _phaseShift = value; }
	}


	public Func<float> timeFunction
	{
		get { return _timeFunction; }
		set
		{
			if (value == null) {
				throw new ArgumentNullException();
			}
			_timeFunction = value;
		}
	}


	public List<Func<bool>> cancelFunctions
	{
		get { return _cancelFunctions ?? (_cancelFunctions = new List<Func<bool>>()); }
	}


	public RxTween SetDelay(IObservable<Unit> delay)
	{
		// Once the delay has fired, this call is ignored, so it cannot restart or postpone
		// playback.
		if (_delayCompleted) {
			return this;
		}

		DisposeDelaySubscription();

		_delaySubscription = delay.Subscribe(_ =>
		{
			// Marking completion first makes any re-entrant SetDelay a no-op; OnCompleted then
			// stops the subject from starting Play again.
			_delayCompleted = true;
			DisposeDelaySubscription();

			_onDelayCompleted.OnNext(Unit.Default);
			_onDelayCompleted.OnCompleted();
		});

		return this;
	}


	public void Dispose()
	{
		if (_disposed) {
			return;
		}
		_disposed = true;

		// Disposing stops the frame stream without firing onCompleted.
		if (_updateSubscription != null) {
			_updateSubscription.Dispose();
			_updateSubscription = null;
		}
		DisposeDelaySubscription();
	}


	void DisposeDelaySubscription()
	{
		if (_delaySubscription != null) {
			_delaySubscription.Dispose();
			_delaySubscription = null;
		}
	}


	void Play()
	{
		if (_updateSubscription != null) {
			throw new InvalidOperationException("Assertion failed.");
		}

		// The clock starts when playback starts, so the delay is not counted.
		float startTime = Now();

		// For example, duration 2 and 1 s elapsed with no shift gives t = 0.5. Frames stop once t
		// reaches the loop count, then one more frame emits exactly the loop count. The cancel
		// check applies to that frame too, and it runs before the curve is evaluated.
		_updateSubscription = Observable
			.EveryUpdate()
			.Select(_ => (Now() - startTime) / _duration + _phaseShift)
			.TakeWhile(t => (_loopCount == null || (t < _loopCount)))
			.Concat
			(
				Observable
					.NextFrame(FrameCountType.Update)
					.Select(_ => _loopCount.Value)
			)
			.TakeWhile(_ => !IsCancelRequested())
			.Select(t => _easingCurve.GetValue(t))
			.Subscribe(_onUpdate, () =>
			{
				// Cancellation also completes the stream through TakeWhile, so this check keeps a
				// cancelled tween from reporting completion.
				if (!IsCancelRequested() && _onCompleted != null) {
					_onCompleted.OnNext(Unit.Default);
					_onCompleted.OnCompleted();
				}
			});
	}


	float Now()
	{
		// A custom clock replaces Time.time and must use the same units as duration.
		if (_timeFunction != null) {
			return _timeFunction();
		}
		return Time.time;
	}


	bool IsCancelRequested()
	{
		// Cancel functions are called in order until one returns true; an absent or empty list
		// never cancels.
		return
			_cancelFunctions != null
			&& _cancelFunctions.Exists(func => func());
	}


	Subject<Unit> _onDelayCompleted = new Subject<Unit>();
	Subject<Unit> _onCompleted;
	float _duration = 1f;
	float _phaseShift;
	IEasingCurve _easingCurve = EasingCurveType.Linear.ToEasingCurve();
	float? _loopCount = 1;
	Func<float> _timeFunction;
	List<Func<bool>> _cancelFunctions;
	Action<float> _onUpdate;

	IDisposable _updateSubscription;
	IDisposable _delaySubscription;
	/// <summary>
	/// Set when the delay fires; from then on SetDelay does nothing.
	/// </summary>
	bool _delayCompleted;
	bool _disposed;
}


public static class RxTweenExtensions
{
	public static RxTween SetDuration(this RxTween tween, float duration)
	{
		tween.duration = duration;
		return tween;
	}


	public static RxTween SetEasingCurve(this RxTween tween, IEasingCurve easingCurve)
	{
		tween.easingCurve = easingCurve;
		return tween;
	}


	public static RxTween SetEasingCurve(this RxTween tween, EasingCurveType easingCurveType)
	{
		tween.easingCurve = easingCurveType.ToEasingCurve();
		return tween;
	}


	public static RxTween SetLoopCount(this RxTween tween, float? loopCount)
	{
		tween.loopCount = loopCount;
		return tween;
	}


	public static RxTween SetEndlessLoop(this RxTween tween)
	{
		tween.loopCount = null;
		return tween;
	}


	public static RxTween SetPhaseShift(this RxTween tween, float phaseShift)
	{
		tween.phaseShift = phaseShift;
		return tween;
	}


	public static RxTween SetTimeFunction(this RxTween tween, Func<float> timeFunction)
	{
		tween.timeFunction = timeFunction;
		return tween;
	}


	/// <summary>
	/// Reading onCompleted creates the subject, which is what lets Play signal completion.
	/// </summary>
	public static RxTween AddOnCompleted(this RxTween tween, Action onCompleted)
	{
		tween.onCompleted.Subscribe(_ => onCompleted());

		return tween;
	}


	public static RxTween AddCancelFunction(this RxTween tween, Func<bool> cancelFunction)
	{
		tween.cancelFunctions.Add(cancelFunction);

		return tween;
	}


	public static RxTween AddTo(this RxTween tween, ICollection<RxTween> container)
	{
		container.Add(tween);
		
		return tween;
	}


	public static RxTween AddTo(this RxTween tween, ICollection<IDisposable> container)
	{
		container.Add(tween);
		
		return tween;
	}


	/// <summary>
	/// Swaps the next-frame delay for a single-value observable so playback can begin as soon as it
	/// emits. It has no effect once the delay has fired.
	/// </summary>
	public static RxTween PlayImmidiately(this RxTween tween)
	{
		tween.SetDelay(Observable.Return(Unit.Default));
		
		return tween;
	}


	public static RxTween SetDelay(this RxTween tween, float delay)
	{
		tween.SetDelay(Observable.Timer(TimeSpan.FromSeconds(delay)).AsUnitObservable());
		
		return tween;
	}


	public static void Dispose(this ICollection<RxTween> container)
	{
		// Each tween is disposed but stays in the container; Dispose is guarded, so a second pass
		// does nothing.
		foreach (var tween in container) {
			tween.Dispose();
		}
	}
}
