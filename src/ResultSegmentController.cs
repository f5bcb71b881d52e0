/*
 * Plays one step of the town result screen for a single reward category. On entering, it clears
 * its medal text. OnStay then shows the category's talk text, waits for a tap, prints a prefix,
 * waits again, appends the medal count from GameManager._townReward and plays a sound. The ALL
 * category uses its own prefix and sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultSegmentController : ResultStateBase
{
	[SerializeField]
    private ResultType rType;
	[SerializeField]
	private Text medalText;

    void Start()
    {
        // ResultInit is skipped once TownManager reports it finished, so segments that start later
        // do not repeat it.
        if (!Singleton<TownManager>.Instance.ResultInitEnd) {
            Singleton<TownManager>.Instance.ResultInit();
        }
    }

    protected override void OnEnter()
    {
        medalText.text = string.Empty;
        medalText.enabled = true;
    }

    protected override IEnumerator OnStay()
    {
        manager.Talk.text = GetTalkText();
        yield return StartCoroutine(WaitTap(0.5f));
        // Per-category rows end up reading like "x 12" and the total like "MEDAL = 12"; the number
        // is appended only after the next tap.
        medalText.text = (rType != ResultType.ALL) ? "x " : "MEDAL = ";
        yield return StartCoroutine(WaitTap(0.5f));
        medalText.text += GetMedalNum();
        if (rType != ResultType.ALL) {
            AudioManager.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            
        } else {
            AudioManager.getInstance().PlaySE(AudioManager.SEList.getCoin);
        }
        yield return StartCoroutine(WaitTap(0f));
    }

    private string GetMedalNum()
    {
        // Any exception while reading the reward data yields a placeholder string, so the
        // coroutine keeps going.
        try {
            TownReward res = GameManager._townReward;

            string medal;
            switch (rType) {
                case ResultType.ALLY:
                    medal = res.allyMonsterCount.ToString();
                    break;
                case ResultType.GOLD:
                    // Gold and the total medal count are already strings, while the other counts
                    // are integers converted here.
                    medal = res.getGold;
                    break;
                case ResultType.WEAPON:
                    medal = res.weaponCount.ToString();
                    break;
                case ResultType.STAGE:
                    medal = res.stageCount.ToString();
                    break;
                case ResultType.ALL:
                    medal = res.totalMedal.GetValue();
                    break;
                default:
                    medal = "--";
                    break;
            }

            return medal;
        } catch {
            return "---.--zz";
        }
    }

    private string GetTalkText()
    {
        string textGot = string.Empty;

        switch (rType) {
            case ResultType.ALLY:
                // Ally uses a single line; every other category joins two localized lines with a
                // newline.
                textGot = Localization.Get("Reward-18");
                break;
            case ResultType.GOLD:
                textGot = Localization.Get("Reward-9") + "\n"
                + Localization.Get("Reward-10");
                break;
            case ResultType.WEAPON:
                textGot = Localization.Get("Reward-11") + "\n"
                + Localization.Get("Reward-12");
                break;
            case ResultType.STAGE:
                textGot = Localization.Get("Reward-13") + "\n"
                + Localization.Get("Reward-14");
                break;
            case ResultType.ALL:
                textGot = Localization.Get("Reward-15") + "\n"
                + Localization.Get("Reward-16");
                break;
            default:
                textGot = string.Empty;
                break;
        }

        return textGot;
    }
}
