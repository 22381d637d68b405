/*
 * On iPhone, Awake turns on the version-table fetch. done is true at once on other platforms and
 * after that fetch ends on iPhone.
 */
using UnityEngine;
using MiniJSON;

public class DebuClickerRemoteController : MonoBehaviour {
  public FetchRowFromVersionTable fetchRow;

  public bool showOptions {
    get { return true; }
  }

  public bool done {
    get { return Application.platform != RuntimePlatform.IPhonePlayer || fetchRow.done; }
  }

  void Awake() {
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      fetchRow.gameObject.SetActive(true);
    }
  }
}
