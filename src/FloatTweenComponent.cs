/// <summary>
/// Hands its serialized float from and to values, boxed, to the base tween.
/// </summary>
public class FloatTweenComponent : TweenComponent
{
	public float from,to;
	protected override void GetFromTo(out object from, out object to)
	{
		from = this.from;
		to = this.to;
	}
}
