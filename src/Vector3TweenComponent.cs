/*
 * A TweenComponent whose endpoints are two inspector Vector3 fields, both zero by default, handed
 * to the base class as boxed objects through GetFromTo.
 */
using UnityEngine;

public class Vector3TweenComponent : TweenComponent
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void GetFromTo(out object from, out object to)
    {
        from = this.from;
        to = this.to;
    }
}
