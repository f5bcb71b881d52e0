/*
 * Tweens a bare object with TweenPosition3D: after one frame onFinished has not fired, and after
 * 0.6 s the object is at Vector3.zero and onFinished has fired once.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TweenTests : EngineTest
{
	[Fact]
	public void TweenRunsToItsEndAndCallsOnFinished()
	{
		var go = new GameObject("Monster");
		int finished = 0;
		var onFinished = new UnityEvent();
		onFinished.AddListener(() => finished++);
		TweenPosition3D.Begin(go, new Vector3(0, 5, 0), Vector3.zero, 0.2f, 0.1f, onFinished);
		EngineHost.Frame();
		Assert.Equal(0, finished);

		EngineHost.Run(0.6f);
		Assert.Equal(Vector3.zero, go.transform.localPosition);
		Assert.Equal(1, finished);
	}
}
