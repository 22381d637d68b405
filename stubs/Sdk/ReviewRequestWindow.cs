// Stand-in for the native review request window (ReviewRequestWindow, ReviewRequestContext).
// Show opens it as a NativeWindow; the player's answer closes it and goes to the callback.
using System;
using UnityEngine;

public class ReviewRequestContext
{
    public string title;
    public string message;
    public string rate;
    public string remind;
    public string decline;
}

public static class ReviewRequestWindow
{
    public enum UserResponse { Rated, Remind, Never }

    public static bool isOpen { get; private set; }

    public static void Show(ReviewRequestContext context, Action<UserResponse> callback)
    {
        Debug.Log($"ReviewRequestWindow: {context.title}: {context.message}");
        isOpen = true;
        var answers = new[] { UserResponse.Rated, UserResponse.Remind, UserResponse.Never };
        NativeWindow.Open(new[] { context.title, context.message }, new[] { context.rate, context.remind, context.decline }, i => {
            Debug.Log($"ReviewRequestWindow: answered {answers[i]}");
            isOpen = false;
            callback(answers[i]);
        });
    }
}
