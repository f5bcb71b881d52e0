using UnityEngine;

/// <summary>
/// Scales this object's localScale from from to to.
/// </summary>
public class TweenScale3D : Tween3D<TweenScale3D>
{
	protected override void Apply(Vector3 value)
	{
		transform.localScale = value;
	}
}
