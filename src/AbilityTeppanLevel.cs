/*
 * Holds one teppan level's data: its level number, a big-integer gyoza count per tap, an optional
 * income bonus and an optional illustration name. TeppanLevel picks the owned instance with the
 * highest level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AbilityTeppanLevel : Ability {
	int _level;
	ScottGarland.BigInteger _gyozaCountPerTap;
	int _incomeBonus;
	string _illustration;

	public AbilityTeppanLevel(IDictionary<string, object> dict) {
		_level = dict.GetInt("level");
		_gyozaCountPerTap = dict.GetBigInteger("gyoza_count_per_tap");
		_incomeBonus = dict.GetIntOrDefault("income_bonus");
		_illustration = dict.GetStringOrDefault("illustration");
	}

	public int level {
		get { return _level; }
	}

	public ScottGarland.BigInteger gyozaCountPerTap {
		get { return _gyozaCountPerTap; }
	}

	public PlusXPercentBonus incomeBonus {
		get { return new PlusXPercentBonus(_incomeBonus); }
	}

	public string illustration {
		get { return _illustration; }
	}
}
