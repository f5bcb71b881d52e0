/*
 * Runs the boss treasure chest. Play shows a chest whose box type and reward level are either
 * taken from the saved GameManager._bossDropTreasure record or drawn by weighted lottery and saved
 * there. The player must tap the chest RewardTapNum[Reward - 1] times or wait 10 seconds.
 * TreasureEffect then grants gold, plays a particle burst at the chest, and floats the gold
 * amount, plus a weapon icon when the weapon changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BossDropController : MonoBehaviour 
{
	private const int DropRateBase = 59;
	private const int TreasureRateBase = 130;

	[SerializeField]
	private RectTransform rectTrans;
	[SerializeField]
    private Button button;
	[SerializeField]
	private Image image;

    [SerializeField]
    private List<Sprite> TreasureSprites;

	[SerializeField]
	private ConstGameDataObject ConstData;

	[SerializeField]
	private List<GameObject> ParticleMaterialList;

	[SerializeField]
	private GameObject PrefFlyWeapon;

	[SerializeField]
	private GameObject PrefFlyText;

	[SerializeField]
	private Animator animator;

	static private List<List<int>> SpawnPerList;
	static private List<List<int>> RewardList;
	/// <summary>
	/// Taps needed for each reward level: level 1 needs 3 taps, level 5 needs 7.
	/// </summary>
	static private List<int> RewardTapNum = new List<int>{3, 4, 5, 6, 7};
	public bool isPlaying
	{
		get;
		private set;
	}

    private int TapNum;
    private int Reward;
	private float ElapsedTime;
    /// <summary>
    /// Hash of the spawn state, used to ignore taps while the chest is still appearing.
    /// </summary>
    static private int spawnHash = Animator.StringToHash("Base Layer.Spawn");

    private void Start()
    {
		if(rectTrans == null){
			rectTrans = GetComponent<RectTransform>();
		}

		if (SpawnPerList == null) {
			SpawnPerList = new List<List<int>>();
			for (int i = 1; i <= 6; ++i) {
				List<int> TB = new List<int>();
				int spawnRate = (int)ConstData.getData("TB" + i.ToString());
				int nullRate = (int)(100 * Mathf.Pow(10, ConstData.magnification) - spawnRate);
				TB.Add(spawnRate);
				TB.Add(nullRate);
				SpawnPerList.Add(TB);
			}
		}

		// Built once from the ConstData of the first chest that starts; each of the six box types
		// gets five reward weights.
		if (RewardList == null) {
			RewardList = new List<List<int>>();
			for (int i = 1; i <= 6; ++i) {
				List<int> TN = new List<int>();
				for (int j = 1; j <= 5; ++j) {
					TN.Add((int)ConstData.getData("TN" + i.ToString() + j.ToString()));
				}
				RewardList.Add(TN);
			}
		}
    }

	public void Play()
	{
		isPlaying = true;

		// check exist award
		if (GameManager._bossDropTreasure._boxType >= 0 && GameManager._bossDropTreasure._reword >= 0) {
			// A saved box type and reward are reused, so the chest shown is the one drawn earlier.
			int boxType = GameManager._bossDropTreasure._boxType;
			image.sprite = TreasureSprites[boxType];
			image.enabled = true;
			button.interactable = true;
			Reward = GameManager._bossDropTreasure._reword;
		} else {
			// treasure lot
			int boxType = LotTreasureType();
			image.sprite = TreasureSprites[boxType];
			image.enabled = true;
			button.interactable = true;
			// Lottery index plus one gives reward levels 1 to 5. The result is saved so Play can
			// reuse it.
			Reward = Lottery.Lot(RewardList[boxType]) + 1;
			GameManager._bossDropTreasure._boxType = boxType;
			GameManager._bossDropTreasure._reword = Reward;
		}

		TapNum = RewardTapNum[Reward - 1];
        ElapsedTime = 0.0f;
		animator.enabled = true;
        // Resets the animator so the spawn clip starts over on every call.
        animator.Rebind();
        animator.Play("Spawn");
	}

	/// <summary>
	/// lot treasure type
	/// </summary>
	private int LotTreasureType()
	{
		ConstGameData c = ConstGameData.getInstance();
		// Maps the stage count to 1 through 10, so stage 20 uses 10; the drop-rate entry is
		// DropRateBase plus that number.
		int stage = (GameManager._enemyStatus._stageCount % 10);
		if (stage == 0) {
			stage = 10;
		}
		ConstGameData.CONSTDATA drop = (ConstGameData.CONSTDATA)(DropRateBase + stage);
		int dropRate = (int)c.GetValuePower(drop);

		List<List<int>> treasureData = new List<List<int>>();
		
		for (int i = 1; i <= 6;  ++i)
		{
			List<int> TB = new List<int>();

			ConstGameData.CONSTDATA type = (ConstGameData.CONSTDATA)(TreasureRateBase + i);
			// A type value of 3 with a drop rate of 10 gives 30 against a null weight of 70; the
			// clamp keeps the pair summing to 100.
			int spawnRate = Mathf.Clamp((int)c.GetValuePower(type) * dropRate, 0, 100);
			int nullRate = Mathf.Clamp(100 - spawnRate, 0, 100);
			
			TB.Add(spawnRate);
			TB.Add(nullRate);
			treasureData.Add(TB);
		}

		for (int i = 0; i < treasureData.Count; i++) 
		{
			// Types are tried in order, and the first whose lot returns 0, the position of its
			// spawn weight, is taken.
			int ret = Lottery.Lot(treasureData[i]);
			if (ret == 0) 
			{
				return i;
			}
		}

		// When no type wins, the last and commonest type is given.
		return treasureData.Count - 1;
	}

	public void OnClick()
	{
		if(!isPlaying)return;
		if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == spawnHash){
			return;
		}
		TapNum--;

		animator.enabled = true;
        animator.Rebind();
        animator.Play("Bound");

		AudioManager.getInstance().PlayTapSE();

		if (TapNum <= 0)
		{
			isPlaying = false;
			TreasureEffect();
		}
	}

    void Update()
    {
		// Uses scaled game time, so the 10-second auto-open waits while the time scale is zero.
		if(TapNum > 0 && isPlaying){
			ElapsedTime += Time.deltaTime;
			if(ElapsedTime >= 10.0f){
				isPlaying = false;
				TreasureEffect();
			}
		}
	}

    private void TreasureEffect()
    {
		int weaponId = GameManager._weaponStatus._currentWeaponId;
		NumberValue gold = GameManager.getInstance().GetBossTreasureBox(Reward);
		// Read again after GetBossTreasureBox, so comparing it with weaponId shows whether
		// granting the box changed the weapon.
		int currentWeaponId = GameManager._weaponStatus._currentWeaponId;
		int effectIndex = 0;
		// Reward levels 1 and 2 use effect 0, level 3 uses effect 1, and levels 4 and 5 use effect
		// 2.
		if (Reward >= 3) {
			effectIndex = 1;
		}
		if (Reward >= 4) {
			effectIndex = 2;
		}
		GameObject effect = Instantiate(ParticleMaterialList[effectIndex]);
		Vector3 mouthPos = image.rectTransform.position;
		// The chest's position is treated as a screen point, and z sets the distance from the
		// effect camera at which the world point is placed.
		mouthPos.z = 10;
		mouthPos = CameraManager.Instance.EffectCamera.ScreenToWorldPoint(mouthPos);

		effect.transform.position = mouthPos;
		Destroy(effect, 1.0f);

		image.enabled = false;
		button.interactable = false;
		AudioManager.getInstance().PlaySE(AudioManager.SEList.exp);
		//SINGLE get gold
		InstantFlyText(gold.GetValue());
		//MAYBE get weapon
		if (weaponId != currentWeaponId) {
			InstantFlyWeapon();
		}
	}

	private void InstantFlyText(string value)
	{
		GameObject cloneObj = GameObject.Instantiate(PrefFlyText);
		RectTransform cloneRect = cloneObj.GetComponent<RectTransform>();

		Vector3 basePos = gameObject.transform.localPosition;
		// The text rises 300 units above the chest; parenting it to the chest's parent keeps both
		// positions in the same local space.
		Vector3 targetPos = new Vector3(basePos.x, basePos.y + 300, basePos.z);

		cloneObj.transform.SetParent(gameObject.transform.parent.transform);
		cloneRect.localScale = new Vector3(1, 1, 1);
		FlyTextControl flyController = cloneObj.GetComponent<FlyTextControl>();
		flyController.SetType(FlyTextControl.TextType.BL);
		flyController.Play(value, basePos, targetPos);
		Destroy(cloneObj, 1.0f);
	}

	private void InstantFlyWeapon()
	{
		FlyWeaponIcon.isAlive = true;
		GameObject cloneObj = GameObject.Instantiate(PrefFlyWeapon);
		RectTransform cloneRect = cloneObj.GetComponent<RectTransform>();

		Vector3 basePos = gameObject.transform.localPosition;
		Vector3 targetPos = new Vector3(basePos.x, basePos.y + 300, basePos.z);

		cloneObj.transform.SetParent(gameObject.transform.parent.transform);
		cloneRect.localScale = new Vector3(1, 1, 1);
		FlyWeaponIcon flyController = cloneObj.GetComponent<FlyWeaponIcon>();
		flyController.Play(GameManager._weaponStatus._currentWeaponId, basePos, targetPos);
		Destroy(cloneObj, 3.0f);
	}
	void OnApplicationPause(bool pauseStatus)
	{
	}
}
