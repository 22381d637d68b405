/*
 * Wraps a value function so that it is evaluated lazily: only on the first read that follows a
 * change notification. Later reads reuse the cached result, and subscribers see each recomputed
 * value.
 */
using System;
using UnityEngine;
using UniRx;

public class LazyProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
{
	readonly ReadOnlyReactiveProperty<T> property;
	readonly Subject<Unit> triggers = new Subject<Unit> ();
	// 開放した場合はtrue
	bool isDisposed;

	/// <summary>
	/// プロパティの値を返す関数と、プロパティの値を再取得すべきタイミングを与える.
	/// プロパティの値は、関数再取得すべきタイミングと、プロパティを読み取るタイミング、双方において再取得される.
	/// </summary>
	/// <param name="source">Source.</param>
	public LazyProperty (Func<T> source) : this (source, Observable.Never<Unit> ())
	{
	}

	/// <summary>
	/// プロパティの値を返す関数と、プロパティの値を再取得すべき通知を発してくる通知の列を与える.
	/// プロパティの値は、関数再取得すべきタイミングと、プロパティを読み取るタイミング、双方において再取得される.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="changes">Changes.</param>
	public LazyProperty (Func<T> source, IObservable<Unit> changes)
	{
		if (source == null) {
			throw new ArgumentNullException ("source");
		}
		if (changes == null) {
			throw new ArgumentNullException ("changes");
		}

		// The leading notification makes the very first read compute a value. Until then HasValue
		// is false.
		changes = Observable.Concat (Observable.Return (Unit.Default), changes);

		// Changes are tagged 1 and reads 2, and only a change followed directly by a read runs
		// source. For example, change, change, read gives the pairs (1,1) and (1,2), so there is
		// one evaluation. Read, read gives (2,2), which keeps the cached value.
		property = changes.Select (_ => 1).Merge (triggers.Select (_ => 2))
			.Pairwise ((x, y) => new { type1 = x, type2 = y })
			.Where (x => x.type1 == 1 && x.type2 == 2)
			.Select (x => true)
			.Select (_ => source ())
			.ToReadOnlyReactiveProperty ();
	}
	
	public T Value {
		get {
			// Pushing the read first lets a pending change recompute synchronously before the
			// value is returned.
			triggers.OnNext (Unit.Default);
			return property.Value;
		}
	}

	public bool HasValue {
		get { return property.HasValue; }
	}

	public IDisposable Subscribe (IObserver<T> observer)
	{
		return property.Subscribe (observer);
	}

	public void Dispose ()
	{
		// A repeated Dispose returns early, so the inner objects are disposed only once.
		if (isDisposed) {
			return;
		}

		property.Dispose ();
		triggers.Dispose ();
		isDisposed = true;
	}

	public override string ToString ()
	{
		return property.ToString ();
	}
}
