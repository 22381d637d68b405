/// <summary>
/// Maps normalized time to eased progress.
/// </summary>
public interface IEasingCurve
{
	float GetValue(float t);
}


/// <summary>
/// The easing curves EasingCurveTypeExtensions.ToEasingCurve knows.
/// </summary>
public enum EasingCurveType
{
	Linear,
	QuadraticIn,
	QuadraticOut,
	QuadraticInOut,
	CubicIn,
	CubicOut,
	CubicInOut,
	QuarticIn,
	QuarticOut,
	QuarticInOut,
	QuinticIn,
	QuinticOut,
	QuinticInOut,
	BackIn,
	BackOut,
	BackInOut,
	SinusoidalIn,
	SinusoidalOut,
	SinusoidalInOut,
	ElasticOut,
}
