/*
 * Dialog for buying more of one room's people. OnBuyClick tries the purchase and plays a sound for
 * the result. During the "BuySetsubi" tutorial step it also closes the dialog, and it then
 * notifies onBuyClick subscribers. Update repaints the dialog every frame from the room's state
 * and hides the item's identity behind a silhouette until it is unlocked.
 */
using System;
using UnityEngine;
using UniRx;

public class SetsubiDialog : MonoBehaviour {
	public AudioClip buySound;
	public AudioClip errorSound;
	public UISprite thumbnail;
	public UILabel title;
	public UILabel description;
	public UILabel count;
	public UILabel cost;
	public StateManager buyButton;

	/// <summary>
	/// Emits after every buy attempt on a set room, whether it succeeded or not, but not when room
	/// is null.
	/// </summary>
	Subject<Unit> _onBuyClick = new Subject<Unit>();

	RoomUI _room;
	public RoomUI room {
		get { return _room; }
		set { _room = value; }
	}
	public IObservable<Unit> onBuyClick { get { return _onBuyClick; } }

	public void OnBuyClick() {
		if (room == null) {
			SE.Play(errorSound);
			return;
		}
		if (room.people.Buy()) {
			SE.Play(buySound);
		}else {
			SE.Play(errorSound);
		}

		var tutorial = Services.main.GetService<TutorialData>();
		// During the "BuySetsubi" tutorial step the dialog closes after any buy attempt, so the
		// tutorial can move on.
		if (tutorial.state == "BuySetsubi") {
			DialogUtils.CloseDialog();
		}

		_onBuyClick.OnNext(Unit.Default);
	}

	public void OnCloseClick() {
		DialogUtils.CloseDialog();
	}

	void Update() {
		if (room == null) return;
		var silhouetteAtlas = GameObject.FindWithTag("SetsubiSilhouetteAtlas").GetComponent<ReskinnedAtlas>();

		// While none are owned or the item is locked, the item shows as a black silhouette with
		// "???" text. The buy button's state follows only the unlock check.
		var notYetUnlocked = room.people.count <= 0 || !room.people.IsUnlocked();
		thumbnail.atlas = notYetUnlocked ? silhouetteAtlas.atlas : silhouetteAtlas.sourceAtlas;
		thumbnail.color = notYetUnlocked ? Color.black : UnityEngine.Color.white;
		thumbnail.spriteName = room.people.id + "_item";
		thumbnail.MakePixelPerfect();
		thumbnail.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

		if (notYetUnlocked) {
			title.text = "???";
			description.text = "???";
		}else {
			title.text = room.people.displayName;
			description.text = room.people.description;
		}

		if (room.people.IsUnlocked()) {
			buyButton.ChangeState("Unlocked");
		}else {
			buyButton.ChangeState("Locked");
		}
		count.text = "所持数: " + room.people.count;
		cost.text = ": " + JapaneseNumberFormatter.FormatToJapaneseString(room.people.GetCurrentCost());
		// The cost turns red when the gyoza held is less than the current cost.
		cost.color = Services.main.GetService<GyozaData>().gyozaCount >= room.people.GetCurrentCost() ? UnityEngine.Color.white : new Color(1f, 66f/255f, 66f/255f);
	}
}
