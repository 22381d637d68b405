/*
 * Holds a percentage read from "bonus", hands it out as a new PlusXPercentBonus on each access,
 * and describes it as an increase in gyoza produced per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityIncomeBonus : Ability {
	int _bonus;

	public AbilityIncomeBonus(IDictionary<string, object> dict) {
		_bonus = dict.GetInt("bonus");
	}

	public PlusXPercentBonus bonus { get { return new PlusXPercentBonus(_bonus); } }

	public override string GetDescription(Services services) {
		return string.Format("1秒間の生産餃子数 +{0}%", _bonus);
	}
}
