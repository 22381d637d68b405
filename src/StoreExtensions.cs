/*
 * OnFetched polls isReadyToGetProducts every frame, emits each time it turns true (including the
 * first frame), and stops once the store object is destroyed.
 */
using System;
using UniRx;

public static class StoreExtensions
{
	public static IObservable<Unit> OnFetched(this IStore store)
	{
		return Observable.EveryUpdate().TakeWhile(_ => (UnityEngine.Object)store)
			.Select(_ => store.isReadyToGetProducts).DistinctUntilChanged().Where(x => x).AsUnitObservable();
	}
}
