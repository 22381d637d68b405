// Stand-in for the native review request window (ReviewRequestWindow, ReviewRequestContext).
// Show opens it by keeping its context in openContext; the player answers it through the host
// with Answer, which closes it and hands the answer to the callback.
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

    public static ReviewRequestContext openContext;

    static Action<UserResponse> _callback;

    public static bool isOpen
    {
        get { return openContext != null; }
    }

    public static void Show(ReviewRequestContext context, Action<UserResponse> callback)
    {
        Debug.Log($"ReviewRequestWindow: {context.title}: {context.message} [{context.rate} | {context.remind} | {context.decline}]");
        openContext = context;
        _callback = callback;
    }

    public static void Answer(UserResponse response)
    {
        Debug.Log($"ReviewRequestWindow: answered {response}");
        var callback = _callback;
        openContext = null;
        _callback = null;
        callback(response);
    }
}
