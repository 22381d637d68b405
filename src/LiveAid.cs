/*
 * Starts loading an ad through the Aid plugin and marks it loaded two seconds later, whether or
 * not loading finished. Pause and unpause are forwarded to the plugin.
 */
using System;
using UnityEngine;
using UniRx;

public class LiveAid : MonoBehaviour
{
	public string aidId = string.Empty;
	public bool isTextPopup = false;

	private readonly ReactiveProperty<bool> isLoaded = new ReactiveProperty<bool> (false);
	public IReadOnlyReactiveProperty<bool> IsLoaded {
		get {
			return isLoaded;
		}
	}

	public IDisposable ShowDialog ()
	{
		// ReactiveProperty replays its current value, so a call after loading shows the dialog at
		// once. The subscription ends when this component is destroyed.
		return isLoaded.Where (x => x).Subscribe (_ => Aid.showDialog ()).AddTo (this);
	}

	// Use this for initialization
	void Start ()
	{
		Aid.aidWillLoad (isTextPopup, aidId);
		// Only this timer sets isLoaded, so ShowDialog waits at least two seconds after Start.
		Observable.Timer (TimeSpan.FromSeconds (2)).Subscribe (_ => isLoaded.Value = true).AddTo (this);
	}

	public void OnPause ()
	{
		Aid.aidDidEnterBackground ();
	}

	public void OnUnpause ()
	{
		Aid.aidWillEnterForeGround ();
	}
}
