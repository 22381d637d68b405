/*
 * An asset that evaluates the easing curve picked by its serialized type field, resolved again on
 * each call.
 */
using UnityEngine;


public class EasingCurveAsset : ScriptableObject, IEasingCurve
{
	public EasingCurveType type;


	public virtual IEasingCurve easingCurve
	{
		get { return type.ToEasingCurve(); }
	}


	public float GetValue(float t)
	{
		return easingCurve.GetValue(t);
	}
}
