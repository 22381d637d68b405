/*
 * Tweens a Transform's local position along an ICurve, registering target == null, which becomes
 * true once the Transform is destroyed, as the cancel function.
 */
using UnityEngine;

public static class CurveTweens {
  public static RxTween Move(this Transform target, ICurve curve) {
    return new RxTween(t => target.localPosition = curve.GetPoint(t)).AddCancelFunction(() => target == null);
  }
}
