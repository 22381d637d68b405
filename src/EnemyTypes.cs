/*
 * At Awake, loads enemy types from a JSON array of objects in the text asset, one EnemyType per
 * entry. GetNextEnemy picks uniformly among the unlocked types and throws
 * InvalidOperationException from the roller when none are unlocked. GetEnemyType returns the
 * default value for an unknown id.
 */
using System.Linq;
using UnityEngine;

public class EnemyTypes : MonoBehaviour {
  public TextAsset json;

  EnemyType[] _all;

  public EnemyType[] all {
    get { return _all; }
  }

  public EnemyType GetEnemyType(string id) {
    return _all.FirstOrDefault(enemyType => enemyType.id == id);
  }

  public EnemyType GetNextEnemy() {
    var availableTypes = _all.Where(e => e.IsUnlocked()).ToArray();
    return DiceRoller.Default.RollEqualProbabilityDice(availableTypes);
  }

  EnemyTypeMetadata[] LoadMetadatas() {
    var dictionaries = ((System.Collections.Generic.IList<object>)MiniJSON.Json.Deserialize(json.text)).Cast<System.Collections.Generic.IDictionary<string, object>>();
    return dictionaries.Select(dict => new EnemyTypeMetadata(dict)).ToArray();
  }

  void Awake() {
    var metadatas = LoadMetadatas();
    _all = metadatas.Select(m => new EnemyType(m)).ToArray();
  }
}
