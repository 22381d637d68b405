/*
 * On iOS and Android, a click opens a fixed external page through a subject; on other platforms
 * nothing subscribes, so clicks do nothing.
 */
using UnityEngine;
using UniRx;

public class OtherAppsButton : MonoBehaviour
{
    private const string OTHER_APPS_URL = "http://apps.example/ad/gyoza?lang=ja";

    private readonly Subject<Unit> _onClick = new Subject<Unit>();

    void Awake()
    {
        // Both branches subscribe the same action.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _onClick.Subscribe(_ => Application.OpenURL(OTHER_APPS_URL)).AddTo(this);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            _onClick.Subscribe(_ => Application.OpenURL(OTHER_APPS_URL)).AddTo(this);
        }
    }

    void OnClick()
    {
        _onClick.OnNext(Unit.Default);
    }
}
