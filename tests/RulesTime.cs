// Rules of the dice, the Scheduler, the timers and LazyProperty.
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;
using static EngineFixture;

public class RulesTime
{
	/// <summary>
	/// Only Next() is overridden, so each draw the roller makes is whatever the test stores in
	/// next.
	/// </summary>
	class FixedRandom : System.Random
	{
		public int next;
		public override int Next() { return next; }
	}

	[Fact]
	public void DiceSubtractEachSidesShareFromOneDraw()
	{
		// Random.Next() returns values below int.MaxValue, so this is the largest draw it can
		// give.
		const int max = 2147483646;
		var random = new FixedRandom();
		var roller = new DiceRoller(random);
		// Weights 1 and 3 give a a quarter of the range: a draw of max/4 - 1 picks a, and max/4
		// already falls into b.
		var weighted = WeightedDice.Create(new[] { WeightedDiceSide.Create("a", 1), WeightedDiceSide.Create("b", 3) }, "none").ToDice();
		random.next = max / 4 - 1;
		Assert.Equal("a", roller.RollDice(weighted));
		random.next = max / 4;
		Assert.Equal("b", roller.RollDice(weighted));
		// probabilities under one leave the rest to the default
		random.next = max / 2;
		// x has 0.4 of the range, so a draw at half picks y; a side of weight 0 leaves the whole
		// range to the default "none".
		Assert.Equal("y", roller.RollDice(Dice.TwoSided("x", "y", 0.4)));
		Assert.Equal("none", roller.RollDice(WeightedDice.Create(new[] { WeightedDiceSide.Create("a", 0) }, "none").ToDice()));
		// rounding losses land on the last value
		random.next = max - 1;
		// Each of the three sides gets a rounded third, and the draw max - 1 still lands on the
		// last value, r.
		Assert.Equal("r", roller.RollDice(Dice.EqualProbability("p", "q", "r")));
		random.next = 0;
		// With probability 0, even the draw 0 is not below x's share, so y is picked.
		Assert.Equal("y", roller.RollTwoSidedDice("x", "y", 0));
		Assert.Throws<InvalidOperationException>(() => roller.RollEqualProbabilityDice(new int[0]));
	}

	[Fact]
	public void SchedulerRunsDueTasksOnUpdateFromACopy()
	{
		float now = 0;
		var scheduler = new GameObject("Scheduler").AddComponent<Scheduler>();
		// The clock is swapped for this lambda so the test sets time by hand.
		scheduler.time = () => now;
		var log = new List<string>();
		IScheduledTask later = null, second = null;
		scheduler.EnterWithDelay(1, () => log.Add("a"));
		later = scheduler.EnterWithAbsoluteTime(2, () => log.Add("later"));
		// A time already in the past runs on the first frame, but "inner", added during that pass,
		// waits until the next frame.
		scheduler.EnterWithAbsoluteTime(-5, () => { log.Add("past"); scheduler.EnterWithDelay(0, () => log.Add("inner")); });
		EngineHost.RunFrame();
		Assert.Equal(new[] { "past" }, log);
		now = 1;
		EngineHost.RunFrame();
		Assert.Equal(new[] { "past", "a", "inner" }, log);
		// Once cancelled, "later" never runs, even when time passes 2.
		later.Cancel();
		now = 5;
		// a due task cancelled earlier in the same pass still runs
		scheduler.EnterWithDelay(0, () => { log.Add("c"); second.Cancel(); });
		second = scheduler.EnterWithDelay(0, () => log.Add("d"));
		EngineHost.RunFrame();
		EngineHost.RunFrame();
		Assert.Equal(new[] { "past", "a", "inner", "c", "d" }, log);
		scheduler.EnterWithDelay(0, () => log.Add("e"));
		// CancelAll drops "e" before it is due.
		scheduler.CancelAll();
		EngineHost.RunFrame();
		Assert.Equal(5, log.Count);
		Destroy(scheduler);
	}

	[Fact]
	public void TimersPauseResumeAndClampAtZero()
	{
		float now = 0;
		// Elapsed time grows only while running: 0 to 3, stopped from 3 to 10, then running again
		// from 10 to 12, which gives 3 + 2 = 5.
		var up = new CountUpTimer(() => now);
		Assert.False(up.isRunning);
		up.Start();
		now = 3;
		up.Stop();
		now = 10;
		Assert.Equal(3, up.elapsed);
		up.Start();
		now = 12;
		Assert.Equal(5, up.elapsed);
		up.Restart();
		Assert.Equal(0, up.elapsed);

		// Started at 12 with 5 seconds, it reads 3 at 14; at 19 it would be -2 but clamps to 0 and
		// stops itself, and Restart(4) at 19 reads 3 at 20.
		var down = CountDownTimer.StartNew(5, () => now);
		now = 14;
		Assert.Equal(3, down.current);
		Assert.True(down.isRunning);
		now = 19;
		Assert.Equal(0, down.current);
		Assert.True(down.isZero);
		Assert.False(down.isRunning);
		down.Restart(4);
		now = 20;
		Assert.Equal(3, down.current);
		down.Stop();
		now = 30;
		Assert.Equal(3, down.current);
		Assert.False(down.isRunning);
		down.Start();
		now = 31;
		Assert.Equal(2, down.current);
	}

	[Fact]
	public void LazyPropertyComputesOnlyOnAReadAfterAChange()
	{
		var calls = 0;
		var changes = new Subject<Unit>();
		// Nothing is computed on construction; the first read computes, two changes in a row cause
		// only one recomputation, and it happens on the next read.
		var property = new LazyProperty<int>(() => ++calls, changes);
		Assert.Equal(0, calls);
		Assert.Equal(1, property.Value);
		Assert.Equal(1, property.Value);
		changes.OnNext(Unit.Default);
		changes.OnNext(Unit.Default);
		Assert.Equal(1, calls);
		Assert.Equal(2, property.Value);
		Assert.Equal(2, property.Value);
		Assert.Equal(2, calls);
	}
}
