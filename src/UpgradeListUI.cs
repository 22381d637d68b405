/*
 * Creates an UpgradeUI for each upgrade in this list's category, three per row. Index 4, for
 * example, lands in column 1 at x 0 and row 1 at y -170.
 */
using UnityEngine;
using System.Linq;

public class UpgradeListUI : MonoBehaviour {
	public UpgradeUI upgradeUIPrefab;
	public string category = "none";

	void Awake() {
		var upgrades = Services.main.GetService<Upgrades>().all.Where(u => u.category == category).ToArray();
		for (var i = 0; i < upgrades.Length; ++i) {
			var u = upgrades[i];
			var ui = (UpgradeUI) Instantiate(upgradeUIPrefab);
			ui.upgrade = u;
			ui.transform.SetParent(transform, false);
			ui.transform.localPosition = new Vector3((i % 3 - 1) * 180f, (i / 3) * -170f, 0f);
		}
	}
}
