/*
 * A string state machine drives one enemy. RESPAWNING arms a 90-second timer that calls
 * ForceRespawn. ForceRespawn picks the next enemy type and enters COOLDOWN. COOLDOWN arms a timer
 * that removes a per-mille share of gyoza, records the damage and either repeats COOLDOWN or
 * expires the enemy back to RESPAWNING. All timers share one SerialDisposable slot, so starting
 * one cancels the last. Callers observe respawns, attacks and expiry through the exposed streams.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Diagnostics;

public class EnemyAI
{
  private static UniRx.Diagnostics.Logger _logger = new UniRx.Diagnostics.Logger("EnemyAI");
  private const float RESPAWN_TIME = 90.0f;
  private ReactiveProperty<string> _transitionTrigger = new ReactiveProperty<string>();
  /// <summary>
  /// Holds the single pending timer; assigning a new one disposes the previous one.
  /// </summary>
  private SerialDisposable _currentState = new SerialDisposable();
  private EnemyType enemyType;
  private int? attackCount;
  private Subject<ScottGarland.BigInteger> _onAttacked = new Subject<ScottGarland.BigInteger>();
  private Subject<Unit> _onExpired = new Subject<Unit>();
  private Subject<EnemyType> _onRespawn = new Subject<EnemyType>();

  public IReadOnlyReactiveProperty<string> transitionTrigger
  {
    get { return _transitionTrigger; }
  }

  public IObservable<EnemyType> onRespawn
  {
    get { return _onRespawn; }
  }

  public IObservable<ScottGarland.BigInteger> onAttacked
  {
    get { return _onAttacked; }
  }

  public IObservable<Unit> onExpired
  {
    get { return _onExpired; }
  }

  public EnemyAI()
  {
    _transitionTrigger
      .Where(x => x == "RESPAWNING")
      .Do(_ => _logger.DebugFormat("The enemy will respawn after {0} seconds.", RESPAWN_TIME))
      .Subscribe(_ =>
      {
        _currentState.Disposable = Observable.Timer(TimeSpan.FromSeconds(RESPAWN_TIME))
          .Subscribe(__ =>
          {
            ForceRespawn();
          });
      });

    _transitionTrigger
      .Where(x => x == "COOLDOWN")
      .Subscribe(_ =>
      {
        _currentState.Disposable = Observable.Timer(TimeSpan.FromSeconds(enemyType.attackCooldown))
          .Subscribe(__ =>
          {
            var gyozaData = Services.main.GetService<GyozaData>();
            // Damage is a per-mille share of the current gyoza count: 5000 gyoza at permilDamage
            // 20 gives 5000 * 20 / 1000 = 100.
            var damage = gyozaData.gyozaCount * enemyType.permilDamage / 1000;
            gyozaData.Reduce(damage);

            var statsData = Services.main.GetService<StatsData>();
            statsData.accumulativeDamage += damage;

            _onAttacked.OnNext(damage);

            if (attackCount != null) {
              attackCount -= 1;
            }

            // With attackCount 3 the enemy attacks at 2, 1 and 0 remaining, then expires, which is
            // three attacks in all; a null count expires after the first attack. The forced set is
            // needed because the value is already COOLDOWN.
            if (attackCount != null && attackCount >= 1) {
              _transitionTrigger.SetValueAndForceNotify("COOLDOWN");
            } else {
              _onExpired.OnNext(Unit.Default);
              _transitionTrigger.Value = "RESPAWNING";
            }
          });
      });

    // Logs each consecutive pair of values, including forced repeats of the same state.
    _transitionTrigger.Pairwise((from, to) => string.Format("Enemy state changed from {0} to {1}.", from, to))
      .Subscribe(s => _logger.Debug(s));
  }

  public void ScheduleRespawn()
  {
    // A plain set does not notify when already RESPAWNING, so a running respawn timer is left
    // alone.
    _transitionTrigger.Value = "RESPAWNING";
  }

  public void ForceRespawn()
  {
    // Cancels any pending attack or respawn timer so that it cannot fire against the new enemy.
    _currentState.Disposable = null;

    enemyType = Services.main.GetService<EnemyTypes>().GetNextEnemy();

    if (enemyType == null) {
      // No enemy is available, so a forced RESPAWNING re-arms the 90-second timer and the pick is
      // retried later.
      _transitionTrigger.SetValueAndForceNotify("RESPAWNING");
      return;
    }

    attackCount = enemyType.attackCount;

    var statsData = Services.main.GetService<StatsData>();
    statsData.enemyCount += 1;

    _onRespawn.OnNext(enemyType);
    _logger.Debug("The enemy respawns!");
    // Set after onRespawn so subscribers have the new type before the first cooldown starts.
    // Forced, since a respawn during COOLDOWN must schedule the new enemy's first attack.
    _transitionTrigger.SetValueAndForceNotify("COOLDOWN");
  }

  /// <summary>
  /// Cancels the pending respawn or attack timer; any later one is cancelled at once.
  /// </summary>
  public void Dispose()
  {
    _currentState.Dispose();
  }

  public void Kill()
  {
    var statsData = Services.main.GetService<StatsData>();
    statsData.enemyKillCount += 1;

    // As in ScheduleRespawn, this does not restart a timer already counting down.
    _transitionTrigger.Value = "RESPAWNING";
  }
}
