namespace uTools
{
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of this object's Graphic (Image, Text...) or, without one, its CanvasGroup.
/// </summary>
public class uTweenAlpha : uTweener
{
	public float from = 1f;
	public float to = 0f;

	private Graphic mGraphic;
	private CanvasGroup mCanvasGroup;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		float alpha = from + (to - from) * _factor;
		if (mGraphic == null && mCanvasGroup == null)
		{
			mGraphic = GetComponent<Graphic>();
			if (mGraphic == null) mCanvasGroup = GetComponent<CanvasGroup>();
		}

		if (mGraphic != null)
		{
			Color c = mGraphic.color;
			c.a = alpha;
			mGraphic.color = c;
		}
		else if (mCanvasGroup != null)
		{
			mCanvasGroup.alpha = alpha;
		}
	}
}
}
