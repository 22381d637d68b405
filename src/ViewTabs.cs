/*
 * Switches screens on tab clicks and records each view. A click counter kept in PlayerPrefs
 * triggers an interstitial ad on counts 1, 16, 31 and so on. During the tutorial, tabs 1 and 2 are
 * Locked unless selected.
 */
using UnityEngine;

using PlayerPrefs = UnityEngine.PlayerPrefs;

public class ViewTabs : MonoBehaviour {
	public StateManager screens;
	public StateManager[] tabs;

	/// <summary>
	/// Counts the resumes still to skip before the counter can reset; one is added for each ad
	/// shown on Android.
	/// </summary>
	int ignoreNextUnpause = 0;

	static int interstitialAdCounter {
		get { return PlayerPrefs.GetInt("interstitialAdCounter", 0); }
		set { PlayerPrefs.SetInt("interstitialAdCounter", value); }
	}

	public void OnTabClicked(StateManager clickedTab) {
		foreach (var tab in tabs) {
			if (tab != clickedTab) {
				tab.ChangeState("Deselected");
			}
		}
		clickedTab.ChangeState("Selected");
		screens.ChangeState(clickedTab.name);
		Services.main.GetService<GA>().TrackAppview(clickedTab.name);

		interstitialAdCounter += 1;
		if (interstitialAdCounter % 15 == 1) {
			if (Application.platform == RuntimePlatform.Android) {
				var showModalOnReboot = GameObject.FindWithTag("ShowModalOnReboot").GetComponent<ShowModalOnReboot>();
				showModalOnReboot.IgnoreNextUnpause();
				ignoreNextUnpause += 1;
			}
			var interstitial = GameObject.FindWithTag("InterstitialAd");
			// Disabling and then enabling the component runs its enable handling again.
			interstitial.GetComponent<Miveno.GoogleAds.GoogleAdsInterstitialAd>().enabled = false;
			interstitial.GetComponent<Miveno.GoogleAds.GoogleAdsInterstitialAd>().enabled = true;
		}
	}

	void OnApplicationPause(bool pause) {
		if (!pause) {
			// A resume with no pending ignore resets the counter, so the next tab click shows an
			// ad; otherwise the resume uses up one ignore.
			if (ignoreNextUnpause <= 0) {
				interstitialAdCounter = 0;
			}
			if (ignoreNextUnpause >= 1) {
				ignoreNextUnpause -= 1;
			}
		}
	}

	void Update() {
		var tutorial = Services.main.GetService<TutorialData>();
		if (tutorial.isInTutorial) {
			if (tabs[1].currentStateName == "Deselected") {
				tabs[1].ChangeState("Locked");
			}
			if (tabs[2].currentStateName == "Deselected") {
				tabs[2].ChangeState("Locked");
			}
		}else {
			if (tabs[1].currentStateName == "Locked") {
				tabs[1].ChangeState("Deselected");
			}
			if (tabs[2].currentStateName == "Locked") {
				tabs[2].ChangeState("Deselected");
			}
		}
	}
}
