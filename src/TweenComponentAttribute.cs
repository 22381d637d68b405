/*
 * Attributes that carry a display name. The Float and Color subclasses only pass the name on, so
 * they differ by type alone.
 */
using System;


public class TweenComponentAttribute : Attribute
{
	public TweenComponentAttribute(string displayName)
	{
		_displayName = displayName;
	}


	public string displayName
	{
		get { return _displayName; }
	}


	string _displayName;
}


public class FloatTweenComponentAttribute : TweenComponentAttribute
{
	public FloatTweenComponentAttribute(string displayName)
	: base(displayName)
	{
	}
}


public class ColorTweenComponentAttribute : TweenComponentAttribute
{
	public ColorTweenComponentAttribute(string displayName)
	: base(displayName)
	{
	}
}
