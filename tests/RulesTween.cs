// Rules of RxTween (run on frames), the easing curves and the curves the tweens move along.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTween
{
	[Fact]
	public void RxTweenEasesTimeEndsExactlyOnTheLoopCountAndCanBeStopped()
	{
		EngineHost.LogToConsole = false;
		float now = 0;
		var values = new List<float>();
		var completed = 0;
		new RxTween(values.Add).SetTimeFunction(() => now).SetDuration(2).SetEasingCurve(EasingCurveType.QuadraticIn).AddOnCompleted(() => completed++);
		EngineHost.RunFrames(5);
		Assert.Equal(0f, values.Last());
		now = 1;
		EngineHost.RunFrame();
		Assert.Equal(0.25f, values.Last());
		// the frame past the end gives the curve's end, not the curve at 1.25
		now = 2.5f;
		EngineHost.RunFrames(5);
		Assert.Equal(1f, values.Last());
		Assert.Equal(1, completed);

		// time is not wrapped per loop; the phase shift is added to it
		values.Clear();
		new RxTween(values.Add).SetTimeFunction(() => now).SetLoopCount(1.5f).SetPhaseShift(0.25f);
		EngineHost.RunFrames(5);
		Assert.Equal(0.25f, values.Last());
		now = 3.5f;
		EngineHost.RunFrame();
		Assert.Equal(1.25f, values.Last());
		now = 9;
		EngineHost.RunFrames(5);
		Assert.Equal(1.5f, values.Last());

		// a cancel function stops it without completing; disposing before the delay stops it all
		values.Clear();
		var cancel = false;
		new RxTween(values.Add).SetTimeFunction(() => now).AddCancelFunction(() => cancel).AddOnCompleted(() => completed++);
		EngineHost.RunFrames(5);
		cancel = true;
		var count = values.Count;
		now = 20;
		EngineHost.RunFrames(5);
		Assert.Equal(count, values.Count);
		Assert.Equal(1, completed);
		var disposed = new RxTween(values.Add);
		disposed.Dispose();
		Assert.Throws<ArgumentOutOfRangeException>(() => disposed.duration = 0);
		EngineHost.RunFrames(5);
		Assert.Equal(count, values.Count);
	}

	[Fact]
	public void EasingCurvesMatchTheirTypes()
	{
		float[] half = { .5f, .25f, .75f, .5f, .125f, .875f, .5f, .0625f, .9375f, .5f, .03125f, .96875f, .5f, -.0875f, 1.0875f, .5f, .2929f, .7071f, .5f, 1.0156f };
		foreach (EasingCurveType type in Enum.GetValues(typeof(EasingCurveType)))
		{
			var curve = type.ToEasingCurve();
			Assert.Equal(0f, curve.GetValue(0), 3);
			Assert.Equal(1f, curve.GetValue(1), 3);
			Assert.Equal(half[(int)type], curve.GetValue(0.5f), 2);
		}
		// the first halves of the in-out curves
		Assert.Equal(0.125f, EasingCurveType.QuadraticInOut.ToEasingCurve().GetValue(0.25f), 2);
		Assert.Equal(-0.0995f, EasingCurveType.BackInOut.ToEasingCurve().GetValue(0.25f), 2);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	[Fact]
	public void PathCurvesLiftAndBounce()
	{
		Near(new Vector3(1, 1.5f, 0), new ParabolicCurve(Vector3.zero, new Vector3(4, 0, 0), 2).GetPoint(0.25f));
		// bounces of b = 0.5, three of them: 4/7, 2/7, 1/7 of the way, each in a third of the time
		var bounce = new BounceCurve(new Vector3(0, 1, 0), new Vector3(7, 0, 0), 1, 3, 0.5f);
		Near(new Vector3(2, 1.5f, 0), bounce.GetPoint(1 / 6f));
		Near(new Vector3(5, 0.5f, 0), bounce.GetPoint(0.5f));
	}
}
