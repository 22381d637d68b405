/*
 * A MonoBehaviour that builds an RxTween by reflection. typeName and methodName select a static
 * factory that takes the GameObject and the from and to values that a subclass supplies through
 * GetFromTo. Play calls that factory, then applies the serialized duration, delay, easing asset,
 * phase shift and loop flag. The tween cancels itself once this component is destroyed, and its
 * completion is relayed through this component's onCompleted.
 */
using UnityEngine;
using UniRx;

using System;
using System.Linq;
using System.Reflection;


public abstract class TweenComponent : MonoBehaviour
{
	public string typeName;
	public string methodName;
	public float duration = 1.0f;
	public float delay = 0.0f;
	public EasingCurveAsset easingCurve = null;
	public bool loop = false;
	public bool playOnStart = true;
	public string group = string.Empty;
	public bool randomPhaseShift = false;
	public float phaseShift = 0.0f;


	protected abstract void GetFromTo(out object from, out object to);


	/// <summary>
	/// Every type in every loaded assembly is collected once, on first use of the class, so
	/// assemblies loaded later are not searched.
	/// </summary>
	static TweenComponent()
	{
		var assemblies = AppDomain.CurrentDomain.GetAssemblies();
		allTypes
			= assemblies
				.SelectMany(asm => asm.GetTypes(), (asm, type) => type)
				.ToArray();
	}


	protected static Type[] allTypes
	{
		get; private set;
	}


	public RxTween tween
	{
		get { return _tween; }
	}


	public IObservable<Unit> onCompleted
	{
		get { return _onCompleted ?? (_onCompleted = new Subject<Unit>()); }
	}


	public void Play()
	{
		if (_tween != null) {
			return;	// Already Playing.
		}

		object from, to;
		GetFromTo(out from, out to);
		PlayCore(gameObject, from, to);
	}


	public void Stop()
	{
		if (_tween != null) {
			// Clearing the field lets a later Play build a fresh tween, and disposing does not
			// fire onCompleted.
			_tween.Dispose();
			_tween = null;
		}
	}


	protected void Start()
	{
		if (playOnStart) {
			Play();
		}
	}


	void PlayCore(GameObject go, object from, object to)
	{
		// First throws if no collected type has this full name.
		var type =
			allTypes
				.First(t => t.FullName == this.typeName);

		// The match is a static method, public or not (inherited statics included, except private
		// ones), taking (GameObject, from, to) with the exact runtime types of the boxed values.
		// Its result is cast to RxTween. With no match, method is null and Invoke throws.
		var method =
			type
				.GetMethods(
					BindingFlags.Public
					| BindingFlags.NonPublic
					| BindingFlags.Static
					| BindingFlags.FlattenHierarchy
				)
				.FirstOrDefault(m =>
				{
					if (m.Name == this.methodName) {
						var parameters = m.GetParameters();
						if (parameters.Length >= 1 && parameters[0].ParameterType == typeof(GameObject)) {
							return
								parameters.Length == 3
								&& parameters[1].ParameterType == from.GetType()
								&& parameters[2].ParameterType == to.GetType();
						}
					}
					return false;
				});

		// The settings are applied in the same frame the factory returns, before the default
		// one-frame delay ends. A null easing asset makes SetEasingCurve throw
		// ArgumentNullException. The random phase shift is drawn from 0 to 1.
		_tween = ((RxTween)method
			.Invoke(null, new object[] { go, from, to }))
			.SetDuration(duration)
			.SetDelay(delay)
			.SetEasingCurve(easingCurve)
			.SetPhaseShift(randomPhaseShift ? UnityEngine.Random.value : phaseShift)
			.AddCancelFunction(() => !this)
			.AddOnCompleted(() =>
			{
				if (_onCompleted != null) {
					_onCompleted.OnNext(Unit.Default);
					_onCompleted.OnCompleted();
				}

			});

		// The endless loop replaces the count of 1, so onCompleted never fires.
		if (loop) {
			_tween.SetEndlessLoop();
		}
	}


	RxTween _tween;
	Subject<Unit> _onCompleted;
}
