/*
 * Shows one player skill's button, icon and cooldown timer each frame, and plays its activation
 * sequence. Play checks whether the skill may fire, then starts a coroutine. The coroutine waits
 * on a static flag shared by all instances, so only one skill's fade effect runs at a time. After
 * the fade, it calls GameManager.PlayerSkillAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillController : MonoBehaviour
{
    [SerializeField]
    private int Id;
    [SerializeField]
    private UnityEngine.UI.Button button;
    [SerializeField]
    private UnityEngine.UI.Image image;
    [SerializeField]
    private UnityEngine.UI.Text CoolDownTimeText;
    [SerializeField]
    private uTools.uTweenAlpha utAlpha;

    private SkillManager manager;
    private SkillStatus status;
    /// <summary>
    /// Shared across every SkillController. It is true while any instance's effect sequence runs,
    /// and each Awake resets it to false.
    /// </summary>
    private static bool isPlaying;
    /// <summary>
    /// Per-instance guard that is true from an accepted Play until its coroutine finishes. It
    /// blocks repeat triggers while a skill waits in the queue.
    /// </summary>
    private bool isEffect;

    void Awake()
    {
        isPlaying = false;
    }

    void Start()
    {
        manager = Singleton<SkillManager>.Instance;
        // Id is 1-based, so Id 1 reads list element 0.
        status = GameManager._playerSkillStatus._playerSkillDataList[Id - 1];
        // Update is called directly so the button state is correct before the first frame.
        Update();
    }

    void Update()
    {

        image.enabled = status._isUnlock;
        
        CoolDownTimeText.enabled = status._isUnlock;


        if (status._isUnlock)
        {

            button.interactable = status._isUnlock && (status._currentCoolDownTime <= 0) && (status._currentActiveTime <= 0) && !isEffect;
            CoolDownTimeText.enabled = (status._currentCoolDownTime > 0);

           


            if (CoolDownTimeText.enabled)
            {
                // The value is truncated to whole seconds and split into minutes and seconds. For
                // example, 125.7 gives 125, shown as "02:05".
                string m = ((int)status._currentCoolDownTime / 60).ToString("00");
                string s = ((int)status._currentCoolDownTime % 60).ToString("00");
                CoolDownTimeText.text = string.Format("{0}:{1}", m, s);
            }

            if (status._currentActiveTime <= 0)
            {

                // When the active time ends, the alpha tween is stopped and the image is reset to
                // opaque white, so it does not stay at a mid-fade alpha.
                if (utAlpha.enabled)
                {
                    utAlpha.enabled = false;

                    image.color = new Color(1, 1, 1, 1);
                }
            }
            else
            {
                utAlpha.enabled = true;
            }

        }
    }

    public void OnClick()
    {
        Play();
    }

    /// <summary>
    /// Returns true only if the effect sequence was started. With isTreasure, the unlock and
    /// cooldown checks are skipped, but an active skill or a pending effect still refuses.
    /// </summary>
    public bool Play(bool isTreasure = false)
    {
        if (!isTreasure)
        {
            if (!status._isUnlock || status._currentCoolDownTime > 0 || status._currentActiveTime > 0)
            {
                return false;
            }
        }
        else
        {
            if (status._currentActiveTime > 0)
            {
                return false;
            }
        }


        if (isEffect)
        {
            return false;
        }

        isEffect = true;
        button.interactable = false;
        StartCoroutine(PlayCoroutine(isTreasure));
        return true;
    }

    private IEnumerator PlayCoroutine(bool isTreasure)
    {
        while (isPlaying) yield return null;
        AudioManager.getInstance().PlaySE(AudioManager.SEList.Skill);

        isPlaying = true;
        manager.SetSkillEffect(Id);
        var ef = manager.Effecter;
        ef.alpha = 0f;
        // The effecter fades from 0 to 1 over about 0.5 seconds of scaled time, stays visible for
        // 0.5 seconds, and is then hidden. After a further 0.1 seconds the skill action fires.
        while (ef.alpha < 1)
        {
            ef.alpha += Time.deltaTime / 0.5f;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        ef.alpha = 0;
        yield return new WaitForSeconds(0.1f);

        // SKILLTYPE is cast from Id - 1, so Id 1 maps to the enum's first value.
        GameManager.getInstance().PlayerSkillAction((PlayerSkillDataMaster.SKILLTYPE)(Id - 1), isTreasure);
        Debug.Log(string.Format("スキル発動 {0} cooltime = {1}", status._name, status._currentCoolDownTime));

        // Both flags are cleared only after the skill action, which releases the next queued skill
        // and this button.
        isPlaying = false;
        isEffect = false;
    }

}
