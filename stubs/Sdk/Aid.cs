// Stand-in for LiveAid's plugin (Aid), which loads and shows LiveAid's popup: it logs each call;
// showDialog opens the popup as a NativeWindow.
using UnityEngine;

public static class Aid
{
    public static void aidWillLoad(bool isTextPopup, string aidId)
    {
        Debug.Log($"Aid: aidWillLoad({isTextPopup}, {aidId})");
    }

    public static void showDialog()
    {
        Debug.Log("Aid: showDialog");
        NativeWindow.Open(new[] { "LiveAid" }, new[] { "Close" }, i => { });
    }

    public static void aidDidEnterBackground()
    {
        Debug.Log("Aid: aidDidEnterBackground");
    }

    public static void aidWillEnterForeGround()
    {
        Debug.Log("Aid: aidWillEnterForeGround");
    }
}
