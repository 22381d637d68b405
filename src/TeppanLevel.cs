/*
 * Adds CurrentTeppanLevel to Upgrades: a lazily built reactive value holding the owned
 * AbilityTeppanLevel with the highest level, recomputed whenever UpgradesData changes. The cached
 * property is static, so it captures the Upgrades passed on the first call.
 */
using UnityEngine;
using System.Linq;
using UniRx;
using Unity.Linq;

public static class TeppanLevel {
	static LazyProperty<AbilityTeppanLevel> _level;

	public static IReadOnlyReactiveProperty<AbilityTeppanLevel> CurrentTeppanLevel(this Upgrades upgrades) {
		if (_level == null) {
			_level = new LazyProperty<AbilityTeppanLevel>(() => {
				var abilities = upgrades.ownedAbilities.OfType<AbilityTeppanLevel>().ToArray();
				if (abilities.Any()) {
					return abilities.Aggregate((x, y) => x.level < y.level ? y : x);
				}else {
					Debug.LogError("AbilityTeppanLevel not found!");
					return null;
				}
			}, Services.main.GetService<UpgradesData>().OnChanged());
		}
		return _level;
	}
}
