/*
 * Connects the Enemy model to the screens and to a per-spawn EnemyAnimator object. A respawn while
 * Home is showing, or a return to Home while the enemy's trigger is COOLDOWN, instantiates a new
 * animator. The animator's disposable goes into _animatorDisposable, so each new one disposes the
 * previous one. The animator is wired to enemy events with AddTo(animator), so those links end
 * when its object is destroyed. The presenter also records known enemies, schedules a respawn on
 * the first Home, and switches the BGM state.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using Unity.Linq;

public class EnemyPresenter : MonoBehaviour
{
    public GameObject enemyPrefab;
    public GameObject rewardBoxPrefab;

    public Enemy enemy;
    public StateManager screens;

    readonly SerialDisposable _animatorDisposable = new SerialDisposable();
    readonly SerialDisposable _rewardBox = new SerialDisposable();

    void Awake()
    {
        SetupEnemyRespawn();

        enemy.onRespawn
            .Subscribe(enemyType =>
            {
                var ecd = Services.main.GetService<EnemyCollectionData>();
                ecd.AddToKnownEnemies(enemyType.id);
            })
            .AddTo(this);

        // Only the first change to Home schedules a respawn here.
        screens.onStateChanged.First(x => x == "Home")
            .Subscribe(_ => enemy.ScheduleRespawn())
            .AddTo(this);

        var bgmTransition = new SerialDisposable().AddTo(this);

        // The first isAlive value is skipped. Becoming alive cancels any pending switch back and
        // selects the Enemy music. Dying switches to Main after 1 s, and a respawn within that
        // second cancels the switch.
        enemy.isAlive.Skip(1)
            .Subscribe(alive =>
            {
                if (alive) {
                    bgmTransition.Disposable = null;

                    GameObject.FindWithTag("Bgm").GetComponent<StateManager>().ChangeState("Enemy");
                } else {
                    bgmTransition.Disposable = Observable.Timer(TimeSpan.FromSeconds(1d))
                        .Subscribe(_ => {
                            GameObject.FindWithTag("Bgm").GetComponent<StateManager>().ChangeState("Main");
                        });
                }
            })
            .AddTo(this);
    }

    void OnDestroy()
    {
        _animatorDisposable.Dispose();
    }

    void SetupEnemyRespawn()
    {
        IObservable<Unit> onLocalRespawn = enemy.onRespawn
            .Where(_ => screens.currentStateName == "Home")
            .AsUnitObservable();

        IObservable<Unit> onRemoteRespawn = screens.onStateChanged
            .Where(x => x == "Home")
            .Where(_ => enemy.transitionTrigger.Value == "COOLDOWN")
            .AsUnitObservable();

        Observable.Merge(onLocalRespawn, onRemoteRespawn)
            .Subscribe(_ =>
            {
                var animator = CreateAnimator();
                _animatorDisposable.Disposable = animator.ToDisposable();
            })
            .AddTo(this);
    }

    GameObject CreateAnimator()
    {
        var go = Instantiate(enemyPrefab) as GameObject;

        GameObject.FindWithTag("GyozaPanel").MoveToLast(go);

        // Single needs the instance to have exactly one child; that child is offset by the type's
        // originX and originY.
        go.Children().Single().transform.localPosition = new Vector3(enemy.enemyType.originX, enemy.enemyType.originY, 0f);

        var animator = go.GetComponent<EnemyAnimator>();
        animator.enemyType = enemy.enemyType;

        // One second after a kill, rewardBoxProbability / 100d is passed to RollBooleanDice, e.g.
        // 25 becomes 0.25; a true result drops a box where the animator stands. The model is
        // killed either way.
        animator.onKilled
            .Delay(TimeSpan.FromSeconds(1d))
            .Subscribe(_ =>
            {
                if (DiceRoller.Default.RollBooleanDice(enemy.enemyType.rewardBoxProbability / 100d))
                {
                    CreateRewardBox(animator.transform.position);
                }

                enemy.Kill();
            })
            .AddTo(animator);

        // Calls Eat once when the remaining cooldown first drops to the eat clip length or below.
        // For example, a 1.8 s clip triggers at 1.8 s left, and DistinctUntilChanged stops repeats
        // until the value goes back above.
        enemy.ObserveEveryValueChanged(x => x.remainingCooldown).Select(x => x != null && x.Value <= animator.eatClipLength.TotalSeconds).DistinctUntilChanged().Where(x => x)
            .Subscribe(_ => animator.Eat())
            .AddTo(animator);

        // Damage text appears only while Home is showing, rising from the animator with the damage
        // shown negated.
        enemy.onAttacked
            .Where(_ => screens.currentStateName == "Home")
            .Subscribe(damage =>
            {
                var tg = Services.main.GetService<ProductionTextGenerator>();
                if (tg) {
                    tg.Create(-damage, animator.transform.position, Vector3.up * 150f, 3f, 100f);
                }
            })
            .AddTo(animator);

        enemy.onExpired.Subscribe(_ => animator.Leave()).AddTo(animator);

        return go;
    }

    void CreateRewardBox(Vector3 worldPosition)
    {
        // Clearing first destroys any earlier box that still exists, so only the latest one is
        // kept.
        _rewardBox.Disposable = null;

        var panel = GameObject.FindWithTag("GyozaBoxPanel");

        // The box starts at the killed enemy's world position and bounces over 1.5 s to a random
        // local point with x from -200 to 200 and y from 100 to 300.
        var targetPos = new Vector3(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(100f, 300f), 0f);

        var rewardBox = panel.Add(rewardBoxPrefab, TransformCloneType.Origin).GetComponent<RewardBox>();

        rewardBox.transform.position = worldPosition;

        CurveTweens.Move(rewardBox.transform, new BounceCurve(rewardBox.transform.localPosition, targetPos, 200f, 2, 0.4f))
            .SetDuration(1.5f);

        _rewardBox.Disposable = Disposable.Create(() => {
            if (rewardBox) {
                Destroy(rewardBox.gameObject);
            }
        });
    }
}
