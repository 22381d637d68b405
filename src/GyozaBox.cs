/*
 * Shows the gyoza box in its Closed state whenever stored gyozas exist, checking at start and on
 * every change notice. Tapping opens it, and half a second later hides it, collects the stored
 * amount, spawns ten flying gyozas and shows the gained amount as rising text.
 */
using UnityEngine;
using System;
using UniRx;

public class GyozaBox : MonoBehaviour
{
    public OverlayGyozaMaker gyozaMaker;

    public UISprite sprite;

    public StateManager states;

    void Start()
    {
        TryShow();

        Services.main.GetService<GyozaData>().onGyozaBoxChanged.Subscribe(_ => TryShow())
            .AddTo(this);
    }

    public void OnTap()
    {
        states.ChangeState("Open");
        GetComponent<AudioSource>().Play();
        // The delay lets the Open state's animation play before the box hides.
        Observable.Timer(TimeSpan.FromSeconds(0.5))
            .Subscribe(_ =>
            {
                states.ChangeState("Hidden");

                var gyozaData = Services.main.GetService<GyozaData>();
                // ぎゅうざ箱のぎゅうざ数を取る
                var gyozaBoxCount = gyozaData.GainFromGyozaBox();
                // +1個(以上)のエフェクトを発生させる
                gyozaMaker.CreateGyozas(10, transform.position);

                // 発生した量をテキストで表示
                var text = Services.main.GetService<ProductionTextGenerator>().Create(
                    gyozaBoxCount,
                    new Vector3(0, 0, 0),
                    Vector3.up * 50.0f, 2.0f,
                    300.0f);
                text.transform.localScale = new UnityEngine.Vector3(1.5f, 1.5f, 1.0f);
            })
            .AddTo(this);
    }

    /// <summary>
    /// ぎゅうざ箱のぎゅうざがあったら表示
    /// </summary>
    private void TryShow()
    {
        var gyozaData = Services.main.GetService<GyozaData>();
        // TryShow never switches to Hidden; only OnTap does.
        if (gyozaData.gyozaBox > 0)
        {
            states.ChangeState("Closed");
        }
    }
}
