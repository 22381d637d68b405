/*
 * Parses one facility definition from a JSON dictionary into read-only values: id, names, text,
 * cost and income as BigInteger, location and food, plus its unlock requirements. Room reads these
 * for pricing, income and unlock checks, and requirement objects are created through
 * RequirementCreator from each entry's "class" name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UnityEngine;

/// <summary>
/// 設備のメタデータ
/// </summary>
public class SetsubiMetadata
{
	string _id;
	string _displayName;
	string _description;
	BigInteger _baseCost;
	BigInteger _baseKPS;
	string _room;
	string _food;
    Requirement[] _requirements;

	/// <summary>
	/// 辞書型配列から構築する。
	/// </summary>
	/// <param name="dict">Dict.</param>
	public SetsubiMetadata(IDictionary<string, object> dict)
	{
		// Keys read with the indexer are required; missing "id", "display_name", "base_cost" or
		// "base_kps" makes construction fail.
		_id = Convert.ToString(dict["id"]);
		_displayName = Convert.ToString(dict["display_name"]);
		// Optional text falls back to "--"; room and food fall back to empty strings.
		_description = Convert.ToString(dict.GetValueOrDefault("description", () => "--"));
		// Values go through Convert.ToString before BigInteger parsing, so the JSON may carry them
		// as numbers or as strings.
		_baseCost = new BigInteger(Convert.ToString(dict["base_cost"]));
		_baseKPS = new BigInteger(Convert.ToString(dict["base_kps"]));
		_room = Convert.ToString(dict.GetValueOrDefault("room", () => string.Empty));
		_food = Convert.ToString(dict.GetValueOrDefault("food", () => string.Empty));
        // An absent list means no requirements, so the facility counts as unlocked; each element
        // must be a Dictionary<string, object>.
        _requirements = ((List<object>)(dict.GetValueOrDefault("requirements", () => new List<object>())))
            .Select(item => RequirementCreator.CreateFromDictionary((Dictionary<string, object>)item))
            .ToArray();
	}

	/// <summary>
	/// 設備のID
	/// </summary>
	public string id{ get{ return _id; } }

	/// <summary>
	/// 表示用名称
	/// </summary>
	public string displayName{ get{ return _displayName; } }

	/// <summary>
	/// 設備の説明文
	/// </summary>
	public string description{ get{ return _description; } }

	/// <summary>
	/// 基礎コスト
	/// </summary>
	public BigInteger baseCost{ get{ return _baseCost; } }

	/// <summary>
	/// 基礎収入（餃子出力レート）
	/// </summary>
	public BigInteger baseKPS{ get{ return _baseKPS; } }

	/// <summary>
	/// 設置場所
	/// </summary>
	public string room{ get{ return _room; } }

	/// <summary>
	/// 食べ物の名前
	/// </summary>
	public string food{ get{ return _food; } }

    /// <summary>
    /// 解放条件
    /// </summary>
    public Requirement[] requirements { get { return _requirements; } }
}
