using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : EngineTest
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

	[Fact]
	public void TapLevelsOnceAndHoldKeepsLevelling()
	{
		var row = new GameObject("LevelUPButton", typeof(RectTransform));
		var button = row.AddComponent<Button>();
		var press = row.AddComponent<UGuiLongPress>();
		int levels = 0, ups = 0;
		press.onLongPress.AddListener(() => levels++);
		press.onPressUp.AddListener(() => ups++);
		EngineHost.Frame();

		EngineHost.PointerDown(row);
		EngineHost.Frame();
		EngineHost.PointerUp(row);
		EngineHost.Run(0.7f);
		Assert.Equal(1, levels);
		Assert.Equal(1, ups);

		EngineHost.PointerDown(row);
		EngineHost.Run(1.2f);
		EngineHost.PointerUp(row);
		Assert.InRange(levels - 1, 4, 12);
		Assert.Equal(2, ups);

		// Without enough gold the button is not interactable and nothing levels.
		button.interactable = false;
		int before = levels;
		EngineHost.PointerDown(row);
		EngineHost.Run(0.8f);
		EngineHost.PointerUp(row);
		Assert.Equal(before, levels);
	}
}
