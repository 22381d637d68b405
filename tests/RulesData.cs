// Rules of the saved data: the dictionary extensions, the save round trip and GyozaData.
using System;
using System.Collections.Generic;
using ScottGarland;
using UniRx;
using UnityEngine;
using Xunit;
using static EngineFixture;

public class RulesData
{
	[Fact]
	public void DictionaryDefaultsAndTypedReads()
	{
		// The entries cover a stored null, a long, a double and a list of longs, so each typed
		// read sees a different stored shape.
		IDictionary<string, object> d = new Dictionary<string, object> { ["n"] = null, ["l"] = 7L, ["f"] = 2.6, ["list"] = new List<object> { 1L, 2L } };
		// The factory throws, so it may run only on a miss.
		Assert.Equal(7L, d.GetValueOrDefault("l", () => throw new Exception("factory called on a hit")));
		Assert.Equal("x", d.GetValueOrDefault("miss", () => "x"));
		// GetValueOrDefault does not store its result, whereas SetDefault stores the first factory
		// result and returns it again without calling the factory.
		Assert.False(d.ContainsKey("miss"));
		Assert.Equal("y", d.SetDefault("miss", () => "y"));
		Assert.Equal("y", d.SetDefault("miss", () => throw new Exception("factory called on a hit")));
		Assert.Equal("y", d["miss"]);

		Assert.Equal(5, d.GetIntOrDefault("absent", 5));
		// An absent key yields the given default of 5, but a key that is present with null yields
		// 0.
		Assert.Equal(0, d.GetIntOrDefault("n", 5));
		Assert.Null(d.GetNullableInt("n"));
		// The stored 2.6 is read as 3, which is rounding and not truncation.
		Assert.Equal(3, d.GetNullableInt("f"));
		Assert.Equal(new[] { 1, 2 }, d.GetIntArrayOrDefault("list", () => null));
		// An absent array key yields an empty array, not null.
		Assert.Empty(d.GetArray<string>("absent"));
		Assert.Null(d.GetNullableDateTimeOrDefault("n"));
		var date = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
		Assert.Equal(date, d.GetNullableDateTimeOrDefault("absent", () => date));

		var changed = false;
		// The flag is set only when an entry is added and is never cleared: an existing list
		// leaves it false, and the second dictionary call leaves the earlier true in place.
		d.SetDefaultList("list", ref changed);
		Assert.False(changed);
		d.SetDefaultDictionary("new", ref changed);
		Assert.True(changed);
		d.SetDefaultDictionary("new", ref changed);
		Assert.True(changed);
		// "l" holds a long, so asking for a list default there throws instead of replacing the
		// value.
		Assert.Throws<InvalidCastException>(() => d.SetDefaultList("l"));
	}

	[Fact]
	public void SaveRoundTripKeepsBigNumbersDatesCountsAndOwnership()
	{
		var w = NewWorld();
		// The value has 30 digits, well beyond the range of a long.
		var big = new BigInteger("123456789012345678901234567890");
		var logout = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
		w.GetService<GyozaData>().Gain(big);
		w.GetService<GyozaData>().GainIntoGyozaBox(7);
		w.GetService<StatsData>().logout = logout;
		w.GetService<Rooms>().GetRoom("a").data.count = 2;
		w.GetService<Upgrades>().GetUpgrade("x2").BuyForFree();
		w.GetService<JSONFile>().Save();
		Destroy(w);

		var r = NewWorld(sameDir: true);
		var g = r.GetService<GyozaData>();
		Eq(big.ToString(), g.highestGyozaCount);
		Eq("7", g.gyozaBox);
		Assert.Equal(logout, r.GetService<StatsData>().logout);
		// The reloaded date keeps its UTC kind and is not turned into local time.
		Assert.Equal(DateTimeKind.Utc, r.GetService<StatsData>().logout.Value.Kind);
		Assert.Equal(2, r.GetService<Rooms>().GetRoom("a").count);
		Assert.True(r.GetService<Upgrades>().GetUpgrade("x2").owned);
		// teppan_1 is owned after the reload even though the test bought only x2.
		Assert.True(r.GetService<Upgrades>().GetUpgrade("teppan_1").owned);
		Destroy(r);
	}

	[Fact]
	public void AutosaveSavesAtOnceOnPause()
	{
		var w = NewWorld();
		Load(() =>
		{
			var autosave = w.gameObject.AddComponent<Autosave>();
			autosave.services = w;
			return autosave;
		});
		w.GetService<GyozaData>().Gain(5);
		// Nothing calls Save in this test, so the value found on reload must have been written by
		// Autosave at the pause.
		EngineHost.Pause();
		EngineHost.Resume();
		Destroy(w);

		var r = NewWorld(sameDir: true);
		Eq("5", r.GetService<GyozaData>().gyozaCount);
		Destroy(r);
	}

	[Fact]
	public void GyozaGainSpendReduceAndTheBox()
	{
		var w = NewWorld();
		var g = w.GetService<GyozaData>();
		int boxEvents = 0, changes = 0;
		g.onGyozaBoxChanged.Subscribe(_ => boxEvents++);
		g.OnChanged().Subscribe(_ => changes++);

		g.Gain(10);
		Assert.Throws<InvalidOperationException>(() => g.Gain(-1));
		Assert.False(g.Spend(11));
		Eq("10", g.gyozaCount);
		Assert.True(g.Spend(10));
		Eq("0", g.gyozaCount);
		Eq("10", g.highestGyozaCount);
		g.Gain(5);
		g.Reduce(2);
		Eq("3", g.gyozaCount);
		// Reduce stops at zero, whereas Spend refuses an amount larger than the count and leaves
		// the count unchanged.
		g.Reduce(9);
		Eq("0", g.gyozaCount);
		g.Gain(4);
		g.Clear();
		Eq("0", g.gyozaCount);
		// 19 = 10 + 5 + 4: spending, reducing and clearing do not lower the accumulated count.
		Eq("19", g.accumulativeGyozaCount);
		Eq("10", g.highestGyozaCount);

		Assert.Throws<InvalidOperationException>(() => g.GainIntoGyozaBox(-1));
		g.GainIntoGyozaBox(6);
		g.GainIntoGyozaBox(1);
		Eq("0", g.gyozaCount);
		// Taking from the box returns 7, empties the box and adds 7 to the accumulated count,
		// giving 19 + 7 = 26.
		Eq("7", g.GainFromGyozaBox());
		Eq("0", g.gyozaBox);
		Eq("7", g.gyozaCount);
		Eq("26", g.accumulativeGyozaCount);
		// Three box events: two deposits and one withdrawal.
		Assert.Equal(3, boxEvents);

		// the change stream fires on every write, while the flag is true already too, and not when
		// a save clears it
		changes = 0;
		g.MarkAsUnchanged();
		Assert.Equal(0, changes);
		g.Gain(1);
		// The number of events per gain is measured, not fixed, so the test checks only that each
		// gain adds the same number.
		var perGain = changes;
		Assert.True(perGain > 0);
		g.Gain(1);
		Assert.Equal(2 * perGain, changes);
		Destroy(w);
	}
}
