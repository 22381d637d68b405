/*
 * Animates a gyoza sprite and tracks its cooking state. PutAndYaku arcs it onto the plate with a
 * shadow, then Yaku starts a coroutine that waits raw, shakes, swaps to the cooked sprite and
 * fires _onYaketa once before completing it. _yaku holds the running coroutine subscription and
 * doubles as the "cooking" flag. After cooking, an onTeppan gyoza re-sorts its draw depth by
 * height and its shadow follows it. LeaveGyoza later sends it off screen and destroys it.
 */
using System;
using System.Collections;
using UniRx;
using Unity.Linq;
using UnityEngine;

/// <summary>
/// ぎゅうざ。
/// 焼けると音が鳴る。
/// </summary>
public class Gyoza : MonoBehaviour
{
    /// <summary>
    /// 移動時間。
    /// </summary>
    private const float jumpDuration = 0.8f;

    public UnityEngine.GameObject shadowPrefab;

    public UnityEngine.GameObject smokePrefab;

    public UnityEngine.GameObject mojiPrefab;

    public UISprite sprite;

    /// <summary>
    /// Read only in Awake, so changing it afterwards has no effect on depth sorting.
    /// </summary>
    public bool onTeppan;

    /// <summary>
    /// Non-null only while YakuCoroutine runs; cleared by the coroutine itself or by Yakiageru, and
    /// read by isYaiteru.
    /// </summary>
    private IDisposable _yaku;

    private UnityEngine.GameObject _shadow;



    /// <summary>
    /// 焼けたときに一回呼ばれる。
    /// OnCompletedを呼ばれた後触っちゃだめ
    /// </summary>
    private readonly Subject<Unit> _onYaketa = new Subject<Unit>();

    /// <summary>
    /// 焼けたときに一回呼ばれる。
    /// OnCompletedを呼ばれた後触っちゃだめ
    /// </summary>
    public IObservable<Unit> onYaketa { get { return _onYaketa; } }

    private readonly Subject<Unit> _onLeaving = new Subject<Unit>();
    /// <summary>
    /// 立ち去るときに呼ばれる
    /// </summary>
    public IObservable<Unit> onLeaving { get { return _onLeaving; } }

    /// <summary>
    /// 焼いている途中なのか
    /// </summary>
    public bool isYaiteru { get { return _yaku != null; } }

    /// <summary>
    /// Set only by the handler that Yaku adds when leaveOnYaketa is true, so neither Yakiageru nor
    /// a plain Yaku call makes isYaketa true.
    /// </summary>
    private bool _yaketa;
    /// <summary>
    /// 焼けているか
    /// </summary>
    public bool isYaketa { get { return _yaketa; } }

    /// <summary>
    /// Becomes true inside LeaveGyoza's OnNext through the Awake subscription, which is what makes
    /// a second LeaveGyoza call return early.
    /// </summary>
    private bool _leaving;
    /// <summary>
    /// 立ち去っているか
    /// </summary>
    public bool isLeaving { get { return _leaving; } }

    /// <summary>
    /// 影
    /// </summary>
    public UnityEngine.GameObject shadow { get { return _shadow; } }

    /// <summary>
    /// Random 0–99 when onTeppan, else 0; it separates the draw depths of gyozas resting at the
    /// same height.
    /// </summary>
    private int _depthOffset;


    /// <summary>
    /// 焼きを開始する。
    /// </summary>
    /// <param name="namaDuration">生時間の長さ</param>
    /// <param name="yakesouDuration">焼きそう時間の長さ</param>
    public void Yaku(float namaDuration, float yakesouDuration, bool leaveOnYaketa = false)
    {
        // A second call while cooking is ignored, including its leaveOnYaketa flag.
        if (_yaku != null)
        {
            return;
        }

        // AddTo(this) stops the coroutine when this component is destroyed.
        _yaku = YakuCoroutine(namaDuration, yakesouDuration).ToObservable().Subscribe().AddTo(this);
        if (leaveOnYaketa)
        {
            // Subscribed after Awake's sound handler, so the sound plays before the smoke is
            // created.
            _onYaketa.Subscribe(_ =>
            {
                _yaketa = true;
                CreateSmoke();
            });
        }
    }

    public void PutAndYaku(Vector3 startPoint, Vector3 endPoint)
    {
        // Lower positions draw in front: endPoint.y = -150 with offset 42 gives 15000 + 42 =
        // 15042, while y = 140 gives -14000 + 42.
        int endDepth = (int)-(endPoint.y * 100) + _depthOffset;
        // Keeps the gyoza above everything while it is in the air; the real depth is applied on
        // landing.
        sprite.depth = 100000;
        var tf = transform;
        tf.localPosition = startPoint;
        CurveTweens.Move(tf, new ParabolicCurve(startPoint, endPoint, 200f)).SetDuration(jumpDuration).AddOnCompleted(() =>
        {
            sprite.depth = endDepth;
            // Cooking starts only on landing: 0.8 s flight plus 2 s raw plus 2 s shaking.
            Yaku(2f, 2f, true);
        });

        // 影を生成する
        CreateShadow(startPoint, endPoint);
    }

