using UnityEngine;

/// <summary>
/// Moves this object's localPosition from from to to.
/// </summary>
public class TweenPosition3D : Tween3D<TweenPosition3D>
{
	protected override void Apply(Vector3 value)
	{
		transform.localPosition = value;
	}
}
