/*
 * Extension methods that build RxTweens moving a UIWidget's color or alpha linearly from a start
 * value to an end value, plus attributed GameObject overloads that fetch the UIWidget and forward
 * to them. An omitted endpoint takes the widget's current value at the moment the tween is
 * created. Each tween cancels itself once the widget is destroyed.
 */
using UnityEngine;
using UniRx;

public static class ColorTweens
{
    public static RxTween ChangeColor(
        this UIWidget target,
        Color? from = null, Color? to = null
    )
    {
        // Endpoints are fixed at creation, not at play time; omitting both gives a tween that just
        // holds the current color.
        from = from ?? target.color;
        to = to ?? target.color;

        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            // Componentwise interpolation: from clear black (0,0,0,0) to white (1,1,1,1), a t of
            // 0.5 writes (0.5,0.5,0.5,0.5).
            target.color = a + (b - a) * t;
        }).AddCancelFunction(() => target == null);
    }

    public static RxTween ChangeAlpha(
        this UIWidget target,
        float? from = null, float? to = null
    )
    {
        from = from ?? target.alpha;
        to = to ?? target.alpha;

        var a = from.Value;
        var b = to.Value;
        return new RxTween(t => {
            target.alpha = a + (b - a) * t;
        }).AddCancelFunction(() => target == null);
    }

    public static RxTween FadeIn(this UIWidget target)
    {
        // RGB stays as it is; only alpha moves, from its current value to 1.
        var currentColor = target.color;
        return target.ChangeColor(
            from: currentColor,
            to: new Color(currentColor.r, currentColor.g, currentColor.b, 1)
        );
    }

    public static RxTween FadeOut(this UIWidget target)
    {
        var currentColor = target.color;
        return target.ChangeColor(
            from: currentColor,
            to: new Color(currentColor.r, currentColor.g, currentColor.b, 0)
        );
    }

    /// <summary>
    /// The attribute string is a display name for the color tween binding.
    /// </summary>
    [ColorTweenComponent("UIWidget.color")]
    private static RxTween ChangeColor(GameObject target, Color from, Color to)
    {
        return target.GetComponent<UIWidget>().ChangeColor(from, to);
    }

    [FloatTweenComponent("UIWidget.alpha")]
    private static RxTween ChangeAlpha(GameObject target, float from, float to)
    {
        return target.GetComponent<UIWidget>().ChangeAlpha(from, to);
    }
}
