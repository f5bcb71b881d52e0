using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scales this object's localScale from from to to.
/// </summary>
public class TweenScale3D : uTools.uTweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		transform.localScale = from + (to - from) * _factor;
	}

	public static TweenScale3D Begin(GameObject go, Vector3 from, Vector3 to, float duration)
	{
		TweenScale3D comp = Begin<TweenScale3D>(go, duration);
		comp.from = from;
		comp.to = to;
		return comp;
	}

	public static TweenScale3D Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay, UnityEvent onFinished)
	{
		TweenScale3D comp = Begin(go, from, to, duration);
		comp.delay = delay;
		comp.onFinished = onFinished;
		return comp;
	}
}
