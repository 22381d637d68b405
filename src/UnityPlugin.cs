/*
 * Start initializes the inherited plugin, configures it, then reports the app launch.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreNex;

public class UnityPlugin : CARUnityPlugin 
{
	void Start() 
	{
		init();
		setNumberOfRequest(1);
		setAppVersion("010000");
		notifyAppLaunch("YOUR_APP_KEY", "YOUR_APP_ID", "1", "1");
	}
}
