using UnityEngine;

/// <summary>
/// One room of the setsubi screen; it redraws every frame from people.
/// </summary>
public class RoomUI : MonoBehaviour {
	public GameObject dialogPrefab;
	public GameObject addButton;
	public UILabel title;
	public UILabel count;

	Room _people;
	public Room people {
		get { return _people; }
		set { _people = value; }
	}

	/// <summary>
	/// Passes this room after opening so the dialog's redraw sees it.
	/// </summary>
	public void OnAddClick() {
		var dialog = DialogUtils.OpenDialog(dialogPrefab);
		dialog.GetComponent<SetsubiDialog>().room = this;
	}

	void Update() {
		if (_people == null) return;
		// Named only once one is owned, as in SetsubiDialog.
		title.text = _people.count <= 0 || !_people.IsUnlocked() ? "???" : _people.displayName;
		count.text = _people.count.ToString();
	}
}
