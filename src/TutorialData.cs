/*
 * A persisted store holds the tutorial progress as a single state string in a JSON file.
 */
using UnityEngine;
using UniRx;

public class TutorialData : MonoBehaviour, IData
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

  public bool isInTutorial
  {
    get { return state != "Complete"; }
  }

  public string state
  {
    // A missing key reads as TapTeppan, so a fresh save starts inside the tutorial.
    get { return _json.root.GetStringOrDefault("tutorial_state", "TapTeppan"); }
    set { _json.root.SetString("tutorial_state", value); }
  }

  public void MarkAsUnchanged()
  {
    _changed.Value = false;
  }
}
