/*
 * A grid cell for one upgrade. Each frame it sets its state to Owned, Unlocked, Locked or Hidden
 * and copies the icon to every icon sprite. Clicking opens an UpgradeDialog for the upgrade.
 */
using UnityEngine;
using UniRx;

public class UpgradeUI : MonoBehaviour {
	public GameObject dialogPrefab;
	public UIAtlas atlas;
	public UISprite[] icons;

	StateManager _states;

	Upgrade _upgrade;
	public Upgrade upgrade {
		get { return _upgrade; }
		set { _upgrade = value; }
	}

	public void OnButtonClick() {
		var dialog = DialogUtils.OpenDialog(dialogPrefab);
		var dialogScript = dialog.GetComponent<UpgradeDialog>();
		dialogScript.upgrade = _upgrade;
	}

	void Awake() {
		_states = GetComponent<StateManager>();
	}

	void Start() {
		UpdateState();
	}

	void Update() {
		UpdateState();
	}

	/// <summary>
	/// Owned takes priority over every other state. An upgrade not yet owned is Hidden until
	/// revealed, then Unlocked or Locked according to its buy requirements.
	/// </summary>
	void UpdateState() {
		if (_upgrade == null) return;
		if (_upgrade.owned) {
			_states.ChangeState("Owned");
		} else if (_upgrade.IsRevealed()) {
			if (_upgrade.IsBuyable()) {
				_states.ChangeState("Unlocked");
			} else {
				_states.ChangeState("Locked");
			}
		} else {
			_states.ChangeState("Hidden");
		}

		foreach (var icon in icons) {
			icon.spriteName = _upgrade.icon;
		}
	}
}
