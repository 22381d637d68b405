/*
 * Each frame, while time remains, shows a banner with the temporary booster's multiplier and the
 * seconds left, rounded up; otherwise it hides the banner.
 */
using UnityEngine;

public class SubHeader : MonoBehaviour {
	public GameObject root;
	public UILabel label;

	void Update() {
		var booster = Services.main.GetService<TemporaryIncomeBooster>();
		if (booster.remainingTime > 0) {
			label.text = string.Format("餃子の生産量{0}倍 (あと{1}秒)", booster.bonus.x, Mathf.CeilToInt(booster.remainingTime));
			root.SetActive(true);
		}else {
			root.SetActive(false);
		}
	}
}
