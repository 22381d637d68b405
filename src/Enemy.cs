/*
 * A MonoBehaviour mirrors the state of one EnemyAI for the rest of the game and registers itself
 * with the services and as the static current enemy. Awake creates the AI and subscribes to its
 * respawn, attack and expiry streams, which set, add to and clear the alive flag, type, creation
 * time and running damage. Kill clears the same state directly. The AI's state string also starts
 * and clears the cooldown clock that remainingCooldown reads.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;

public class Enemy : MonoBehaviour
{
  public Services services;
  private EnemyAI _ai;
  private ReactiveProperty<bool> _alive = new ReactiveProperty<bool>(false);
  private EnemyType _enemyType;
  private DateTime? _createdAt;
  private ScottGarland.BigInteger _accumulativeDamage;
  private float? _cooldownStartTime;

  public static Enemy current
  {
    get; private set;
  }

  public IReadOnlyReactiveProperty<bool> isAlive
  {
    get { return _alive; }
  }

  public EnemyType enemyType
  {
    get { return _enemyType; }
  }

  public ScottGarland.BigInteger accumulativeDamage
  {
    get { return _accumulativeDamage; }
  }

  /// <summary>
  /// Null when no enemy is present or no attack timer is running; e.g. attackCooldown 10, started
  /// at 100, now 104 gives 6.
  /// </summary>
  public float? remainingCooldown
  {
    get
    {
      if (_enemyType != null && _cooldownStartTime != null) {
        return _enemyType.attackCooldown - (Time.time - _cooldownStartTime.Value);
      } else {
        return null;
      }
    }
  }

  public IReadOnlyReactiveProperty<string> transitionTrigger
  {
    get { return _ai.transitionTrigger; }
  }

  public IObservable<EnemyType> onRespawn
  {
    get { return _ai.onRespawn; }
  }

  public IObservable<ScottGarland.BigInteger> onAttacked
  {
    get { return _ai.onAttacked; }
  }

  public IObservable<Unit> onExpired
  {
    get { return _ai.onExpired; }
  }

  public void ScheduleRespawn()
  {
    _ai.ScheduleRespawn();
  }

  public void ForceRespawn()
  {
    _ai.ForceRespawn();
  }

  public void Kill()
  {
    _ai.Kill();

    // EnemyAI.Kill only moves to RESPAWNING and does not emit onExpired, so the local state is
    // cleared here instead.
    _alive.Value = false;
    _enemyType = null;
    _createdAt = null;
    _accumulativeDamage = null;
  }

  private void Awake()
  {
    // The most recently awakened Enemy becomes current.
    Enemy.current = this;
    services.AddService(this);

    _ai = new EnemyAI();

    _ai.onRespawn.Subscribe(enemyType => {
      _alive.Value = true;
      _enemyType = enemyType;
      _createdAt = DateTime.UtcNow;
      _accumulativeDamage = 0;
    });

    _ai.onAttacked.Subscribe(damage => {
      _accumulativeDamage += damage;
    });

    _ai.onExpired.Subscribe(_ => {
      _alive.Value = false;
      _enemyType = null;
      _createdAt = null;
      _accumulativeDamage = null;
    });

    // Every COOLDOWN push restarts the clock, including the forced repeats between attacks, so the
    // remaining time tracks the latest timer.
    _ai.transitionTrigger.Where(x => x == "COOLDOWN").Subscribe(_ => _cooldownStartTime = Time.time);
    _ai.transitionTrigger.Where(x => x != "COOLDOWN").Subscribe(_ => _cooldownStartTime = null);
  }

  private void OnDestroy()
  {
    // A destroyed enemy no longer respawns or attacks.
    _ai.Dispose();
  }
}
