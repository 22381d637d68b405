/*
 * Requests the version-table row for this build's Android version name once at Start and parses a
 * JSON object reply into row. done turns true when the request ends either way, so row stays null
 * after a network error or a non-object reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class FetchRowFromVersionTable : MonoBehaviour {

  IDictionary<string, object> _row;
  bool _done;

  public IDictionary<string, object> row {
    get { return _row; }
  }

  public bool done {
    get { return _done; }
  }

  static string version {
    get { return AndroidVersion.versionName; }
  }

  IEnumerator Start() {
    var url = string.Format("http://versions.example/version_table/row?version={0}", version);
    using (var www = new WWW(url)) {
      yield return www;
      if (string.IsNullOrEmpty(www.error)) {
        _row = Json.Deserialize(www.text) as IDictionary<string, object>;
      } else {
        Debug.Log("WWW Error: " + www.error);
      }
      _done = true;
    }
  }
}
