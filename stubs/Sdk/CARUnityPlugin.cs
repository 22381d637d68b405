// Stand-in for CA Reward's Unity plugin (CARUnityPlugin), which reports the app launch to the
// CA Reward ad network: it logs each call and sends nothing.
using UnityEngine;

public class CARUnityPlugin : MonoBehaviour
{
    public void init()
    {
        Debug.Log("CARUnityPlugin: init");
    }

    public void setNumberOfRequest(int number)
    {
        Debug.Log($"CARUnityPlugin: setNumberOfRequest({number})");
    }

    public void setAppVersion(string version)
    {
        Debug.Log($"CARUnityPlugin: setAppVersion({version})");
    }

    public void notifyAppLaunch(string appKey, string appId, string cid, string mid)
    {
        Debug.Log($"CARUnityPlugin: notifyAppLaunch({appKey}, {appId}, {cid}, {mid})");
    }
}
