using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Moves this object's localPosition from from to to.
/// </summary>
public class TweenPosition3D : uTools.uTweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		transform.localPosition = from + (to - from) * _factor;
	}

	public static TweenPosition3D Begin(GameObject go, Vector3 from, Vector3 to, float duration)
	{
		TweenPosition3D comp = Begin<TweenPosition3D>(go, duration);
		comp.from = from;
		comp.to = to;
		return comp;
	}

	public static TweenPosition3D Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay, UnityEvent onFinished)
	{
		TweenPosition3D comp = Begin(go, from, to, duration);
		comp.delay = delay;
		comp.onFinished = onFinished;
		return comp;
	}
}
