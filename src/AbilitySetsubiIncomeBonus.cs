/*
 * Multiplies one room's output. It stores a room id from "setsubi" and a factor from "bonus", and
 * exposes the factor as an XTimesBonus. The description looks the id up in Rooms to get its
 * display name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilitySetsubiIncomeBonus : Ability {
	string _setsubi;
	int _bonus;

	public AbilitySetsubiIncomeBonus(IDictionary<string, object> dict) {
		_setsubi = dict.GetString("setsubi");
		_bonus = dict.GetInt("bonus");
	}

	public string setsubi { get { return _setsubi; } }
	public XTimesBonus bonus { get { return new XTimesBonus(_bonus); } }

	public override string GetDescription(Services services) {
		var rooms = services.GetService<Rooms>();
		return string.Format("{0}の餃子生産量{1}倍", rooms.GetRoom(_setsubi).displayName, _bonus);
	}
}
