/*
 * Drives one enemy's on-screen behaviour as a state machine keyed by strings. Setting enemyType
 * builds the sprite clips and loads the atlas. Eat, Leave and Kill write a trigger name that the
 * Define*State subscriptions made in Awake turn into a running state. Each state keeps its work in
 * _currentState, so entering a new state disposes the old one's timers, walking and tweens. LEAVE
 * and KILL end the other states' streams through TakeWhile, and both fade the sprite out and
 * destroy the game object.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;

public class EnemyAnimator : MonoBehaviour
{
    public SpriteAnimator spriteAnimator;
    public AudioClip eatSound;
    public AudioClip mogumoguSound;
    public AudioClip dieSound;

    readonly ReactiveProperty<EnemyType> _enemyType = new ReactiveProperty<EnemyType>();
    /// <summary>
    /// Holds the current state name; this class sets WALK, EAT, LEAVE and KILL, and each
    /// Define*State subscription filters for its own name.
    /// </summary>
    readonly ReactiveProperty<string> _transitionTrigger = new ReactiveProperty<string>();

    /// <summary>
    /// Owns the running state's work: assigning a new Disposable disposes the previous one, which
    /// is how a state change cancels the old state.
    /// </summary>
    readonly SerialDisposable _currentState = new SerialDisposable();

    readonly Subject<Unit> _onKilled = new Subject<Unit>();

    /// <summary>
    /// Milliseconds per eat-clip frame and also the wait before the eat sound, so the sound starts
    /// as the eat clip leaves its first frame.
    /// </summary>
    const int EAT_DELAY = 600;
    /// <summary>
    /// Vertical bounds shared by the spawn height in Start and the WalkAround box.
    /// </summary>
    const float MIN_Y = -150f;
    const float MAX_Y = 180f;

    public EnemyType enemyType
    {
        get { return _enemyType.Value; }
        set { _enemyType.Value = value; }
    }

    public IObservable<Unit> onKilled
    {
        get { return _onKilled; }
    }

    public UISprite sprite
    {
        get { return spriteAnimator.sprite; }
    }

    SpriteAnimationClip _idleClip;
    SpriteAnimationClip _walkClip;
    SpriteAnimationClip _eatClip;
    SpriteAnimationClip _mogumoguClip;
    SpriteAnimationClip _killClip;
    /// <summary>
    /// Stays zero until an enemyType is set; EnemyPresenter compares it with the enemy's remaining
    /// cooldown to decide when to call Eat.
    /// </summary>
    TimeSpan _eatClipLength = TimeSpan.Zero;

    public TimeSpan eatClipLength
    {
        get { return _eatClipLength; }
    }

    public void Eat()
    {
        _transitionTrigger.Value = "EAT";
    }

    public void Leave()
    {
        _transitionTrigger.Value = "LEAVE";
    }

    /// <summary>
    /// The trigger is set before onKilled fires, so subscribers run with KILL already in place.
    /// Once LEAVE is set, the KILL state no longer reacts, but onKilled, the sound and the collider
    /// change still happen.
    /// </summary>
    public void Kill()
    {
        _transitionTrigger.Value = "KILL";

        _onKilled.OnNext(Unit.Default);

        GetComponent<AudioSource>().PlayOneShot(dieSound);
        GetComponent<Collider>().enabled = false;
    }

    public void OnTap()
    {
        Kill();
    }

    void Awake()
    {
        // Each non-null type rebuilds all five clips. A frame's sprite name is spritePrefix plus
        // the frame number, e.g. prefix "e" and 2 give "e2". Frames last 1000 ms idle, 250 walk,
        // EAT_DELAY eat, 400 mogumogu and 1000 kill.
        _enemyType
            .Where(x => x != null)
            .Subscribe(x =>
            {
                _idleClip = new SpriteAnimationClip(x.idleClip.Select(i => new SpriteAnimationFrame(x.spritePrefix + i, 1000)).ToArray(), true, true);
                _walkClip = new SpriteAnimationClip(x.walkClip.Select(i => new SpriteAnimationFrame(x.spritePrefix + i, 250)).ToArray(), true, true);
                _eatClip = new SpriteAnimationClip(x.eatClip.Select(i => new SpriteAnimationFrame(x.spritePrefix + i, EAT_DELAY)).ToArray(), true, false);
                _mogumoguClip = new SpriteAnimationClip(x.mogumoguClip.Select(i => new SpriteAnimationFrame(x.spritePrefix + i, 400)).ToArray(), true, true);
                _killClip = new SpriteAnimationClip(x.killClip.Select(i => new SpriteAnimationFrame(x.spritePrefix + i, 1000)).ToArray(), true, true);
                _eatClipLength = TimeSpan.FromMilliseconds(_eatClip.GetLength());

                // The atlas path repeats the id, e.g. id "x" gives "Enemy Atlases/x/x"; the sprite
                // then shows the first idle frame.
                sprite.atlas = Resources.Load(string.Format("Enemy Atlases/{0}/{0}", x.id), typeof(UIAtlas)) as UIAtlas;
                sprite.spriteName = _idleClip.frames[0].spriteName;
                sprite.MakePixelPerfect();
            });

        // All four state subscriptions are in place before the first trigger value, WALK, is set.
        DefineWalkState();
        DefineEatState();
        DefineLeaveState();
        DefineKillState();

        _transitionTrigger.Value = "WALK";
    }

    void OnDestroy()
    {
        _currentState.Dispose();
    }

    void Start()
    {
        sprite.color = new Color(1f, 1f, 1f, 0f);
        ColorTweens.FadeIn(sprite).SetDuration(1f);

        // Random.Range(0, 2) on ints gives 0 or 1, and 0 or 1 times 2 minus 1 gives -1 or 1. The
        // enemy therefore starts at x -300 or 300, at a random height between MIN_Y and MAX_Y.
        transform.localPosition = new Vector3(300f * (UnityEngine.Random.Range(0, 2) * 2 - 1), UnityEngine.Random.Range(MIN_Y, MAX_Y), 0f);
    }

    void DefineWalkState()
    {
        var cachedTransform = transform;

        // Entering WALK starts WalkAround inside the box from (-300, MIN_Y) to (300, MAX_Y) with
        // argument 50. Its tick stream opens with NextFrame, so the first tick comes a frame after
        // entry and later ones come from RandomRepeatTimer(3f, 8f).
        _transitionTrigger
            .TakeWhile(x => x != "LEAVE" && x != "KILL")
            .Where(x => x == "WALK")
            .Subscribe(_ =>
            {
                _currentState.Disposable = AIHelper.WalkAround(
                    cachedTransform,
                    new Vector3(-300f, MIN_Y, 0f),
                    new Vector3(300f, MAX_Y, 0f),
                    50f,
                    Observable.NextFrame().AsUnitObservable().Concat(AIHelper.RandomRepeatTimer(3f, 8f))
                );
            });

        // Shows the idle clip while standing still and the walk clip while moving. This only
        // switches on a change; other states read as null, so a return to WALK sets a clip again.
        cachedTransform.ObserveEveryDeltaPosition()
            .Select(x => _transitionTrigger.Value == "WALK" ? (bool?)(x != Vector3.zero) : null).DistinctUntilChanged()
            .Where(x => x != null)
            .Subscribe(x => spriteAnimator.clip = !x.Value ? _idleClip : _walkClip);

        // Faces the sprite by direction while walking and moving: x <= 0 gives scale x 1, and
        // moving right gives -1.
        cachedTransform.ObserveEveryDeltaPosition()
            .Where(x => _transitionTrigger.Value == "WALK").Where(x => x != Vector3.zero).Select(x => x.x <= 0f).DistinctUntilChanged()
            .Subscribe(x => cachedTransform.localScale = new Vector3(!x ? -1f : 1f, 1f, 1f));

        // Depth is minus y times 100: y -150 gives 15000 and y 180 gives -18000, so lower enemies
        // get larger depth.
        cachedTransform.ObserveEveryPosition()
            .Where(x => _transitionTrigger.Value == "WALK").Select(x => x.y).DistinctUntilChanged()
            .Subscribe(_ => sprite.depth = -(int)(cachedTransform.localPosition.y * 100f));
    }

    void DefineEatState()
    {
        _transitionTrigger
            .TakeWhile(x => x != "LEAVE" && x != "KILL")
            .Where(x => x == "EAT")
            .Subscribe(_ =>
            {
                spriteAnimator.clip = _eatClip;

                // Bundles the eat sound, the timed switch to the mogumogu clip with its sound, the
                // return to WALK 3.2 s after that, and a cleanup that clears the clip. Another
                // trigger replacing this state cancels whichever timers are still pending.
                var d = new CompositeDisposable();

                Observable.Timer(TimeSpan.FromMilliseconds(EAT_DELAY)).Subscribe(__ => GetComponent<AudioSource>().PlayOneShot(eatSound)).AddTo(d);

                Observable.Timer(_eatClipLength)
                    .Do(__ =>
                    {
                        spriteAnimator.clip = _mogumoguClip;

                        GetComponent<AudioSource>().PlayOneShot(mogumoguSound);
                    })
                    .Delay(TimeSpan.FromSeconds(3.2f))
                    .Subscribe(__ => _transitionTrigger.Value = "WALK")
                    .AddTo(d);

                Disposable.Create(() => spriteAnimator.clip = null).AddTo(d);

                _currentState.Disposable = d;
            });
    }

    void DefineLeaveState()
    {
        // LEAVE passes through WaitForTrue with the stream of whether the trigger is WALK before
        // this runs. It then shows the idle clip, fades out over 1 s and destroys the object;
        // clearing the clip is bundled for disposal.
        _transitionTrigger
            .TakeWhile(x => x != "KILL")
            .Where(x => x == "LEAVE")
            .WaitForTrue(_transitionTrigger.Select(x => x == "WALK"))
            .Subscribe(_ =>
            {
                spriteAnimator.clip = _idleClip;

                _currentState.Disposable = new CompositeDisposable() {
                    Disposable.Create(() => spriteAnimator.clip = null),

                    ColorTweens.FadeOut(sprite)
                        .SetDuration(1f)
                        .AddOnCompleted(() => Destroy(gameObject))
                };
            });
    }

    void DefineKillState()
    {
        _transitionTrigger
            .TakeWhile(x => x != "LEAVE")
            .Where(x => x == "KILL")
            .Subscribe(_ =>
            {
                // The fade waits 1 s and then lasts 1 s, so the kill clip is visible for about 2 s
                // before the object is destroyed.
                _currentState.Disposable = ColorTweens.FadeOut(sprite)
                    .SetDelay(1f)
                    .SetDuration(1f)
                    .AddOnCompleted(() => Destroy(gameObject));

                // Set after the previous state, such as EAT, has been disposed and cleared its clip.
                spriteAnimator.clip = _killClip;
            });
    }
}
