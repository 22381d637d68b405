/*
 * A persisted store of setsubi counts lives in a JSON file under a "setsubis" dictionary keyed by
 * id. GetSetsubi creates missing entries on demand and wraps each entry in a Setsubi view. Writing
 * a count flags the store as changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class SetsubisData : MonoBehaviour, IData
{
  public JSONFile _json;
  private ReactiveProperty<bool> _changed = new ReactiveProperty<bool>(false);

  public class Setsubi
  {
    private SetsubisData _data;
    private IDictionary<string, object> _dict;

    public Setsubi(SetsubisData data, IDictionary<string, object> dict)
    {
      _data = data;
      _dict = dict;
    }

    public string id
    {
      get { return _dict.GetString("id"); }
    }

    public int count
    {
      get { return _dict.GetIntOrDefault("count"); }
      set
      {
        _dict.SetInt("count", value);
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

  public Setsubi GetSetsubi(string id)
  {
    // Seeded from the current flag and written back, so a lookup that creates nothing does not
    // clear an earlier pending change.
    var isChanged = _changed.Value;
    var setsubis = _json.root.SetDefaultDictionary("setsubis", ref isChanged);
    var setsubiDict = setsubis.SetDefaultDictionary(id, () => new Dictionary<string, object> { { "id", id } }, ref isChanged);
    _changed.Value = isChanged;
    return new Setsubi(this, setsubiDict);
  }

  public void MarkAsUnchanged()
  {
    _changed.Value = false;
  }
}
