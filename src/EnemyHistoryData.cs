/*
 * Keeps a capped history of enemies as a list under "enemies" in the JSON root, each entry a
 * dictionary of id, creation time, total damage and a background flag. AddEnemy appends and, once
 * the cap is reached, drops the entry at index 0, which is the earliest one added. The enemies
 * property rebuilds every entry as an Enemy and sorts by createdAt, newest first. Each add raises
 * the changed flag, which MarkAsUnchanged clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using ScottGarland;

public class EnemyHistoryData : MonoBehaviour, IData
{
    // inject or set value from Inspector
    public JSONFile _json;
    /// <summary>
    /// Cap on stored entries, checked with &gt;= before each add.
    /// </summary>
    public int maxEnemyCount = 10;

    // private
    private ReactiveProperty<bool> _changed = new ReactiveProperty<bool>(false);

    public JSONFile json { get { return _json; } }

    public IReadOnlyReactiveProperty<bool> changed { get { return _changed; } }

    public int enemyCount {
        get { return rawEnemies.Count; }
    }

    public IEnumerable<Enemy> enemies {
        get {
            // Order comes from createdAt, not from storage order; rawEnemies is read again for
            // each index.
            return Enumerable.Range(0, enemyCount).Select(i => GetEnemy(i)).OrderByDescending(e => e.createdAt);
        }
    }

    private IList<object> rawEnemies {
        get {
            var changed = _changed.Value;
            var enemies = _json.root.SetDefaultList("enemies", ref changed);
            _changed.Value = changed;
            return enemies;
        }
    }

    /// <summary>
    /// Read-only snapshot of one stored entry; changing the stored list does not update it.
    /// </summary>
    public class Enemy
    {
        private string _id;
        private DateTime _createdAt;
        private BigInteger _totalDamage;
        private bool _background;

        public Enemy(string id, DateTime createdAt, BigInteger totalDamage, bool background)
        {
            _id = id;
            _createdAt = createdAt;
            _totalDamage = totalDamage;
            _background = background;
        }

        public string id { get { return _id; } }

        public DateTime createdAt { get { return _createdAt; } }

        public BigInteger totalDamage { get { return _totalDamage; } }

        public bool background { get { return _background; } }
    }

    public Enemy GetEnemy(int index)
    {
        // ElementAtOrDefault gives null past the end, and as gives null for an entry that is not a
        // dictionary, so both cases return null.
        var entry = rawEnemies.ElementAtOrDefault(index) as IDictionary<string, object>;
        if (entry != null) {
            var id = entry.GetString("id");
            var createdAt = entry.GetDateTime("created_at");
            var totalDamage = entry.GetBigInteger("total_damage");
            var background = entry.GetBool("background");
            return new Enemy(id, createdAt, totalDamage, background);
        }
        return null;
    }

    public void AddEnemy(string id, DateTime createdAt, BigInteger totalDamage, bool background)
    {
        // With a cap of 10 and 10 stored, the entry at index 0 is removed before the append,
        // keeping the count at 10; a list already above the cap stays at its length.
        if (rawEnemies.Count >= this.maxEnemyCount) {
            rawEnemies.RemoveAt(0);
        }
        var entry = new Dictionary<string, object>();
        entry.SetString("id", id);
        entry.SetDateTime("created_at", createdAt);
        entry.SetBigInteger("total_damage", totalDamage);
        entry.SetBool("background", background);
        rawEnemies.Add(entry);
        _changed.SetValueAndForceNotify(true);
    }

    public void MarkAsUnchanged()
    {
        _changed.Value = false;
    }
}
