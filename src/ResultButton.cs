/*
 * After 0.3 s of scaled time, sets the localized battle prompt and shows Target, and then the step
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultButton : ResultStateBase
{
	public GameObject Target;
	public Text text;

	protected override IEnumerator OnStay()
	{
		yield return new WaitForSeconds(0.3f);
		text.text = Localization.Get("Goto_Battle_Text");
		Target.SetActive(true);
	}
}
