/*
 * Wraps a Unity object in a disposable that destroys it if it still exists at dispose time; a
 * missing object yields Disposable.Empty.
 */
using System;
using UniRx;

public static class UnityObjectDisposableExtensions
{
	public static IDisposable ToDisposable(this UnityEngine.Object obj)
	{
		return obj
			? Disposable.Create(() => { if (obj) UnityEngine.Object.Destroy(obj); })
			: Disposable.Empty;
	}
}
