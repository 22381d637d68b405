using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;

/// <summary>
/// アップグレードのメタデータ
/// </summary>
public class UpgradeMetadata
{
	string _id;
	string _productIdentifier;
	string _displayName;
	string _description;
	BigInteger _cost;
	string _icon;
	string _category;
	Ability[] _abilities;
	Requirement[] _requirementsToBuy;
	Requirement[] _requirementsToReveal;

	/// <summary>
	/// 辞書型配列から構築する。
	/// </summary>
	public UpgradeMetadata(IDictionary<string, object> dict)
	{
		// id, display_name and cost are required; a missing key throws.
		_id = Convert.ToString(dict["id"]);
		_productIdentifier = Convert.ToString(dict.GetValueOrDefault("product_identifier", () => string.Empty));
		_displayName = Convert.ToString(dict["display_name"]);
		_description = Convert.ToString(dict.GetValueOrDefault("description", () => "--"));
		// Read as a string so values larger than a long can be parsed.
		_cost = new BigInteger(Convert.ToString(dict["cost"]));
		_icon = Convert.ToString(dict.GetValueOrDefault("icon", () => string.Empty));
		_category = Convert.ToString(dict.GetValueOrDefault("category", () => string.Empty));
		// Abilities and requirements are built from their "class" entries; an absent list means none.
		_abilities = ((List<object>)(dict.GetValueOrDefault("abilities", () => new List<object>())))
			.Select(item => AbilityCreator.CreateFromDictionary((Dictionary<string, object>)item))
			.ToArray();
		_requirementsToBuy = CreateRequirements(dict, "requirements_to_buy");
		_requirementsToReveal = CreateRequirements(dict, "requirements_to_reveal");
	}

	static Requirement[] CreateRequirements(IDictionary<string, object> dict, string key)
	{
		return ((List<object>)(dict.GetValueOrDefault(key, () => new List<object>())))
			.Select(item => RequirementCreator.CreateFromDictionary((Dictionary<string, object>)item))
			.ToArray();
	}

	public string id{ get{ return _id; } }

	/// <summary>
	/// ストアの商品ID（課金アップグレードのみ）
	/// </summary>
	public string productIdentifier{ get{ return _productIdentifier; } }

	public string displayName{ get{ return _displayName; } }

	public string description{ get{ return _description; } }

	public BigInteger cost{ get{ return _cost; } }

	public string icon{ get{ return _icon; } }

	public string category{ get{ return _category; } }

	public Ability[] abilities{ get{ return _abilities; } }

	/// <summary>
	/// 購入条件
	/// </summary>
	public Requirement[] requirementsToBuy{ get{ return _requirementsToBuy; } }

	/// <summary>
	/// 表示条件
	/// </summary>
	public Requirement[] requirementsToReveal{ get{ return _requirementsToReveal; } }
}
