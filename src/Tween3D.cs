using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The part TweenScale3D and TweenPosition3D share: a Vector3 eased from from to to, and Begin.
/// </summary>
public abstract class Tween3D<T> : uTools.uTweener where T : Tween3D<T>
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		Apply(from + (to - from) * _factor);
	}

	protected abstract void Apply(Vector3 value);

	public static T Begin(GameObject go, Vector3 from, Vector3 to, float duration)
	{
		T comp = Begin<T>(go, duration);
		comp.from = from;
		comp.to = to;
		return comp;
	}

	public static T Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay, UnityEvent onFinished)
	{
		T comp = Begin(go, from, to, duration);
		comp.delay = delay;
		comp.onFinished = onFinished;
		return comp;
	}
}
