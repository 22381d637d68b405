/*
 * Reads the app's version name and version code from Android's PackageInfo through JNI calls that
 * start at the Unity player's current activity.
 */
using UnityEngine;

public static class AndroidVersion {
	public static string versionName {
		get {
			return packageInfo.Get<string> ("versionName");
		}
	}
	public static int versionCode {
		get {
			return packageInfo.Get<int> ("versionCode");
		}
	}
	/// <summary>
	/// Each property read repeats the whole JNI chain, so versionName and versionCode query the
	/// package manager separately.
	/// </summary>
	static AndroidJavaObject packageInfo {
		get {
			var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			var appContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			var pm = appContext.Call<AndroidJavaObject>("getPackageManager");
			return pm.Call<AndroidJavaObject>("getPackageInfo", appContext.Call<string>("getPackageName"), pm.GetStatic<int>("GET_ACTIVITIES"));
		}
	}
}
