/*
 * Refreshes six statistics labels at start and on every frame. It reads income totals from Income
 * and counters from StatsData, and formats large counts with JapaneseNumberFormatter.
 */
using UnityEngine;
using System;

public class StatsUI : MonoBehaviour {
	public StatsUIItem accumulativeGyozaCount;
	public StatsUIItem highestGyozaCount;
	public StatsUIItem elapsedDays;
	public StatsUIItem tapCount;
	public StatsUIItem killCount;
	public StatsUIItem accumulativeDamage;

	void Start() {
		Apply();
	}

	void Update() {
		Apply();
	}

	void Apply() {
		var income = Services.main.GetService<Income>();
		var stats = Services.main.GetService<StatsData>();
		accumulativeGyozaCount.valueLabel.text = string.Format("{0}個", JapaneseNumberFormatter.FormatToJapaneseString(income.displayAccumulativeGyozaCount));
		highestGyozaCount.valueLabel.text = string.Format("{0}個", JapaneseNumberFormatter.FormatToJapaneseString(income.displayHighestGyozaCount));
		// Shows days since first login, rounded to the nearest whole day: 1.4 shows 1 and 1.6
		// shows 2, while 2.5 shows 2 because Math.Round rounds halves to even.
		elapsedDays.valueLabel.text = string.Format("{0}日", (int) Math.Round((DateTime.UtcNow - stats.firstLogin.Value).TotalDays));
		tapCount.valueLabel.text = string.Format("{0}回", stats.tapCount);
		killCount.valueLabel.text = string.Format("{0}回", stats.enemyKillCount);
		accumulativeDamage.valueLabel.text = string.Format("{0}個", JapaneseNumberFormatter.FormatToJapaneseString(stats.accumulativeDamage));
	}
}
