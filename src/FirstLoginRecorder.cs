/*
 * Stores the current UTC time in StatsData as the first login, but only if none is stored yet.
 */
using UnityEngine;

public class FirstLoginRecorder : MonoBehaviour
{
	public Services services;

	// Use this for initialization
	void Awake ()
	{
		var statsData = services.GetService<StatsData>();
		if (!statsData.firstLogin.HasValue)
		{
			statsData.firstLogin = System.DateTime.UtcNow;
		}
	}
}