    /// <summary>
    /// すぐ焼き上がる
    /// </summary>
    public void Yakiageru()
    {
        if (_yaku != null)
        {
            // Disposing first keeps the coroutine from firing _onYaketa a second time.
            _yaku.Dispose();
            _yaku = null;
        }
        SetYaketaSprite();
        _onYaketa.OnNext(Unit.Default);
        _onYaketa.OnCompleted();
    }

    public void LeaveGyoza()
    {
        if (isLeaving)
        {
            return;
        }

        sprite.spriteName = "gyoza_yaki_2";
        sprite.MakePixelPerfect();

        _onLeaving.OnNext(Unit.Default);

        var tf = transform;
        // Range(0, 2) returns 0 or 1, so x is -600 or 600 (left or right edge), and y is random in
        // [-200, 200].
        var endPoint = new Vector3(600 * (UnityEngine.Random.Range(0, 2) * 2 - 1), UnityEngine.Random.Range(-200f, 200f), 0);
        // Duration is distance / 30, a speed of 30 units per second: from (0, 0) to (600, 100) the
        // distance is about 608, so about 20 s.
        MoveTweens.MoveTo(tf, endPoint, Space.Self)
            .SetDuration((endPoint - tf.localPosition).magnitude / 30)
            .AddOnCompleted(() => UnityEngine.Object.Destroy(gameObject));
    }



    private void Awake()
    {
        _onYaketa.Subscribe(_ => PlayYaketaSound());
        _onLeaving.Subscribe(_ => _leaving = true);

        if (onTeppan)
        {
            _depthOffset = UnityEngine.Random.Range(0, 100);
            // SkipUntil ignores movement until cooked, so the flight and landing depths set in
            // PutAndYaku stay in place until then.
            transform.ObserveEveryPosition()
                .Select(x => x.y)
                .DistinctUntilChanged()
                .SkipUntil(_onYaketa)
                .Subscribe(_ =>
                {
                    sprite.depth = (int)-(transform.localPosition.y * 100) + _depthOffset;
                });
        }
    }

    private IEnumerator YakuCoroutine(float namaDuration, float yakesouDuration)
    {
        // 生の時間待機
        yield return new WaitForSeconds(namaDuration);

        // 焼き始め
        var shakeTweens = sprite.gameObject.PlayTweens("shake");
        yield return new WaitForSeconds(yakesouDuration);

        // 表示を焼け表示にする。
        // Doneにするのはこの後
        shakeTweens.Stop();
        // Cleared before OnNext so subscribers already see isYaiteru as false.
        _yaku = null;
        SetYaketaSprite();
        _onYaketa.OnNext(Unit.Default);
        _onYaketa.OnCompleted();
    }


    /// <summary>
    /// Spriteを焼けた見た目にする
    /// </summary>
    private void SetYaketaSprite()
    {
        // Undoes any offset or rotation the shake tweens left on the sprite.
        sprite.transform.localPosition = Vector3.zero;
        sprite.transform.localRotation = Quaternion.identity;
        sprite.spriteName = "gyoza_yaki";
        sprite.MakePixelPerfect();
    }

    /// <summary>
    /// 影を作る
    /// </summary>
    private void CreateShadow(Vector3 startPoint, Vector3 endPoint)
    {
        // The shadow is parented under the tagged panel, outside this object's hierarchy, so it
        // has to be destroyed explicitly further down.
        var shadow = GameObject.FindWithTag("GyozaShadowPanel").Add(shadowPrefab);

        var shadowTransform = shadow.transform;
        var shadowSprite = shadow.GetComponentInChildren<UISprite>();

        shadowTransform.localPosition = startPoint;
        // The shadow slides in a straight line while the gyoza arcs, and with the same duration
        // both land together.
        MoveTweens.MoveTo(shadowTransform, endPoint, Space.Self).SetDuration(jumpDuration);

        // Starting at 0.4 s and fading for 0.4 s, the fade ends at 0.8 s, exactly when the jump
        // lands.
        Observable.Timer(TimeSpan.FromSeconds(0.4f))  // ぎゅうざが空中に行ってから影が徐々に出る
            .Subscribe(_ => ColorTweens.FadeIn(shadowSprite).SetDuration(0.4f)).AddTo(this);
        Disposable.Create(() => Destroy(shadow)).AddTo(this);    // 自分が壊れたら影も消す

        // After cooking, the shadow copies the gyoza's world position while it walks;
        // AddTo(shadow) ends this when the shadow is destroyed.
        transform.ObserveEveryPosition()
            .DistinctUntilChanged()
            .SkipUntil(_onYaketa)
            .Subscribe(x =>
            {
                shadowTransform.position = x;
            }).AddTo(shadow);

        _shadow = shadow;
    }

    private void CreateSmoke()
    {
        var effectObject = SmokeEffect.current.Create(transform.position, 100f);
        // The smoke effect is disposed together with this gyoza.
        effectObject.ToDisposable().AddTo(this);
    }

    private void PlayYaketaSound()
    {
        var audio = GetComponent<AudioSource>();
        // Without an AudioSource the gyoza simply stays silent.
        if (audio)
        {
            audio.Play();
        }
    }
}
