/*
 * Wraps one facility, combining its static metadata with its saved data record and the shared
 * services. Income is computed lazily from the owned count, base income and the strongest owned
 * facility bonus, with change streams of SetsubisData and UpgradesData passed in alongside it.
 * Purchase checks the metadata's requirements, spends gyoza at a cost that rises exponentially
 * with count, and then increments the saved count.
 */
using System;
using System.Linq;
using UniRx;
using ScottGarland;
using UnityEngine;

/// <summary>
/// 設備１つぶんの情報を表わす。
/// </summary>
public class Room
{
	private SetsubiMetadata _metadata;

	private Services _services;

	private SetsubisData.Setsubi _data;

	private LazyProperty<BigInteger> _income;

	public Room(SetsubiMetadata metadata, Services services)
	{
		_metadata = metadata;
		_services = services;

		// The saved record is looked up once here, so count and Buy work on that same record
		// afterwards.
		_data = _services.GetService<SetsubisData>().GetSetsubi(_metadata.id);
	}


	private static UniRx.Diagnostics.Logger _logger = new UniRx.Diagnostics.Logger("Room");

	/// <summary>
	/// メタデータ
	/// </summary>
	public SetsubiMetadata metadata{ get{ return _metadata; } }

	/// <summary>
	/// データ領域
	/// </summary>
	public SetsubisData.Setsubi data{ get{ return _data; } }

	/// <summary>
	/// 設備のID
	/// </summary>
	public string id{ get{ return _metadata.id; } }

	/// <summary>
	/// 表示用名称
	/// </summary>
	public string displayName{ get{ return _metadata.displayName; } }

	/// <summary>
	/// 設備のレベルを考慮しない、基礎収入
	/// </summary>
	public BigInteger baseIncome{ get{ return _metadata.baseKPS; } }

	/// <summary>
	/// 設備の収入（レベル、ボーナスを考慮する）
	/// </summary>
	public BigInteger income
	{
		get
		{
			if(_income == null)
			{
				// Created on first read; the change streams of facility data and upgrade data are
				// merged and handed over with the calculation.
				_income = new LazyProperty<BigInteger>(() =>
				{
					_logger.DebugFormat("Refresh room `{0}''s income.", id);

					var upgrades = _services.GetService<Upgrades>();
					// Keeps only the largest multiplier among owned bonuses for this facility,
					// starting from x1, e.g. bonuses x2 and x3 give x3, none gives x1; bonuses do
					// not stack.
					var incomeBonus = upgrades.ownedAbilities.OfType<AbilitySetsubiIncomeBonus>()
						.Where(a => a.setsubi == id)
						.Select(u => (object)u.bonus)
						.Aggregate((object)new XTimesBonus(1), (a, b) => ((XTimesBonus)a).x < ((XTimesBonus)b).x ? b : a);

					// E.g. base income 10 and count 4 give 40 before the bonus is applied.
					return ((XTimesBonus)incomeBonus).Apply(baseIncome * count);
				},
				_services.GetService<SetsubisData>().OnChanged()
				.Merge(_services.GetService<UpgradesData>().OnChanged())
				);
			}

			return _income.Value;
		}
	}

	/// <summary>
	/// 画面に表示する用の収入
	/// </summary>
	/// <value>The display income.</value>
	public BigInteger displayIncome
	{
		get
		{
			// Uses the global Services.main instead of the services given to this room, then
			// applies the current teppan level's bonus on top of income.
			return TeppanLevel.CurrentTeppanLevel(Services.main.GetService<Upgrades>()).Value.incomeBonus.Apply(income);
		}
	}

	/// <summary>
	/// 所持数
	/// </summary>
	public int count{ get{ return _data.count; } }

	public BigInteger baseCost{ get{ return _metadata.baseCost; } }

	/// <summary>
	/// 設置場所
	/// </summary>
	public string room{ get{ return _metadata.room; } }

	/// <summary>
	/// 食べ物の名前
	/// </summary>
	public string food{ get{ return _metadata.food; } }

	/// <summary>
	/// 説明
	/// </summary>
	public string description{ get{ return _metadata.description; } }

	/// <summary>
	/// 購入出来るかどうか
	/// </summary>
	public bool IsUnlocked()
	{
        return GetLockedRequirement() == null;
	}

    public Requirement GetLockedRequirement()
    {
        // Returns the first unmet requirement, or null when all are met or the list is empty.
        return _metadata.requirements.FirstOrDefault(r => !r.IsUnlocked(_services));
	}

	/// <summary>
	/// 現在の購入金額
	/// </summary>
	/// <returns>The current cost.</returns>
	public BigInteger GetCurrentCost()
	{
		// 購入後のcountで金額を計算する
		return BigIntegerDoubleMultiplication.MultiplyWithDouble(baseCost, Math.Pow(Math.E, 0.14 * (count + 1)));
	}

	/// <summary>
	/// 購入する
	/// </summary>
	public bool Buy()
	{
		if(IsUnlocked() == false)
		{
			return false;
		}

		var gyozaData = _services.GetService<GyozaData>();
		// The count grows only after Spend succeeds; with no GyozaData the purchase fails.
		if(gyozaData != null && gyozaData.Spend(GetCurrentCost()))
		{
			_data.count += 1;

			return true;
		}

		return false;
	}
}
