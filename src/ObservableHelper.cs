using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public static class ObservableHelper
{
	/// <summary>
	/// Observes the every position.
	/// </summary>
	/// <returns>The every position.</returns>
	/// <param name="transform">Transform.</param>
	public static IObservable<Vector3> ObserveEveryPosition (this Transform transform)
	{
		// A destroyed Unity object is falsy here, so it yields an empty stream instead of
		// throwing.
		if (!transform) {
			return Observable.Empty<Vector3> ();
		}
		// Sampled in LateUpdate so positions include this frame's movement.
		return transform.LateUpdateAsObservable ()
			.Select (_ => transform)
			.Select (x => x.position);
	}

	public static IObservable<Vector3> ObserveEveryDeltaPosition (this Transform transform)
	{
		// The first position gives no delta; deltas start from the second frame.
		return transform.ObserveEveryPosition ().Pairwise ((from, to) => (to - from));
	}



	public static IObservable<T> Following<T, TO> (this IObservable<T> source, IObservable<TO> other)
	{
		IObservable<Tuple<string, object>> taggedSource = source.Select (x => Tuple.Create ("S", (object)x));
		IObservable<Tuple<string, object>> taggedOther = other.Select (x => Tuple.Create ("O", (object)x));
		// Passes a source value only when it arrives right after an other value; consecutive
		// source values drop.
		return Observable.Merge (taggedSource, taggedOther)
			.Pairwise ((x, y) => Tuple.Create (x.Item1 == "O" && y.Item1 == "S", y.Item2))
			.Where (x => x.Item1)
			.Select (x => (T)x.Item2);
	}


	/// <summary>
	/// Waits for true.
	/// <para>
	/// There is an important point to note. Once boolNotifier has been switched to true, all the results received from the source so far will be immediately passed togather to the result, 
	/// even if the boolNotifier switches the true value to false.
	/// Therefore, the result that is returned is the result of (result up to true switch) to (result of arrival result up to false switch).
	/// </para>
	/// </summary>
	/// <returns>The for true.</returns>
	/// <param name="source">Source.</param>
	/// <param name="boolNotifier">Bool notifier.</param>
	public static IObservable<T> WaitForTrue<T> (this IObservable<T> source, IObservable<bool> boolNotifier)
	{
		// State is captured outside Defer, so several subscribers share one flag and buffer.
		var boolValue = false;
		List<T> results = null;
		return Observable.Defer (() => {
			results = new List<T> ();

		
			// 値が来たら追記
			var added = source.Select (x => Tuple.Create ((object)1, (object)x));
			// フラグが立ったら進ませる
			var completed = boolNotifier.Where (x => x).AsUnitObservable ().Select (_ => Tuple.Create ((object)2, (object)default(T)));
			// フラグが下がったらおしまい
			var crear = boolNotifier.Where (x => !x).AsUnitObservable ().Select (_ => Tuple.Create ((object)3, (object)default(T)));

			return Observable.Merge (added, completed, crear);
		}).SelectMany (x => {
			if ((int)x.Item1 == 1) {
				if (boolValue) {
					return Observable.Return ((T)x.Item2);
				}
				results.Add ((T)x.Item2);
			} else if ((int)x.Item1 == 2) {
				boolValue = true;
				if (results.Count >= 1) {
					// Buffered values are replayed in arrival order, then the buffer is emptied.
					var result = results.Select (v => Observable.Return (v)).Aggregate ((p, q) => Observable.Concat (p, q));
					results.Clear ();
					return result;
				}
			} else if ((int)x.Item1 == 3) {
				boolValue = false;
			}
			// Never is used so SelectMany emits nothing for this notification without completing.
			return Observable.Never<T> ();
		});
	}

	public static IObservable<long> TimerFromSeconds (float seconds)
	{
		return Observable.Timer (TimeSpan.FromSeconds (seconds));
	}
}
