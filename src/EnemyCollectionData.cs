/*
 * Keeps the known enemy IDs as a list under "known_enemies" in the JSON root and raises a changed
 * flag whenever an ID is added. Every access goes through rawKnownEnemies, which can create the
 * list on first read and carry its ref flag back into _changed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using ScottGarland;

public class EnemyCollectionData : MonoBehaviour, IData
{
    // inject
    public JSONFile _json;

    // private
    private ReactiveProperty<bool> _changed = new ReactiveProperty<bool>(false);

    public JSONFile json { get { return _json; } }

    public IReadOnlyReactiveProperty<bool> changed { get { return _changed; } }

    public IEnumerable<string> knownEnemies {
        get { return rawKnownEnemies.Cast<string>(); }
    }

    private IList<object> rawKnownEnemies {
        get {
            // The current flag is passed by ref into SetDefaultList and written back, so whatever
            // SetDefaultList leaves in it is kept.
            var changed = _changed.Value;
            var knownEnemies = _json.root.SetDefaultList("known_enemies", ref changed);
            _changed.Value = changed;
            return knownEnemies;
        }
    }

    public bool IsKnownEnemy(string enemyID)
    {
        // Linear scan with exact string comparison, so a lookup costs one pass over the list.
        return rawKnownEnemies.Cast<string>().Any(id => id == enemyID);
    }

    public void AddToKnownEnemies(string enemyID)
    {
        if (!IsKnownEnemy(enemyID)) {
            rawKnownEnemies.Add(enemyID);
            // SetValueAndForceNotify notifies even when the flag is already true, so each new ID
            // produces its own notification.
            _changed.SetValueAndForceNotify(true);
        }
    }

    public void MarkAsUnchanged()
    {
        _changed.Value = false;
    }
}
