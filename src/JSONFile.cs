/*
 * Keeps one JSON object per file under Application.persistentDataPath as a string-keyed
 * dictionary. It loads the object in Awake and writes the whole of it back on Save.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.IO;

public class JSONFile : MonoBehaviour
{
	public string fileName;

	IDictionary<string, object> _root;

	public IDictionary<string, object> root {
		get {
			return _root;
		}
	}

	string fullPath {
		get {
			return Path.Combine (Application.persistentDataPath, fileName);
		}
	}

	public void Save ()
	{
		File.WriteAllText (fullPath, Json.Serialize (_root));
	}

	void Awake ()
	{
		Load ();
	}

	void Load ()
	{
		if (File.Exists (fullPath)) {
			// The cast needs the file's top-level value to be a JSON object.
			_root = (IDictionary<string, object>)Json.Deserialize (File.ReadAllText (fullPath));
		}
		// A missing file or a null deserialization result both leave root as an empty dictionary,
		// so root is never null after Awake.
		if (_root == null) {
			_root = new Dictionary<string, object> ();
		}
	}
}
