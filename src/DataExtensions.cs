/*
 * Emits a Unit each time a store's changed flag reports true.
 */
using System;
using UniRx;
using UnityEngine;

public static class DataExtensions
{
  public static IObservable<Unit> OnChanged(this IData data)
  {
    return data.changed.Where(c => c).Select(_ => Unit.Default);
  }
}
