// Stand-in for LiveAid's plugin (Aid), which loads and shows LiveAid's popup: it logs each call;
// showDialog counts the popups shown in dialogsShown, for the host to see.
using UnityEngine;

public static class Aid
{
    public static int dialogsShown;

    public static void aidWillLoad(bool isTextPopup, string aidId)
    {
        Debug.Log($"Aid: aidWillLoad({isTextPopup}, {aidId})");
    }

    public static void showDialog()
    {
        dialogsShown++;
        Debug.Log("Aid: showDialog");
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
