/*
 * A result step that, on entry, shows the sprite selected by rType with empty text and hides both
 * again on exit. OnStay waits a single frame, so the step hands over to the next one almost at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ResultSegmentAnimation : ResultStateBase
{
	public ResultType rType;
	public List<Sprite> sprites;

	Text text;
	Image image;

	private void Start()
	{
		image = GetComponent<Image>();
		text = GetComponentInChildren<Text>();

		image.enabled = false;
		text.enabled = false;
	}

	protected override void OnEnter()
	{
		// The integer value of rType is used as the index, so sprites needs an entry for each
		// value that is used.
		image.sprite = sprites[(int)rType];
		text.text = string.Empty;
		image.enabled = true;
		text.enabled = true;
	}

	protected override IEnumerator OnStay()
	{
		yield return null;
	}

	protected override void OnExit()
	{
		image.enabled = false;
		text.enabled = false;
	}
}
