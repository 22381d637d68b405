/*
 * Maps a normalized progress t to an eased value, and the shared instances map 0 to 0 and 1 to 1.
 * Each class implements IEasingCurve.GetValue by forwarding to a private static formula.
 * Parameterized curves keep their constants in fields set by the constructor, and the curves used
 * by the enum have a shared static instance with default constants. The Power classes nest
 * Quadratic to Quintic variants that call the outer formula with a fixed exponent.
 * EasingCurveTypeExtensions.ToEasingCurve turns an enum value into one of those shared instances,
 * and it throws for any value it does not list.
 */
using UnityEngine;


public class BackIn : IEasingCurve
{
	/// <summary>
	/// Overshoot strength: the larger it is, the further the curve dips below 0 before it rises to
	/// 1.
	/// </summary>
	float _amount;
	public BackIn(float amount)
	{
		_amount = amount;
	}

	public static readonly BackIn instance = new BackIn(1.7f);
	public float GetValue(float t)
	{
		return Function(t, _amount);
	}
	static float Function(float t, float amount)
	{
		// Equals (a+1)t³ - a·t², which is negative while t < a/(a+1); with a = 1.7, t = 0.5 gives
		// (1.35 - 1.7)·0.25 = -0.0875, and t = 1 gives exactly 1.
		return ((amount + 1) * t - amount) * t * t;
	}
}


public class BackInOut : IEasingCurve
{
	float _amount;
	public BackInOut(float amount)
	{
		_amount = amount;
	}

	public static readonly BackInOut instance = new BackInOut(1.7f);
	public float GetValue(float t)
	{
		return Function(t, _amount);
	}
	static float Function(float t, float amount)
	{
		// The amount is scaled before use, so the default 1.7 acts as 1.7·1.525 ≈ 2.59 in both
		// halves.
		amount *= 1.525f;
		// Doubling t runs a back-in shape over the first half; the second half is shifted by -2
		// into a mirrored back-out. Both are halved and meet at 0.5: t = 0.5 becomes -1 there,
		// giving ((-a-1)+a+2)·0.5 = 0.5.
		t *= 2;
		if (t < 1) {
			return ((amount + 1) * t - amount) * t * t * 0.5f;
		}
		t -= 2;
		return (((amount + 1) * t + amount) * t * t + 2) * 0.5f;
	}
}


public class BackOut : IEasingCurve
{
	float _amount;
	public BackOut(float amount)
	{
		_amount = amount;
	}

	public static readonly BackOut instance = new BackOut(1.7f);
	public float GetValue(float t)
	{
		return Function(t, _amount);
	}
	static float Function(float t, float amount)
	{
		// Shifting t to t-1 mirrors BackIn: t = 0 gives 0, t = 1 gives 1, and with a = 1.7, t =
		// 0.5 gives 0.35·0.25 + 1 = 1.0875, which overshoots above 1.
		t--;
		return ((amount + 1) * t + amount) * t * t + 1;
	}
}


public class ElasticOut : IEasingCurve
{
	float _amplitude, _period;
	public ElasticOut(float amplitude, float period)
	{
		_amplitude = amplitude;
		_period = period;
	}

	public static readonly ElasticOut instance = new ElasticOut(1f, 0.3f);
	public float GetValue(float t)
	{
		return GetValue(t, _amplitude, _period);
	}
	static float GetValue(float t, float amplitude, float period)
	{
		// The endpoints are pinned to exactly 0 and 1 instead of being left to the decaying sine.
		if (t == 0) {
			return 0;
		}
		if (t == 1) {
			return 1;
		}
		// Phase offset. With amplitude 1 and period 0.3, Asin(1) = π/2 gives a = 0.075, which puts
		// the sine at -1 when t = 0. Asin has no real result when |amplitude| < 1.
		var a = period / (Mathf.PI * 2) * Mathf.Asin(1 / amplitude);
		// The factor 2^(-10t) damps the wobble around 1: at t = 0.5 it is 1/32, so the deviation
		// there is at most amplitude/32.
		return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - a) * (Mathf.PI * 2) / period) * amplitude + 1;
	}
}


