using System;
using UniRx;
using UnityEngine;

public static class DataExtensions
{
  /// <summary>
  /// Emits when the flag turns true and again when MarkAsUnchanged clears it after a save, so
  /// changes made while it was already true are seen too.
  /// </summary>
  public static IObservable<Unit> OnChanged(this IData data)
  {
    return data.changed.Select(_ => Unit.Default);
  }
}
