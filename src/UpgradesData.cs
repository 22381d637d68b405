/*
 * A persisted store of upgrade ownership lives in a JSON file under an "upgrades" dictionary keyed
 * by id. GetUpgrade creates missing entries and wraps each in an Upgrade view. Setting owned flags
 * the store as changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class UpgradesData : MonoBehaviour, IData
{
  public JSONFile _json;
  private ReactiveProperty<bool> _changed = new ReactiveProperty<bool>(false);

  public class Upgrade
  {
    private UpgradesData _data;
    private IDictionary<string, object> _dict;

    public Upgrade(UpgradesData data, IDictionary<string, object> dict)
    {
      _data = data;
      _dict = dict;
    }

    public string id
    {
      // Reads the raw stored value, which GetUpgrade always sets when it creates an entry.
      get { return Convert.ToString(_dict["id"]); }
    }

    public bool owned
    {
      get { return _dict.GetBoolOrDefault("owned"); }
      set
      {
        _dict.SetBool("owned", value);
        _data._changed.SetValueAndForceNotify(true);
      }
    }
  }

  public JSONFile json
  {
    get { return _json; }
  }

  public IReadOnlyReactiveProperty<bool> changed
  {
    get { return _changed; }
  }

  public Upgrade GetUpgrade(string id)
  {
    var isChanged = _changed.Value;
    // The upgrades dictionary is created on first access with teppan_1 already owned. Other ids
    // start with only their id, so they read as not owned.
    var upgrades = _json.root.SetDefaultDictionary("upgrades", () => new Dictionary<string, object>
    {
      { "teppan_1", new Dictionary<string, object> { { "id", "teppan_1" }, { "owned", true } } }
    }, ref isChanged);
    var upgradeDict = upgrades.SetDefaultDictionary(id, () => new Dictionary<string, object> { { "id", id } }, ref isChanged);
    // The flag is written back after the lookup so that any entries created above are marked for
    // saving.
    _changed.Value = isChanged;
    return new Upgrade(this, upgradeDict);
  }

  public void MarkAsUnchanged()
  {
    _changed.Value = false;
  }
}