public class Linear : IEasingCurve
{
	public static readonly Linear instance = new Linear();
	public float GetValue(float t)
	{
		return t;
	}
}


public class PowerIn : IEasingCurve
{
	float _power;
	public PowerIn(float power)
	{
		_power = power;
	}

	public float GetValue(float t)
	{
		return Function(t, _power);
	}
	static float Function(float t, float power)
	{
		// For example, power 2 at t = 0.5 gives 0.25.
		return Mathf.Pow(t, power);
	}

	/// <summary>
	/// Nested classes may call the outer private Function. Each one holds the shared instance that
	/// ToEasingCurve hands out.
	/// </summary>
	public class Quadratic : IEasingCurve
	{
		public static readonly PowerIn.Quadratic instance = new PowerIn.Quadratic();
		public float GetValue(float t)
		{
			return PowerIn.Function(t, 2f);
		}
	}

	public class Cubic : IEasingCurve
	{
		public static readonly PowerIn.Cubic instance = new PowerIn.Cubic();
		public float GetValue(float t)
		{
			return PowerIn.Function(t, 3f);
		}
	}

	public class Quartic : IEasingCurve
	{
		public static readonly PowerIn.Quartic instance = new PowerIn.Quartic();
		public float GetValue(float t)
		{
			return PowerIn.Function(t, 4f);
		}
	}

	public class Quintic : IEasingCurve
	{
		public static readonly PowerIn.Quintic instance = new PowerIn.Quintic();
		public float GetValue(float t)
		{
			return PowerIn.Function(t, 5f);
		}
	}
}


public class PowerInOut : IEasingCurve
{
	float _power;
	public PowerInOut(float power)
	{
		_power = power;
	}

	public float GetValue(float t)
	{
		return Function(t, _power);
	}
	static float Function(float t, float power)
	{
		// With t doubled, the first half is t^power/2, so power 2 at t = 0.25 gives 0.125. The
		// second half is its mirror, 1 - (2-t)^power/2, so t = 0.75 gives 0.875.
		t *= 2;
		if (t < 1) {
			return Mathf.Pow(t, power) * 0.5f;
		}
		// Abs changes the result only when 2-t < 0, that is for an input t above 1 with an odd
		// integer power, where it keeps the subtracted term positive.
		return 1 - Mathf.Abs(Mathf.Pow(2 - t, power)) * 0.5f;
	}

	public class Quadratic : IEasingCurve
	{
		public static readonly PowerInOut.Quadratic instance = new PowerInOut.Quadratic();
		public float GetValue(float t)
		{
			return PowerInOut.Function(t, 2f);
		}
	}

	public class Cubic : IEasingCurve
	{
		public static readonly PowerInOut.Cubic instance = new PowerInOut.Cubic();
		public float GetValue(float t)
		{
			return PowerInOut.Function(t, 3f);
		}
	}

	public class Quartic : IEasingCurve
	{
		public static readonly PowerInOut.Quartic instance = new PowerInOut.Quartic();
		public float GetValue(float t)
		{
			return PowerInOut.Function(t, 4f);
		}
	}

	public class Quintic : IEasingCurve
	{
		public static readonly PowerInOut.Quintic instance = new PowerInOut.Quintic();
		public float GetValue(float t)
		{
			return PowerInOut.Function(t, 5f);
		}
	}
}


public class PowerOut : IEasingCurve
{
	float _power;
	public PowerOut(float power)
	{
		_power = power;
	}

	public float GetValue(float t)
	{
		return Function(t, _power);
	}
	static float Function(float t, float power)
	{
		// Mirror of PowerIn: power 2 at t = 0.5 gives 1 - 0.25 = 0.75.
		return 1 - Mathf.Pow(1 - t, power);
	}

	public class Quadratic : IEasingCurve
	{
		public static readonly PowerOut.Quadratic instance = new PowerOut.Quadratic();
		public float GetValue(float t)
		{
			return PowerOut.Function(t, 2f);
		}
	}

