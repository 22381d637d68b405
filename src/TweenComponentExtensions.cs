/*
 * Helpers that find TweenComponents on a GameObject, optionally filtered by group, and then play,
 * stop or await them as a set. PlayTweens and StopTweens return the matched components so a caller
 * can pass them on to OnAllCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

public static class TweenComponentExtensions
{
    public static TweenComponent[] GetTweens(this GameObject gameObject)
    {
        return gameObject.GetComponents<TweenComponent>();
    }

    public static TweenComponent[] GetTweens(this GameObject gameObject, string group)
    {
        // Exact string match on group; a null group matches only components whose group is null.
        return Array.FindAll(gameObject.GetComponents<TweenComponent>(), tw => tw.group == group);
    }

    public static TweenComponent[] PlayTweens(this GameObject gameObject, string group)
    {
        var tweens = gameObject.GetTweens(group);
        // Plays each matched component in the order GetComponents returned it.
        tweens.Play();
        return tweens;
    }

    public static TweenComponent[] StopTweens(this GameObject gameObject, string group)
    {
        var tweens = gameObject.GetTweens(group);
        tweens.Stop();
        return tweens;
    }

    public static void Play(this IEnumerable<TweenComponent> tweens)
    {
        foreach (var tween in tweens) {
            tween.Play();
        }
    }

    public static void Stop(this IEnumerable<TweenComponent> tweens)
    {
        foreach (var tween in tweens) {
            tween.Stop();
        }
    }

    public static IObservable<Unit> OnAllCompleted(this IEnumerable<TweenComponent> tweens)
    {
        // Zip pairs the n-th emission of every stream, so one Unit fires once each tween's
        // onCompleted has emitted, and the next only after all emit again.
        return tweens.Select(tween => tween.onCompleted)
            .Zip().AsUnitObservable();
    }
}
