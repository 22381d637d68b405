/*
 * A persisted store of play statistics is kept as top-level keys in a JSON file. Each getter reads
 * its key, with a default when the key is missing. Each setter writes the key and raises the
 * changed flag.
 */
using System;
using UnityEngine;
using UniRx;

public class StatsData : MonoBehaviour, IData
{
  public JSONFile _json;
  private ReactiveProperty<bool> _changed = new ReactiveProperty<bool>(false);

  public JSONFile json
  {
    get { return _json; }
  }

  public IReadOnlyReactiveProperty<bool> changed
  {
    get { return _changed; }
  }

  public DateTime? firstLogin
  {
    get { return _json.root.GetNullableDateTimeOrDefault("first_login"); }
    set
    {
      _json.root.SetNullableDateTime("first_login", value);
      // Forced so that repeated writes still notify, even while the flag is already true.
      _changed.SetValueAndForceNotify(true);
    }
  }

  public DateTime? logout
  {
    get { return _json.root.GetNullableDateTimeOrDefault("logout"); }
    set
    {
      _json.root.SetNullableDateTime("logout", value);
      _changed.SetValueAndForceNotify(true);
    }
  }

  public int tapCount
  {
    get { return _json.root.GetIntOrDefault("tap_count"); }
    set
    {
      _json.root.SetInt("tap_count", value);
      _changed.SetValueAndForceNotify(true);
    }
  }

  public ScottGarland.BigInteger totalEatingProduction
  {
    get { return _json.root.GetBigIntegerOrDefault("total_eating_production"); }
    set
    {
      _json.root.SetBigInteger("total_eating_production", value);
      _changed.SetValueAndForceNotify(true);
    }
  }

  public int enemyCount
  {
    get { return _json.root.GetIntOrDefault("enemy_count"); }
    set
    {
      _json.root.SetInt("enemy_count", value);
      _changed.SetValueAndForceNotify(true);
    }
  }

  public int enemyKillCount
  {
    get { return _json.root.GetIntOrDefault("enemy_kill_count"); }
    set
    {
      _json.root.SetInt("enemy_kill_count", value);
      _changed.SetValueAndForceNotify(true);
    }
  }

  public ScottGarland.BigInteger accumulativeDamage
  {
    // Written by the enemy's attack timer each time damage is dealt.
    get { return _json.root.GetBigIntegerOrDefault("accumulative_damage"); }
    set
    {
      _json.root.SetBigInteger("accumulative_damage", value);
      _changed.SetValueAndForceNotify(true);
    }
  }

  /// <summary>
  /// A plain set, so clearing an already clear flag emits nothing.
  /// </summary>
  public void MarkAsUnchanged()
  {
    _changed.Value = false;
  }
}