	public class Cubic : IEasingCurve
	{
		public static readonly PowerOut.Cubic instance = new PowerOut.Cubic();
		public float GetValue(float t)
		{
			return PowerOut.Function(t, 3f);
		}
	}

	public class Quartic : IEasingCurve
	{
		public static readonly PowerOut.Quartic instance = new PowerOut.Quartic();
		public float GetValue(float t)
		{
			return PowerOut.Function(t, 4f);
		}
	}

	public class Quintic : IEasingCurve
	{
		public static readonly PowerOut.Quintic instance = new PowerOut.Quintic();
		public float GetValue(float t)
		{
			return PowerOut.Function(t, 5f);
		}
	}
}


public class SinusoidalIn : IEasingCurve
{
	public static readonly SinusoidalIn instance = new SinusoidalIn();
	public float GetValue(float t)
	{
		return Function(t);
	}
	static float Function(float t)
	{
		// Rises slowly at first: t = 0.5 gives 1 - cos(π/4) ≈ 0.29.
		return 1 - Mathf.Cos(Mathf.PI * 0.5f * t);
	}
}


public class SinusoidalInOut : IEasingCurve
{
	public static readonly SinusoidalInOut instance = new SinusoidalInOut();
	public float GetValue(float t)
	{
		return Function(t);
	}
	static float Function(float t)
	{
		// Half a cosine period rescaled to 0..1: t = 0.5 gives (0 - 1)·-0.5 = 0.5.
		return (Mathf.Cos(t * Mathf.PI) - 1) * -0.5f;
	}
}


public class SinusoidalOut : IEasingCurve
{
	public static readonly SinusoidalOut instance = new SinusoidalOut();
	public float GetValue(float t)
	{
		return Function(t);
	}
	static float Function(float t)
	{
		// A quarter sine wave: it starts steep and flattens at t = 1, where it gives exactly 1.
		return Mathf.Sin(Mathf.PI * 0.5f * t);
	}
}


public static class EasingCurveTypeExtensions
{
	/// <summary>
	/// The same shared object is returned to every caller with a given type, and none of these
	/// curve classes changes its fields after construction. Any value not listed, such as an
	/// integer cast to the enum, throws InvalidOperationException.
	/// </summary>
	public static IEasingCurve ToEasingCurve(this EasingCurveType type)
	{
		switch (type) {
			case EasingCurveType.Linear:
				return Linear.instance;

			case EasingCurveType.QuadraticIn:
				return PowerIn.Quadratic.instance;

			case EasingCurveType.QuadraticOut:
				return PowerOut.Quadratic.instance;

			case EasingCurveType.QuadraticInOut:
				return PowerInOut.Quadratic.instance;

			case EasingCurveType.CubicIn:
				return PowerIn.Cubic.instance;

			case EasingCurveType.CubicOut:
				return PowerOut.Cubic.instance;

			case EasingCurveType.CubicInOut:
				return PowerInOut.Cubic.instance;

			case EasingCurveType.QuarticIn:
				return PowerIn.Quartic.instance;

			case EasingCurveType.QuarticOut:
				return PowerOut.Quartic.instance;

			case EasingCurveType.QuarticInOut:
				return PowerInOut.Quartic.instance;

			case EasingCurveType.QuinticIn:
				return PowerIn.Quintic.instance;

			case EasingCurveType.QuinticOut:
				return PowerOut.Quintic.instance;

			case EasingCurveType.QuinticInOut:
				return PowerInOut.Quintic.instance;

			case EasingCurveType.BackIn:
				return BackIn.instance;

			case EasingCurveType.BackOut:
				return BackOut.instance;

			case EasingCurveType.BackInOut:
				return BackInOut.instance;

			case EasingCurveType.SinusoidalIn:
				return SinusoidalIn.instance;

			case EasingCurveType.SinusoidalOut:
				return SinusoidalOut.instance;

			case EasingCurveType.SinusoidalInOut:
				return SinusoidalInOut.instance;

			case EasingCurveType.ElasticOut:
				return ElasticOut.instance;

			default:
				throw new System.InvalidOperationException();
		}
	}
}
