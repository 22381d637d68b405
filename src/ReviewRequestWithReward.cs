/*
 * Shows a review request dialog with a random message until the player rates or declines it for
 * the current Android version code. The flag is stored in PlayerPrefs per version, so each new
 * version code asks again.
 */
using System;
using UnityEngine;
using ScottGarland;
using UniRx;

public class ReviewRequestWithReward : MonoBehaviour
{
	static string reviewdOnCurrentVersionKey {
		get {
			return "reviewedOnVersion" + AndroidVersion.versionCode;
		}
	}

	public static bool reviewdOnCurrentVersion {
		get {
			// The flag is kept as the strings "True" or "False". A missing key defaults to false.
			return bool.Parse (PlayerPrefs.GetString (reviewdOnCurrentVersionKey, bool.FalseString));
		}
		set {
			PlayerPrefs.SetString (reviewdOnCurrentVersionKey, value.ToString ());
		}
	}

	public TextAsset messages;

	
	/// <summary>
	/// Return true if once.
	/// </summary>
	/// <param name="finished">Finished.</param>
	public bool ShowIfFirstTime (Action finished)
	{
		if (!reviewdOnCurrentVersion) {
			ShowAlways (finished);
			return true;
		}
		return false;
	}

	public void ShowAlways (Action finished)
	{
		// If a window is already open, finished is never invoked for this call.
		if (ReviewRequestWindow.isOpen) {
			return;
		}
		// Each non-empty line of the text asset is one candidate message.
		var messages = this.messages.text.Split (new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);


		var context = new ReviewRequestContext ();
		context.title = "レビューのお願い";
		// Random.Range with int bounds excludes the upper bound, so every line can be chosen. The
		// asset needs at least one non-empty line. Literal backslash-n pairs in the text become
		// real line breaks.
		context.message = messages [UnityEngine.Random.Range (0, messages.Length)].Replace ("\\n", "\n");
		context.rate = "レビューを書く";
		context.remind = "断る";
		context.decline = "もう表示しない";
		ReviewRequestWindow.Show (context, delegate(ReviewRequestWindow.UserResponse r) {

			// Choosing remind leaves the flag false, so ShowIfFirstTime will show the dialog
			// again. finished runs after any response.
			if (r == ReviewRequestWindow.UserResponse.Rated || r == ReviewRequestWindow.UserResponse.Never) {
				reviewdOnCurrentVersion = true;
			}
			finished ();
		});
	}
}
