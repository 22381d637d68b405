/*
 * Wraps one upgrade: fixed metadata plus its saved ownership record, fetched from UpgradesData at
 * construction. The reveal and buy checks scan their requirement lists for the first unmet
 * requirement. Buy spends gyoza to mark the upgrade owned.
 */
using UnityEngine;
using System.Linq;

public class Upgrade {
	UpgradeMetadata _metadata;
	Services _services;
	UpgradesData.Upgrade _data;

	public Upgrade(UpgradeMetadata metadata, Services services) {
		_metadata = metadata;
		_services = services;
		// The record is fetched once here, and owned, Buy and BuyForFree use it afterwards.
		_data = _services.GetService<UpgradesData>().GetUpgrade(_metadata.id);
	}

	public UpgradeMetadata metadata { get { return _metadata; } }
	public UpgradesData.Upgrade data { get { return _data; } }
	public string id { get { return _metadata.id; } }
	public string productIdentifier { get { return _metadata.productIdentifier; } }
	public string displayName { get { return _metadata.displayName; } }
	public string description { get { return _metadata.description; } }
	public ScottGarland.BigInteger cost { get { return _metadata.cost; } }
	public string icon { get { return _metadata.icon; } }
	public string category { get { return _metadata.category; } }
	public Ability[] abilities { get { return _metadata.abilities; } }
	public Requirement[] requirementsToBuy { get { return _metadata.requirementsToBuy; } }

	public bool owned { get { return _data.owned; } }
	public bool IsRevealed(out Requirement requirement) {
		// The out parameter gets the first unmet requirement, or null when all are met, so an
		// empty list counts as revealed.
		requirement = _metadata.requirementsToReveal.FirstOrDefault(r => !r.IsUnlocked(_services));
		return requirement == null;
	}
	public bool IsRevealed() {
		Requirement requirement;
		return IsRevealed(out requirement);
	}
	public bool IsBuyable(out Requirement requirement) {
		requirement = _metadata.requirementsToBuy.FirstOrDefault(r => !r.IsUnlocked(_services));
		return requirement == null;
	}
	public bool IsBuyable() {
		Requirement requirement;
		return IsBuyable(out requirement);
	}
	public string[] GetAbilityDescriptions() {
		return _metadata.abilities.Select(a => a.GetDescription(_services)).ToArray();
	}
	/// <summary>
	/// Fails without spending when already owned, when GyozaData is missing, or when Spend refuses
	/// the cost. Ownership is set only after a successful spend.
	/// </summary>
	public bool Buy() {
		if (_data.owned) {
			return false;
		}else {
			var gyoza = _services.GetService<GyozaData>();
			if (gyoza != null && gyoza.Spend(_metadata.cost)) {
				_data.owned = true;
				return true;
			}else {
				return false;
			}
		}
	}
	/// <summary>
	/// Sets ownership without any cost or requirement checks.
	/// </summary>
	public void BuyForFree() {
		_data.owned = true;
	}
}
