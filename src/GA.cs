/*
 * Logs each analytics call to the Unity console, then forwards it to a GoogleAnalyticsForApps
 * tracker. The tracker is created in Awake with the Android version code as the app version, so
 * any call made before Awake reaches a null tracker.
 */
using UnityEngine;

public class GA : MonoBehaviour
{
	GoogleAnalyticsForApps _ga;

	public void TrackEvent (string category, string action, string label = "", int value = 0)
	{
		Debug.Log (string.Format ("GA.TrackEvent: {0}, {1}, {2}, {3}", category, action, label, value));
		_ga.TrackEvent (category, label, action, value);
	}

	public void TrackAppview (string contentDescription)
	{
		Debug.Log (string.Format ("GA.TrackAppview: {0}", contentDescription));
		_ga.TrackAppview (contentDescription);
	}

	static string version {
		get {
			return AndroidVersion.versionCode.ToString ();
		}
	}

	void Awake ()
	{
		_ga = new GoogleAnalyticsForApps ("UA-XXXXXXXX-X", "gyoza", version, this);
	}
}
