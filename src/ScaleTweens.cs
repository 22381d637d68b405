/*
 * Extension methods that build RxTweens changing a Transform's localScale linearly, with no Space
 * option. ScaleFromTo, ScaleFrom and ScaleTo forward to Scale, which fills an omitted endpoint
 * with the scale held at creation and cancels once the Transform is destroyed.
 */
using UnityEngine;

public static class ScaleTweens
{
    public static RxTween ScaleFromTo(
        this Transform target, Vector3 from, Vector3 to
    )
    {
        return target.Scale(from, to);
    }

    public static RxTween ScaleFrom(this Transform target, Vector3 from)
    {
        return target.Scale(from: from);
    }

    public static RxTween ScaleTo(this Transform target, Vector3 to)
    {
        return target.Scale(to: to);
    }

    public static RxTween Scale(
        this Transform target,
        Vector3? from = null, Vector3? to = null
    )
    {
        from = from ?? target.localScale;
        to = to ?? target.localScale;
        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            // From (1,1,1) to (2,2,2), a t of 0.5 writes (1.5,1.5,1.5).
            target.localScale = a + (b - a) * t;
        }).AddCancelFunction(() => target == null);
    }

    [Vector3TweenComponent("Transform.localScale")]
    private static RxTween Scale(GameObject target, Vector3 from, Vector3 to)
    {
        // Both endpoints are given, so nothing is read from the current scale.
        return target.transform.ScaleFromTo(from, to);
    }
}
