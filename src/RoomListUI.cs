using UnityEngine;

public class RoomListUI : MonoBehaviour {
	public RoomUI roomUIPrefab;

	/// <summary>
	/// Null until Start has built the list.
	/// </summary>
	public RoomUI[] rooms { get; private set; }

	void Start() {
		// Builds one item per room in a single column; rows step down 200.
		var all = Services.main.GetService<Rooms>().all;
		var uis = new RoomUI[all.Length];
		for (var i = 0; i < all.Length; ++i) {
			var ui = (RoomUI) Instantiate(roomUIPrefab);
			ui.people = all[i];
			ui.transform.SetParent(transform, false);
			ui.transform.localPosition = new Vector3(0f, i * -200f, 0f);
			uis[i] = ui;
		}
		rooms = uis;
	}
}
