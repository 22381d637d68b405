/*
 * Captures screen pixels into a new RGB24 texture without mipmaps, by default covering the whole
 * screen.
 */
using System;
using UniRx;
using UnityEngine;

public static class Screenshot
{
    public static IObservable<Texture2D> Take()
    {
        return Take(0, 0, Screen.width, Screen.height);
    }

    public static IObservable<Texture2D> Take(int x, int y, int width, int height)
    {
        // Reading waits for the end of the next frame, when rendering has finished, so the
        // captured frame is complete.
        return Observable.NextFrame(FrameCountType.EndOfFrame)
            .Select(_ =>
                    {
                        var texture = new Texture2D(width, height, TextureFormat.RGB24, false);

                        texture.ReadPixels(new Rect(x, y, width, height), 0, 0, false);
                        texture.Apply();

                        return texture;
                    });
    }
}
