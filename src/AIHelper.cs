/*
 * Moves a transform toward random local positions inside a box each time a timer observable fires,
 * and builds a timer that keeps firing after random delays. The returned disposable ends the
 * subscription and the running tween. Destroying the target also ends the subscription.
 */
using System;
using UniRx;
using UnityEngine;

public static class AIHelper {
  public static IDisposable WalkAround(this Transform target, Vector3 minPosition, Vector3 maxPosition, float speed, IObservable<Unit> timer) {
    var disposables = new CompositeDisposable();
    RxTween tween = null;
    timer.
      Subscribe(_ => {
        // The previous tween is removed and disposed first, so only one tween drives the target at
        // a time.
        if (tween != null) {
          disposables.Remove(tween);
          tween.Dispose();
        }
        var nextPosition = new Vector3(
          UnityEngine.Random.Range(minPosition.x, maxPosition.x),
          UnityEngine.Random.Range(minPosition.y, maxPosition.y),
          UnityEngine.Random.Range(minPosition.z, maxPosition.z));
        // Dividing distance by speed keeps the speed constant: 6 units at speed 2 give a 3 second
        // tween.
        var duration = (nextPosition - target.localPosition).magnitude / speed;
        tween = target.MoveTo(nextPosition, Space.Self).SetDuration(duration).AddTo(disposables);
      }).
      AddTo(target).
      AddTo(disposables);
    return disposables;
  }

  public static IObservable<Unit> RandomRepeatTimer(float minInterval, float maxInterval) {
    // Defer makes each repeat draw a fresh random delay; without it every cycle would reuse one
    // span.
    return Observable.Repeat(Observable.Defer(() => {
      var newSpan = TimeSpan.FromSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
      return Observable.Timer(newSpan).AsUnitObservable();
    }));
  }
}
