/*
 * Shows one ally row with its name, level, power and ability unlock markers, refreshing every
 * frame and raising the ally by one level on each long-press event. Init must run first, because
 * it resolves the ally status and loads the sprites the view uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AllySegmentController : SegmentControllerBase 
{
	[SerializeField]
	private List<Image> abilityList;

	private AllyStatus ally;
	private Sprite LockIcon,UnlockIcon;
	/// <summary>
	/// Static, so the two ability marker sprites are loaded once and shared by every ally row.
	/// </summary>
	static private Sprite LockAbility,UnlockAbility;

	public override void Init(int id)
	{
		Id = id;

		status = GameManager._allyStatus.GetAllyStatus(Id);
		ally = (AllyStatus)status;
		LongPress.onLongPress.AddListener(OnClick);

		LockIcon = Resources.Load<Sprite>("TAP_UI/icon_Ally/icon_Ally_" + Id.ToString("00") + "b");
		UnlockIcon = Resources.Load<Sprite>("TAP_UI/icon_Ally/icon_Ally_" + Id.ToString("00"));
		if(LockAbility == null){
			LockAbility = Resources.Load<Sprite>("TAP_UI/main/icon_Ability01");
		}
		if(UnlockAbility == null){
			UnlockAbility = Resources.Load<Sprite>("TAP_UI/main/icon_Ability00");
		}
		icon.color = new Color(1f, 1f, 1f, 1f);

		UpdateView();
	}

	/// <summary>
	/// Replaces the base Update without calling it, so it repeats the base button check before the
	/// per-frame refresh.
	/// </summary>
	protected override void Update()
	{
		if (status != null && LevelUPButton != null)
		{
			LevelUPButton.interactable = status._isStrength;
		}

		UpdateView();
	}

	private void OnClick()
	{
		GameManager.getInstance().LevelUpAlly(Id, 1);
		UpdateView();
	}

	private void UpdateView()
	{
		Name.text = ally._name;
		icon.sprite = (ally._isUnlock) ? UnlockIcon : LockIcon;
		Level.text = string.Format("Lv{0}", ally._master._level);
		Damage.text = string.Format("{0} {1}", Localization.Get("PlayerStatus-02"), ally._master._power.GetValue());

		// Relies on _unlockAbilityList having at least as many entries as abilityList.
		for(int i = 0; i < abilityList.Count; i++){
			abilityList[i].sprite = (ally._unlockAbilityList[i]) ? UnlockAbility : LockAbility;
		}
		buttonText.text = ally._buttonText;
	}

	public void OnAbilityClick()
	{
		AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
		AbilityManager.instance.View(Id);
	}
}
