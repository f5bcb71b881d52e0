/*
 * Spawns flying treasure boxes one at a time under ParentTreasure. It counts down a drawn cool
 * time only while no box exists and the stage count is at least 6. It also keeps a Chartboost
 * interstitial cached, which the boxes need to offer their rank-up reward, and it exposes the
 * shared RankupTreasure popup and explosion prefab that other scripts reach through the singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyingTreasureManager : Singleton<FlyingTreasureManager> {

	public Transform ParentTreasure;
	public GameObject PrefTreasureBox;
	public RankupTreasure PopRankUp;
	public GameObject PrefExprosion;
	public Transform EffectParent;

	private float TreasureTimeLeft = 0.0f;
	private GameObject treasure;

	[SerializeField]
	private UnityEngine.UI.Text debugText;
	[SerializeField]
	private ConstGameDataObject ConstData;
	
	public bool isCacheInterstitial;
	
	/// <summary>
	/// Cool times loaded from FTCT1 to FTCT7; CoolTimePers holds the matching values passed to
	/// Lottery.Lot, all of them 1.
	/// </summary>
	private List<int> CoolTimeList;
	
	private List<int> CoolTimePers = new List<int>()
	{
		1,
		1,
		1,
		1,
		1,
		1,
		1
	};
	// Use this for initialization
	void Start () {
		CoolTimeList = new List<int>();
		for(int i=1;i<=7;i++)
		{
			// The stored values are scaled integers; dividing by 10 to the power magnification
			// restores them, so 300 with magnification 1 gives 30, and the int cast truncates any
			// fraction.
			CoolTimeList.Add((int)(ConstData.getData("FTCT"+i)/Mathf.Pow(10.0f,ConstData.magnification)));
		}
		
		TreasureTimeLeft = GetNextPopTime();
		
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.setAutoCacheAds(true);
	}
	
	// Update is called once per frame
	void Update () {
		// The timer pauses while a box is alive; the reference compares equal to null again once
		// the box has destroyed itself.
		if(treasure==null && GameManager._enemyStatus._stageCount>=6)
		{
			TreasureTimeLeft -=  Time.deltaTime;
			if(TreasureTimeLeft<0.0f)
			{
				TreasureTimeLeft = 0.0f;
			}
			if(TreasureTimeLeft<=0.0f)
			{
				treasure = Instantiate(PrefTreasureBox);
				treasure.transform.SetParent(ParentTreasure);
				treasure.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				TreasureTimeLeft = GetNextPopTime();
			}
		}
		debugText.text = ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default) ? "キャッシュあり" : "キャシュなし";
	}

	private float GetNextPopTime()
	{
		// Picks one of the seven cool times by the drawn index.
		return CoolTimeList[Lottery.Lot(CoolTimePers)];
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus)
		{
			// On resume, asks for a new cached ad if none is ready.
			if(!ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
			{
				ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
				ChartboostSDK.Chartboost.setAutoCacheAds(true);
			}
		}
	}

	public void ForcePop()
	{
		// Does nothing while a box exists; otherwise it spawns a box at once and restarts the
		// timer.
		if(this.treasure!=null)
		{
			return;
		}
		this.treasure = Instantiate(PrefTreasureBox);
		treasure.transform.SetParent(ParentTreasure);
		treasure.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		TreasureTimeLeft = GetNextPopTime();
	}
}
