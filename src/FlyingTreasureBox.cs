/*
 * Drives one flying treasure chest on a UI canvas through a state machine stepped once per frame
 * in Update. The chest fades in, flies a figure-eight until it is tapped or times out, then either
 * fades out or drops and draws a reward. Play starts the sequence and OnTap moves it on, and both
 * compare states by their declared order. The LOT step picks one of three reward coroutines; each
 * spawns particles and floating text and ends by setting END, after which the object destroys
 * itself. The rank-up reward hands control to the scene's RankupTreasure popup, which calls back
 * through SetRankupInfo and uses anim, image and rectTrans.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FlyingTreasureBox : MonoBehaviour {

	/// <summary>
	/// The order of these values matters: Play treats anything at or below WAIT as idle, and OnTap
	/// catches LOOP and LEAVE because both sit before DROPPING.
	/// </summary>
	public enum TresureState{
		WAIT,
		POP,
		LOOP,
		LEAVE,
		DROPPING,
		LOT,
		TREASURE,
		RANKUP,
		END,
		
	}


	/// <summary>
	/// Alpha step applied per frame, not per second, for both fade-in and fade-out; at 0.05 each
	/// fade takes 20 frames.
	/// </summary>
	[SerializeField]
	private float PopLeaveSpeed = 0.05f;

	public Image image;
	public RectTransform rectTrans;
	[SerializeField]
	private Vector3 StartViewPort;
	/// <summary>
	/// CenterViewPort is the centre of the flight path and moveRate its amplitude, both in viewport
	/// units and converted to screen points in Start.
	/// </summary>
	[SerializeField]
	private Vector3 CenterViewPort,moveRate;
	/// <summary>
	/// Phase of the flight path in radians, advanced by elapsed seconds while looping.
	/// </summary>
	private float angle;
	private Canvas ParentCanvas;
	private Vector3 basePosition,moveRatePos;
	[SerializeField]
	private TresureState status;
	[SerializeField]
	private float AliveTime;
	[SerializeField]
	private List<GameObject> ParticleCoinList;

	[SerializeField]
	private List<GameObject> ParticleMaterialList;
	
	[SerializeField]
	private ConstGameDataObject ConstData;
	
	[SerializeField]
	private float FlyAnimation = 1.0f;

	[SerializeField]
	private List<Sprite> FlySprites;

	private GameObject coin;
	private float LoopTime = 0.0f;
	private float FlyAnimTime = 0.0f;

	/// <summary>
	/// Set by SetRankupInfo: RewardRank 1 to 5, the final TreasureRank, and BoxTapNum, the taps
	/// still needed before the rank-up reward opens, which OnTap counts down.
	/// </summary>
	private int RewardRank;
	private int TreasureRank;
	private int BoxTapNum;
	/// <summary>
	/// Taps required per reward rank, indexed by reward minus one: rank 1 needs 3 taps, rank 5
	/// needs 7.
	/// </summary>
	private static List<int> RewardTapNum = new List<int>()
	{
		3,
		4,
		5,
		6,
		7
	};
	
	[SerializeField]
	private GameObject PrefFlyText;
	[SerializeField]
	private GameObject PrefFlyWeapon;

	[SerializeField]
	private Animator animator;

	public Animator anim{
		get{
			return animator;
		}
	}
	// Use this for initialization
	void Start ()
	{
		if(rectTrans==null)
		{
			rectTrans =this.GetComponent<RectTransform>();
		}
		ParentCanvas = rectTrans.GetComponentInParent<Canvas>();
		image = this.GetComponent<Image>();
		image.sprite = FlySprites[0];
		basePosition = ParentCanvas.worldCamera.ViewportToScreenPoint(CenterViewPort);
		moveRatePos = ParentCanvas.worldCamera.ViewportToScreenPoint(moveRate);
		// A random phase between 0 and 10 radians starts the box at a varying point on its path.
		angle = UnityEngine.Random.Range(0.0f,10.0f);
		rectTrans.position = getAnglePosition();
		// The box starts fully transparent, and the POP state fades it in.
		Color col = image.color;
		col.a = 0.0f;
		image.color = col;
		// Asks for an interstitial to be cached early, because the LOT state offers the rank-up
		// reward only when one is already cached.
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}
	
		// Update is called once per frame
	void Update () {
		switch(status)
		{
		case TresureState.WAIT:
			break;
		case TresureState.POP:
			Color col = image.color;;
			col.a+=PopLeaveSpeed;
			image.color = col;
			if(image.color.a>=1.0f)
			{
				status = TresureState.LOOP;
			}
			break;
		case TresureState.LOOP:
			angle+= Time.deltaTime;
			rectTrans.position = getAnglePosition();
			LoopTime += Time.deltaTime;
			// Timing out only switches to LEAVE; the sprite is still updated in this frame.
			if(LoopTime>= AliveTime)
			{
				status = TresureState.LEAVE;
			}
			FlyAnimTime += Time.deltaTime;
			if(FlyAnimTime>=FlyAnimation)
			{
				FlyAnimTime = 0.0f;
			}
			// This splits FlyAnimation evenly across the sprites. With a length of 1.0 and 4
			// sprites, 0.6 s into the cycle gives index 2. FlyAnimTime is reset to 0 once it
			// reaches the length, so the index stays below Count.
			int index = (int)(FlyAnimTime/(FlyAnimation/(float)FlySprites.Count));
			image.sprite = FlySprites[index];
			break;
		case TresureState.DROPPING:
			// Works in viewport space, so the box falls 0.015 of the screen height per frame;
			// starting at 0.8 it reaches the 0.5 midpoint after 20 frames.
			Vector3 pos = ParentCanvas.worldCamera.ScreenToViewportPoint(rectTrans.position);
			pos.y-=0.015f;
			rectTrans.position = ParentCanvas.worldCamera.ViewportToScreenPoint(pos);
			if(pos.y<=0.5f)
			{
				status = TresureState.LOT;
			}
			break;
		case TresureState.LOT:
			// Maps each reward coroutine to its configured value for Lottery.Lot; rank-up joins
			// only when an ad is cached, because that reward depends on showing one.
			Dictionary<Func<IEnumerator>,int> rewardWeights = new Dictionary<Func<IEnumerator>,int>(); 
			rewardWeights.Add(GetGOLD,(int)ConstData.getData("FTCO1"));
			rewardWeights.Add(GetSkill,(int)ConstData.getData("FTCO2"));
			if(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
			{
				rewardWeights.Add(GetRankUP,(int)ConstData.getData("FTCO3"));
			}
			Func<IEnumerator> reward = Lottery.Lot(rewardWeights);
			
			// The state moves to TREASURE before the coroutine starts, so this case runs once and
			// the chosen coroutine sets END itself.
			status = TresureState.TREASURE;
			StartCoroutine(reward());
			break;
		case TresureState.TREASURE:
			break;
		case TresureState.RANKUP:
			break;
		case TresureState.LEAVE:
			col = image.color;;
			col.a-=PopLeaveSpeed;
			image.color = col;
			if(image.color.a<=0.0f)
			{
				status = TresureState.END;
			}
			break;
		case TresureState.END:
			// Destruction is delayed by 0.2 s; floating text survives it because the text is
			// parented to the box's parent.
			Destroy(this.gameObject,0.2f);
			break;
			
		}
	}

	public void Play()
	{
		// Only a box still in WAIT advances, so calling Play after the box has started has no
		// effect.
		if(status<=TresureState.WAIT)
		{
			status = TresureState.POP;
		}
	}

	public void OnTap()
	{
		Singleton<DebugText>.Instance.SetText("tap state : " + status.ToString()+" tapnum = "+ BoxTapNum);
		// Tapping while looping or while fading out in LEAVE starts the drop.
		if(status>=TresureState.LOOP&&status<TresureState.DROPPING)
		{
			status = TresureState.DROPPING;
		}
		// In RANKUP each tap bounces the box and uses up one of the taps that GetRankUP waits for.
		if(status==TresureState.RANKUP)
		{
			this.animator.enabled = true;
			animator.Rebind();
			animator.Play("Bound");
			BoxTapNum--;
			SingletonMonoBehaviour<AudioManager>.getInstance().PlayTapSE();
		}
	}

	/// <summary>
	/// Figure-eight path: x follows cos(angle) and y follows sin(2·angle). At angle 0 the box sits
	/// at basePosition shifted right by moveRatePos.x; at π/4, y is at its top, base.y +
	/// moveRatePos.y.
	/// </summary>
	private Vector3 getAnglePosition()
	{
		float x = basePosition.x + moveRatePos.x * Mathf.Cos(angle);
		float y = basePosition.y + moveRatePos.y * Mathf.Sin(2.0f * angle);
		return new Vector3(x,y,0);
	}

	IEnumerator GetGOLD()
	{
		image.enabled = false;
		GoldEffect();
		yield return new WaitForSeconds(0.9f);
		status = TresureState.END;
	}

	/// <summary>
	/// The parameter shadows the field; -1 selects the flying-gold amount, and any other value
	/// selects the bonus gold for that treasure rank.
	/// </summary>
	private void GoldEffect(int TreasureRank = -1)
	{
		NumberValue value;
		if(TreasureRank==-1)
		{
			value = SingletonMonoBehaviour<GameManager>.getInstance().GetFlyingGold();
		}else{
			value = SingletonMonoBehaviour<GameManager>.getInstance().GetBonusGold(TreasureRank);
		}
		
		int getNum;
		// A value that does not parse as int counts as 500, which picks the largest coin effect.
		if(!int.TryParse(value.GetValue(),out getNum))
		{
			getNum = 500;
		}
		// Coin effect by amount: below 50 gives index 0, 50 to 499 gives index 1, and 500 or more
		// gives index 2; for example, 120 gives index 1.
		int index = 0;
		if(getNum>=50)
		{
			index=1;
		}
		
		if(getNum>=500)
		{
			index=2;
		}
		coin =  Instantiate(ParticleCoinList[index]);
		Vector3 pos = rectTrans.position;
		// A z of 10 is the distance in front of EffectCamera at which ScreenToWorldPoint places
		// the particle.
		pos.z = 10.0f;
		pos = Singleton<CameraManager>.Instance.EffectCamera.ScreenToWorldPoint(pos);
		coin.transform.position = pos;
		Destroy(coin,1.0f);
		InstantFlyText(value.GetValue(),false);
	}

	IEnumerator GetSkill()
	{
		List<int> SkillPer = new List<int>();
		
		SkillPer.Add((int)ConstData.getData("FTS1"));
		SkillPer.Add((int)ConstData.getData("FTS2"));
		SkillPer.Add((int)ConstData.getData("FTS3"));
		SkillPer.Add((int)ConstData.getData("FTS4"));
		// The drawn index is shifted by two, so index 0 maps to skill id 2 and index 3 to skill id
		// 5.
		int SkillId = Lottery.Lot(SkillPer)+1+1;
		if(Singleton<SkillManager>.Instance.PlaySkill(SkillId,true))
		{
			image.enabled = false;
			yield return new WaitForSeconds(1.0f);
		status = TresureState.END;
		}else{
			// If the skill can't be played, the gold reward runs instead and ends the box.
			StartCoroutine(GetGOLD());
		}
	}

	IEnumerator GetRankUP()
	{
		float idleTime=0.0f;
		RankupTreasure pop = Singleton<FlyingTreasureManager>.Instance.PopRankUp;
		pop.LotStart(this);
		animator.enabled=true;
		animator.Rebind();
		animator.Play("Bound");
		// Waits while the popup is open or taps remain. Idle time grows only while the popup is
		// closed, so after 10 s without enough taps the reward opens anyway.
		while(pop.isPlaying||BoxTapNum>0)
		{
			if(!pop.isPlaying)
			{
				idleTime+=Time.deltaTime;
			
			
				if(idleTime>=10.0f)
				{
					break;
				}
			}
			yield return null;
		}
		image.enabled = false;
		
		yield return new WaitForSeconds(0.1f);
		
		// Particle by reward rank: ranks 1 and 2 give index 0, rank 3 gives index 1, and ranks 4
		// and 5 give index 2.
		int particleIndex =0;
		if(RewardRank>=3)
		{
			particleIndex = 1;
		}
		if(RewardRank>=4)
		{
			particleIndex = 2;
		}
		{
			GameObject obj = Instantiate(ParticleMaterialList[particleIndex]);
			Vector3 pos = rectTrans.position;
			pos.z = 10.0f;
			pos = Singleton<CameraManager>.Instance.EffectCamera.ScreenToWorldPoint(pos);
			obj.transform.position = pos;
			Destroy(obj,1.0f);
			// The weapon id is read before and after the reward, so a weapon change can be shown
			// with its icon.
			int oldWeapon = GameManager._weaponStatus._currentWeaponId;;
			NumberValue rewardValue = SingletonMonoBehaviour<GameManager>.getInstance().GetBossTreasureBox(RewardRank);
			int newWeapon = GameManager._weaponStatus._currentWeaponId;
			// Also grants the bonus gold for the final treasure rank.
			GoldEffect(TreasureRank);
			
			InstantFlyText(rewardValue.GetValue(),true);
			if(oldWeapon!=newWeapon)
			{
				InstantFlyWeapon();
			}
		}
		
		SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.exp);
		yield return new WaitForSeconds(0.9f);
		status = TresureState.END;
	}

	/// <summary>
	/// Called by RankupTreasure when its lottery ends. reward must be 1 to 5 to index RewardTapNum,
	/// and setting RANKUP makes taps count.
	/// </summary>
	public void SetRankupInfo(int reward,int treasureRank)
	{
		RewardRank = reward;
		BoxTapNum = RewardTapNum[reward-1];
		TreasureRank = treasureRank;
		status = TresureState.RANKUP;
	}

	private void InstantFlyText(string value,bool isMaterial)
	{
		GameObject obj = Instantiate(PrefFlyText);
		RectTransform rect = obj.GetComponent<RectTransform>();
		FlyTextControl control = obj.GetComponent<FlyTextControl>();
		// Local position in the parent's space; material text starts 80 units higher and uses the
		// BL type.
		Vector3 basePoint = this.gameObject.transform.localPosition;
		if(isMaterial)
		{
			basePoint.y+=80.0f;
			control.SetType(FlyTextControl.TextType.BL);
		}
		Vector3 endPoint = new Vector3(basePoint.x,basePoint.y+300.0f,basePoint.z);
		
		
		
		// Reparenting to the box's parent keeps the text alive after the box is destroyed, and it
		// matches the local coordinates computed above.
		obj.transform.SetParent(this.gameObject.transform.parent.transform);
		rect.localScale = new Vector3(1,1,1);
		control.Play(value,basePoint,endPoint,true);
		Destroy(obj,1.0f);
	}

	private void InstantFlyWeapon()
	{
		// Follows the same steps as InstantFlyText, but shows the current weapon's icon and keeps
		// it for 3 s.
		GameObject obj = Instantiate(PrefFlyWeapon);
		RectTransform rect = obj.GetComponent<RectTransform>();
		
		Vector3 basePoint = this.gameObject.transform.localPosition;
		
		Vector3 endPoint = new Vector3(basePoint.x,basePoint.y+300.0f,basePoint.z);
		
		
		
		obj.transform.SetParent(this.gameObject.transform.parent.transform);
		rect.localScale = new Vector3(1,1,1);
		FlyWeaponIcon control = obj.GetComponent<FlyWeaponIcon>();
		control.Play(GameManager._weaponStatus._currentWeaponId,basePoint,endPoint);
		Destroy(obj,3.0f);
	}

}
