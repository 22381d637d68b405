using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

/// <summary>
/// アップグレード一覧
/// </summary>
public class Upgrades : MonoBehaviour
{
	/// <summary>
	/// 生データ
	/// </summary>
	public TextAsset json;

	public Services services;

	/// <summary>
	/// アップグレード一覧
	/// </summary>
	public Upgrade[] all
	{
		get
		{
			if(_rawAll == null)
			{
				// Built once from the JSON on first access, like Rooms.all.
				_rawAll = Array.ConvertAll<UpgradeMetadata, Upgrade>(LoadMetadatas(), m => new Upgrade(m, services));
			}

			return _rawAll;
		}
	}

	private Upgrade[] _rawAll;

	/// <summary>
	/// 所持しているアップグレードの能力
	/// </summary>
	public IEnumerable<Ability> ownedAbilities
	{
		get { return all.Where(u => u.owned).SelectMany(u => u.abilities); }
	}

	/// <summary>
	/// IDによってアップグレードを取り出す
	/// </summary>
	public Upgrade GetUpgrade(string id)
	{
		// Returns null for an unknown id.
		return all.FirstOrDefault(upgrade => upgrade.id == id);
	}

	private UpgradeMetadata[] LoadMetadatas()
	{
		// The JSON root must be an array of objects, otherwise the cast throws.
		return ((IList<object>)Json.Deserialize(json.text))
			.Cast<IDictionary<string, object>>()
			.Select(dict => new UpgradeMetadata(dict))
			.ToArray()
			;
	}
}
