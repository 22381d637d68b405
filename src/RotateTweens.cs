/*
 * Extension methods that build RxTweens rotating a Transform in local or world space by
 * interpolating Euler angles and converting each step with Quaternion.Euler. RotateFromTo,
 * RotateFrom and RotateTo forward to Rotate, which picks the helper by Space; an omitted endpoint
 * is the current rotation read at creation. Each tween cancels when the Transform is destroyed,
 * and attributed GameObject overloads expose the helpers under display names.
 */
using UnityEngine;
using UniRx;

public static class RotateTweens
{
    public static RxTween RotateFromTo(
        this Transform target,
        Vector3 from, Vector3 to,
        Space space = Space.Self
    )
    {
        return target.Rotate(from, to, space);
    }

    public static RxTween RotateFrom(
        this Transform target, Vector3 from,
        Space space = Space.Self
    )
    {
        return target.Rotate(from: from, space: space);
    }

    public static RxTween RotateTo(
        this Transform target, Vector3 to,
        Space space = Space.Self
    )
    {
        return target.Rotate(to: to, space: space);
    }

    public static RxTween Rotate(
        this Transform target,
        Vector3? from = null, Vector3? to = null,
        Space space = Space.Self
    )
    {
        switch (space) {
        case Space.Self:
            return target.RotateInLocalSpace(from, to);
        case Space.World:
            return target.RotateInWorldSpace(from, to);
        }
        // Reached only for a Space value other than Self or World.
        return null;
    }

    private static RxTween RotateInLocalSpace(
        this Transform target,
        Vector3? from = null, Vector3? to = null
    )
    {
        // eulerAngles reports each axis in 0 to 360, so a current -10 reads as 350 and a tween to
        // 10 turns 340 degrees instead of 20.
        from = from ?? target.localRotation.eulerAngles;
        to = to ?? target.localRotation.eulerAngles;
        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            // Angles blend per axis, not along the shortest arc: (0,0,0) to (0,90,0) at t 0.5
            // gives Euler (0,45,0).
            target.localRotation = Quaternion.Euler(a + (b - a) * t);
        }).AddCancelFunction(() => target == null);
    }

    private static RxTween RotateInWorldSpace(
        this Transform target,
        Vector3? from = null, Vector3? to = null
    )
    {
        from = from ?? target.rotation.eulerAngles;
        // Same defaulting as the local case, but read from world rotation.
        to = to ?? target.rotation.eulerAngles;
        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            target.rotation = Quaternion.Euler(a + (b - a) * t);
        }).AddCancelFunction(() => target == null);
    }

    /// <summary>
    /// Display name for binding this local rotation tween; the parameters are Euler angles.
    /// </summary>
    [Vector3TweenComponent("Transform.localRotation")]
    private static RxTween RotateInLocalSpace(GameObject target, Vector3 from, Vector3 to)
    {
        return target.transform.RotateInLocalSpace(from, to);
    }

    [Vector3TweenComponent("Transform.rotation")]
    private static RxTween RotateInWorldSpace(GameObject target, Vector3 from, Vector3 to)
    {
        return target.transform.RotateInWorldSpace(from, to);
    }
}
