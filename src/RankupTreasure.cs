/*
 * Runs the rank-up popup for a treasure box. The box starts at rank 6, and each watched Chartboost
 * interstitial lowers it by a drawn number of ranks, with explosion effects, until rank 1 or until
 * a draw skips the offer. When the player declines, a draw skips or the ad fails, RankUpEnd draws
 * a reward rank from the table row for the current rank and passes both to the box through
 * SetRankupInfo. Ad events arrive through static Chartboost callbacks that are subscribed in Start
 * and removed in OnDestroy; isPlaying tells the box's coroutine whether the popup is still open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RankupTreasure : MonoBehaviour
{
    public bool isPlaying;
    [SerializeField]
    private GameObject PopupPanel;
    [SerializeField]
    private Button YesButton, NoButton;
    [SerializeField]
    private Text PopText;
    [SerializeField]
    private ConstGameDataObject ConstData;
    [SerializeField]
    private List<Sprite> RankSprites;
    /// <summary>
    /// Static, so it is loaded from ConstData once and shared by all instances; its keys are rank
    /// steps 0 to 2.
    /// </summary>
    private static Dictionary<int, int> DicRankUP;

    /// <summary>
    /// Row r-1 holds the values for treasure rank r, one per reward rank 1 to 5; the rank 1 row has
    /// only its last entry non-zero.
    /// </summary>
    private static List<List<int>> RewardList = new List<List<int>>()
    {
        new List<int> { 0, 0, 0 , 0, 100 },
        new List<int> { 0, 0 , 20 , 60 , 20 },
        new List<int> { 0, 40 , 50 , 7 , 3 },
        new List<int> { 10, 55 , 30 , 3 , 2 },
        new List<int> { 25, 50,  22 , 2 , 1 },
        new List<int> { 50, 35,  14 , 1 , 0 },
    };

    /// <summary>
    /// treasureRank runs from 6 down to 1, with lower meaning further ranked up; rankUpSteps holds
    /// the latest draw.
    /// </summary>
    private int treasureRank,rankUpSteps;

    private FlyingTreasureBox treasureBox;

    void OnDestroy()
    {
        // The Chartboost events are static, so the handlers must be removed before this object
        // goes away.
        SetChartboostEvents(false);
    }

    /// <summary>
    /// Audio volumes saved while an ad plays and restored when it closes.
    /// </summary>
    float prevBgmVolume;
    float prevSeVolume;

    void Start()
    {
        SetChartboostEvents(true);
        if (DicRankUP == null)
        {
            DicRankUP = new Dictionary<int, int>();
            DicRankUP.Add(0, (int)ConstData.getData("FTRU0"));
            DicRankUP.Add(1, (int)ConstData.getData("FTRU1"));
            DicRankUP.Add(2, (int)ConstData.getData("FTRU2"));
        }

        if (RewardList == null)
        {
            RewardList = new List<List<int>>();
            for (int i = 1; i <= 6; i++)
            {
                List<int> list = new List<int>();
                for (int j = 1; j <= 5; j++)
                {

                    list.Add((int)ConstData.getData("TN" + i + j));
                }
                RewardList.Add(list);
            }
        }
    }

    public void LotStart(FlyingTreasureBox box)
    {
        treasureRank = 6;
        rankUpSteps = 0;
        treasureBox = box;
        // The sprite index is the rank minus one, so rank 6 shows the sixth sprite.
        treasureBox.image.sprite = RankSprites[treasureRank - 1];
        PopText.text = Localization.Get("F-1") + "\n" + Localization.Get("F-2");
        RankupLot();
    }

    public void RankupLot()
    {
        // rankUpSteps is how many ranks the next ad would raise the box, 0 to 2 by key. At 0, or once
        // rank 1 is reached, the popup is skipped and the reward is drawn straight away.
        rankUpSteps = Lottery.Lot(DicRankUP);
        bool hasInterstitial = ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default);
        Singleton<DebugText>.Instance.SetText("cash : " + hasInterstitial.ToString());
        bool isShow = rankUpSteps > 0 && treasureRank > 1 && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default);
        if (isShow && hasInterstitial)
        {
            this.PopupPanel.SetActive(true);
            isPlaying = true;

        }
        else
        {
            RankUpEnd();
        }


    }

    public void OnYesButton()
    {
        // The buttons stay disabled until the ad closes.
        YesButton.interactable = false;
        NoButton.interactable = false;
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.btn);
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
    }

    public void OnNoButton()
    {
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.btn);
        RankUpEnd();
    }

    private void RankUpEnd()
    {
        this.PopupPanel.SetActive(false);
        isPlaying = false;
        // The drawn index plus one gives the reward rank; for example, index 2 gives reward 3,
        // which needs 5 taps.
        int reward = Lottery.Lot(RewardList[treasureRank - 1]) + 1;
        treasureBox.SetRankupInfo(reward, treasureRank);
    }

    void OnVideoViewEndCallback()
    {


        // Draws again after each ad; if the popup stays open the follow-up text is shown,
        // otherwise RankupLot has already ended the lottery.
        RankupLot();
        if (isPlaying)
        {
            PopText.text = Localization.Get("F-3") + "\n" + Localization.Get("F-4") + "\n" + Localization.Get("F-5");
        }
    }


    /// <summary>
    /// Returning true lets the ad show, and both volumes stay at zero until didCloseInterstitial
    /// restores them.
    /// </summary>
    bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        Singleton<DebugText>.Instance.SetText("*** call should Disp ***");
        YesButton.interactable = false;
        NoButton.interactable = false;
        prevBgmVolume = SingletonMonoBehaviour<AudioManager>.getInstance().bgmVolume;
        prevSeVolume = SingletonMonoBehaviour<AudioManager>.getInstance().seVolume;
        SingletonMonoBehaviour<AudioManager>.getInstance().bgmVolume = 0.0f;
        SingletonMonoBehaviour<AudioManager>.getInstance().seVolume = 0.0f;
        return true;
    }

    void didCloseInterstitial(ChartboostSDK.CBLocation location)
    {

        Singleton<DebugText>.Instance.SetText("*** call close Disp ***");
        YesButton.interactable = true;
        NoButton.interactable = true;
        SingletonMonoBehaviour<AudioManager>.getInstance().bgmVolume = prevBgmVolume;
        SingletonMonoBehaviour<AudioManager>.getInstance().seVolume = prevSeVolume;
        StartCoroutine(ExplosionEffect());

    }

    IEnumerator ExplosionEffect()
    {
        this.PopupPanel.SetActive(false);
        yield return null;
        // Lowers the rank once per drawn step; from rank 6 with 2 steps the box ends at rank 4,
        // and reaching rank 1 stops the loop early.
        int stepsDone = 0;
        while (stepsDone < rankUpSteps)
        {
            treasureBox.anim.enabled = true;
            treasureBox.anim.Rebind();
            treasureBox.anim.Play("Vibration");
            yield return new WaitForSeconds(0.5f);
            treasureBox.anim.Rebind();
            treasureBox.anim.enabled = false;
            // Resets the rotation by hand once the animator is off.
            treasureBox.rectTrans.localRotation = Quaternion.identity;
            yield return new WaitForSeconds(0.1f);

            FlyingTreasureManager manager = Singleton<FlyingTreasureManager>.Instance;
            GameObject obj = Instantiate(manager.PrefExprosion);
            obj.transform.SetParent(manager.EffectParent);
            Vector3 pos = treasureBox.rectTrans.position;
            pos.z = 10.0f;
            pos = Singleton<CameraManager>.Instance.EffectCamera.ScreenToWorldPoint(pos);
            obj.transform.position = pos;
            // The box stays hidden for 0.3 s while the explosion plays, then reappears with the
            // next rank's sprite.
            treasureBox.image.enabled = false;
            Destroy(obj, 1.0f);
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.exp);
            yield return new WaitForSeconds(0.3f);
            treasureRank--;
            if (treasureRank < 1)
            {
                treasureRank = 1;
            }
            treasureBox.image.sprite = RankSprites[treasureRank - 1];
            treasureBox.image.enabled = true;
            if (treasureRank <= 1)
            {
                break;
            }
            yield return new WaitForSeconds(0.2f);
            stepsDone++;
        }
        // The popup is reopened before the redraw, and RankupLot closes it again if no further
        // offer is made.
        this.PopupPanel.SetActive(true);
        YesButton.interactable = true;
        NoButton.interactable = true;
        OnVideoViewEndCallback();
    }

    void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Singleton<DebugText>.Instance.SetText("*** call faild Disp *** " + error.ToString());
        // NoAdFound only requests another cache and leaves the popup open; any other error ends
        // the lottery if the popup is showing.
        if (error == ChartboostSDK.CBImpressionError.NoAdFound)
        {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }
        else
        {
            if (isPlaying)
            {
                RankUpEnd();
            }
        }
    }

    /// <summary>
    /// Shows an interstitial, waits 2 s and runs the rank effect without waiting for the close
    /// callback.
    /// </summary>
    IEnumerator DebugVideoView()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        PopText.text = "広告再生中";
        YesButton.interactable = false;
        NoButton.interactable = false;
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(ExplosionEffect());


    }

    void SetChartboostEvents(bool set)
    {
        if (set)
        {
            ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
            ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
            ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        }
        else
        {
            ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
            ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
            ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        }
    }
}
