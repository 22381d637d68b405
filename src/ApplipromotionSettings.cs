#if UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;

public class ApplipromotionSettings : UnityUtility.SingletonScriptableObject<ApplipromotionSettings>
{
    [SerializeField]
    bool debug = false;

    [SerializeField]
    string iosAppKey = string.Empty;

    [SerializeField]
    string androidAppKey = string.Empty;

    [SerializeField]
    bool conversion = true;

    public bool IsValid
    {
        get { return !string.IsNullOrEmpty(AppKey); }
    }

    public string AppKey
    {
        get { return androidAppKey; }
    }

    public string Debug
    {
        get { return debug.ToString().ToLower(); }
    }

    public string Conversion
    {
        get { return (conversion ? "YES" : "NO"); }
    }
}
#endif
