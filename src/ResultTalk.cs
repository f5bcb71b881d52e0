/*
 * A result step that writes reward dialogue into manager.Talk in pages gated by taps. SubId 0
 * shows an empty box for up to 0.5 s and then two pages. Any other SubId shows two other pages.
 * Every wait ignores skip, and WaitTap(0) waits until a tap.
 */
using UnityEngine;
using System.Collections;

public class ResultTalk : ResultStateBase
{
	public int SubId;

	protected override IEnumerator OnStay()
	{
		if (SubId == 0)
		{
			manager.Talk.text = string.Empty;
			manager.Talk.enabled = true;

			yield return StartCoroutine(WaitTap(0.5f, true));

			manager.Talk.text = string.Format("{0}\n{1}\n", Localization.Get("Reward-1"), Localization.Get("Reward-2"));
			yield return StartCoroutine(WaitTap(0, true));

			manager.Talk.text = string.Format("{0}\n{1}\n", Localization.Get("Reward-3"), Localization.Get("Reward-4"));
			yield return StartCoroutine(WaitTap(0, true));
			
		}
		else
		{
			manager.Talk.text = string.Format("{0}\n{1}\n", Localization.Get("Reward-5"), Localization.Get("Reward-6"));
			yield return StartCoroutine(WaitTap(0, true));

			manager.Talk.text = string.Format("{0}\n{1}\n", Localization.Get("Reward-7"), Localization.Get("Reward-8"));
			// A 0.1 s timeout lets this last page end on its own shortly after it appears.
			yield return StartCoroutine(WaitTap(0.1f, true));
		}
	}
}
