namespace uTools
{
using UnityEngine;

/// <summary>
/// Moves this object's localPosition from from to to.
/// </summary>
public class uTweenPosition : uTweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		transform.localPosition = from + (to - from) * _factor;
	}
}
}
