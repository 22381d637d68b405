// Rules of income, the background income bands, room cost and purchase, bonuses and requirements.
using System;
using System.Collections.Generic;
using Xunit;
using static EngineFixture;

public class RulesIncome
{
	// A batch of changes after a save, as between autosaves.
	static void Batch(Services s, Action change)
	{
		s.GetService<SetsubisData>().MarkAsUnchanged();
		s.GetService<UpgradesData>().MarkAsUnchanged();
		change();
	}

	[Fact]
	public void IncomeAndBackgroundBands()
	{
		// The only main world of the tests (TeppanLevel keeps the first one it sees).
		var w = NewWorld(main: true);
		var rooms = w.GetService<Rooms>();
		var income = w.GetService<Income>();
		Batch(w, () => { rooms.GetRoom("a").data.count = 3; rooms.GetRoom("b").data.count = 1; });
		Eq("130", income.income);

		// room a: 3 × 10 × the largest of its ×2 and ×3; room b: 100 × 9; then +10% +25% = +35%,
		// truncated: 990 × 1.35 = 1336.5
		Batch(w, () => { foreach (var u in w.GetService<Upgrades>().all) u.data.owned = true; });
		Eq("1336", rooms.income);
		// the highest teppan level's +50%
		Eq("2004", income.income);
		var booster = w.GetService<TemporaryIncomeBooster>();
		booster.Activate(2, 10);
		Eq("4008", income.income);
		Eq("2004", income.GetIncomeExceptTemporaryBonus());
		booster.Activate(1, 0);

		// background income: rooms' income times steps of 30 s to 4 h, 60 s to 8 h, 100 s to 12 h,
		// 200 s to 24 h, 720 s to 48 h, then flat; each band carries the ones before it
		var steps = new Dictionary<double, long> { [4] = 480, [8] = 720, [12] = 864, [24] = 1080, [48] = 1200, [100] = 1200 };
		foreach (var p in steps)
			Eq((1336 * p.Value).ToString(), income.ComputeBackgroundIncomeForTime(TimeSpan.FromHours(p.Key)));
		Destroy(w);
	}

	[Fact]
	public void RoomCostGrowsWithCountAndBuyNeedsUnlockAndGyoza()
	{
		var w = NewWorld();
		var rooms = w.GetService<Rooms>();
		var g = w.GetService<GyozaData>();
		var a = rooms.GetRoom("a");
		var b = rooms.GetRoom("b");
		// base × e^(0.14 × (count + 1)), truncated
		Eq("115", b.GetCurrentCost());

		a.data.count = 1;
		Assert.False(b.IsUnlocked());
		Assert.Equal("A2個入手", b.GetLockedRequirement().GetDescription(w));
		g.Gain(1000);
		Assert.False(b.Buy());
		Assert.Equal(0, b.count);
		Eq("1000", g.gyozaCount);

		a.data.count = 2;
		Assert.True(b.IsUnlocked());
		g.Clear();
		g.Gain(114);
		Assert.False(b.Buy());
		Assert.Equal(0, b.count);
		Eq("114", g.gyozaCount);
		g.Gain(6);
		Assert.True(b.Buy());
		Assert.Equal(1, b.count);
		Eq("5", g.gyozaCount);
		Eq("132", b.GetCurrentCost());
		Destroy(w);
	}

	[Fact]
	public void UpgradeRequirementsAndBuy()
	{
		var w = NewWorld();
		var ups = w.GetService<Upgrades>();
		var g = w.GetService<GyozaData>();
		var stats = w.GetService<StatsData>();
		var x2 = ups.GetUpgrade("x2");
		var x3 = ups.GetUpgrade("x3");
		Requirement r;

		// the highest count reached: spending does not hide it again
		Assert.False(x2.IsRevealed(out r));
		Assert.IsType<RequirementHighestKcal>(r);
		g.Gain(100);
		Assert.True(g.Spend(100));
		Assert.True(x2.IsRevealed());
		// tap count, reached inclusively
		stats.tapCount = 2;
		Assert.False(x2.IsBuyable(out r));
		Assert.Equal("タップ3回", r.GetDescription(w));
		stats.tapCount = 3;
		Assert.True(x2.IsBuyable());
		// setsubi count: one when the data names none
		Assert.False(x3.IsBuyable(out r));
		Assert.Equal("A入手", r.GetDescription(w));
		w.GetService<Rooms>().GetRoom("a").data.count = 1;
		Assert.True(x3.IsBuyable());
		// upgrade owned
		Assert.False(ups.GetUpgrade("p25").IsRevealed());
		x3.BuyForFree();
		Assert.True(ups.GetUpgrade("p25").IsRevealed());

		g.Gain(4);
		Assert.False(x2.Buy());
		Assert.False(x2.owned);
		Eq("4", g.gyozaCount);
		g.Gain(6);
		Assert.True(x2.Buy());
		Assert.True(x2.owned);
		Eq("5", g.gyozaCount);
		Assert.False(x2.Buy());
		Eq("5", g.gyozaCount);
		Destroy(w);
	}
}
