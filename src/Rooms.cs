/*
 * Lists every facility parsed from a JSON asset and totals their income. Rooms are built once, on
 * first access, from the JSON array; the total adds each room's income and applies the summed
 * percentage bonuses of owned upgrades, with the same change streams as each room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using MiniJSON;
using ScottGarland;
using UnityEngine;

/// <summary>
/// 設備一覧
/// </summary>
public class Rooms : MonoBehaviour
{
	private static UniRx.Diagnostics.Logger _logger = new UniRx.Diagnostics.Logger("Rooms");

	/// <summary>
	/// 生データ
	/// </summary>
	public TextAsset json;

	public Services services;

	/// <summary>
	/// 設備一覧
	/// </summary>
	public Room[] all
	{
		get
		{
			if(_rawAll == null)
			{
				// Built on first access, so services must be assigned before then or every room
				// gets a null services.
				_rawAll = Array.ConvertAll<SetsubiMetadata, Room>(LoadMetadatas(), m => new Room(m, services));
			}

			return _rawAll;
		}
	}

	private Room[] _rawAll;

	/// <summary>
	/// 全設備の合計生産量を計算します。
	/// </summary>
	public BigInteger income
	{
		get
		{
			if(_rawIncome == null)
			{
				_rawIncome = new LazyProperty<BigInteger>(() =>
				{
					_logger.Debug("Refresh Rooms.income.", this);

					var upgrades = services.GetService<Upgrades>();
					var ownedBonuses = upgrades.ownedAbilities.OfType<AbilityIncomeBonus>().Select(a => (object)a.bonus);
					// Percentage bonuses add, e.g. 10 and 25 give +35%, unlike per-room
					// multipliers where only the largest counts.
					var totalBonus = ((PlusXPercentBonus)ownedBonuses.Aggregate((object)new PlusXPercentBonus(0), (x, y) =>
					{
						return new PlusXPercentBonus(((PlusXPercentBonus)x).x + ((PlusXPercentBonus)y).x);
					}));

					// Room incomes are summed first and the global bonus is applied once to the
					// total.
					var sum = all.Select(r => r.income).Aggregate(new BigInteger(0), (x,y) => { return x + y; });
					sum = totalBonus.Apply(sum);

					return sum;
				}
				, services.GetService<SetsubisData>().OnChanged()
				.Merge(services.GetService<UpgradesData>().OnChanged())
				);
			}

			return _rawIncome.Value;
		}
	}
	private LazyProperty<BigInteger> _rawIncome;

	/// <summary>
	/// IDによって設備を取り出す
	/// </summary>
	public Room GetRoom(string id)
	{
		// Returns null for an unknown id, which callers such as the facility-count requirement
		// would then dereference.
		return all.FirstOrDefault(room => room.id == id);
	}

	private SetsubiMetadata[] LoadMetadatas()
	{
		return ((IList<object>)Json.Deserialize(json.text))
			.Cast<IDictionary<string, object>>()
			.Select(dict => new SetsubiMetadata(dict))
			.ToArray()
			;
	}
}
