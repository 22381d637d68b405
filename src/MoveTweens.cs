/*
 * Declares Vector3TweenComponentAttribute and extension methods that build RxTweens moving a
 * Transform linearly between two positions in local or world space. MoveFromTo, MoveFrom and
 * MoveTo forward to Move, which picks the private local or world helper by Space. An omitted
 * endpoint is the current position captured when the tween is created, and each tween cancels once
 * the Transform is destroyed. Attributed GameObject overloads expose the two helpers under display
 * names.
 */
using System.Linq;
using UnityEngine;
using UniRx;

/// <summary>
/// Tags a tween factory method as producing Vector3 tweens, passing only its display name to the
/// base attribute.
/// </summary>
public class Vector3TweenComponentAttribute : TweenComponentAttribute
{
    public Vector3TweenComponentAttribute(string displayName)
        : base(displayName)
    {
    }
}

public static class MoveTweens
{
    public static RxTween MoveFromTo(
        this Transform target,
        Vector3 from, Vector3 to,
        Space space = Space.Self
    )
    {
        return target.Move(from, to, space);
    }

    public static RxTween MoveFrom(
        this Transform target, Vector3 from,
        Space space = Space.Self
    )
    {
        // To stays null, so this moves from the given point back to the position held at creation.
        return target.Move(from: from, space: space);
    }

    public static RxTween MoveTo(
        this Transform target, Vector3 to,
        Space space = Space.Self
    )
    {
        return target.Move(to: to, space: space);
    }

    public static RxTween Move(
        this Transform target,
        Vector3? from = null, Vector3? to = null,
        Space space = Space.Self
    )
    {
        switch (space) {
        case Space.Self:
            return target.MoveInLocalSpace(from, to);
        case Space.World:
            return target.MoveInWorldSpace(from, to);
        }
        // Space has only Self and World, so this is reached only by a cast value outside them.
        return null;
    }

    private static RxTween MoveInLocalSpace(
        this Transform target,
        Vector3? from = null, Vector3? to = null
    )
    {
        // Captured at creation: two tweens built before either plays both start from the same
        // spot.
        from = from ?? target.localPosition;
        to = to ?? target.localPosition;
        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            // From (0,0,0) to (10,0,0), a t of 0.25 writes (2.5,0,0).
            target.localPosition = a + (b - a) * t;
        }).AddCancelFunction(() => target == null);
    }

    private static RxTween MoveInWorldSpace(
        this Transform target,
        Vector3? from = null, Vector3? to = null
    )
    {
        from = from ?? target.position;
        to = to ?? target.position;
        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            target.position = a + (b - a) * t;
        }).AddCancelFunction(() => target == null);
    }

    /// <summary>
    /// Shares its name with the extension helper but takes a GameObject, so overload resolution
    /// keeps them apart.
    /// </summary>
    [Vector3TweenComponent("Transform.localPosition")]
    private static RxTween MoveInLocalSpace(GameObject target, Vector3 from, Vector3 to)
    {
        return target.transform.MoveInLocalSpace(from, to);
    }

    [Vector3TweenComponent("Transform.position")]
    private static RxTween MoveInWorldSpace(GameObject target, Vector3 from, Vector3 to)
    {
        return target.transform.MoveInWorldSpace(from, to);
    }
}
