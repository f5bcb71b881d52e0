/*
 * Player panel that shows the level, DPS and bonuses, with a level-up button enabled by
 * _isStrength; the text refreshes every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTabManager : ChildTabManagerBase 
{
	[SerializeField]
	private Text PlayerText;
	[SerializeField]
	private Text PlayerButtonText;
	[SerializeField]
	private Button PlayerLvUpBtn;

	protected override void Update()
	{
		// This replaces the base Update without calling it, so segments here are not toggled by
		// their _isActive flags.
		UpdateView();
	}

	public void OnLevelUP_Player()
	{
		manager.LevelUpPlayer(1);
		UpdateView();
	}

	protected override void UpdateView()
	{
		PlayerLvUpBtn.interactable = GameManager._playerStatus._isStrength;
		// With level 5, DPS 120 and bonuses 10 and 3, this gives "<PlayerStatus-01> 5
		// <PlayerStatus-02> 120", then a new line with "(<PlayerStatus-03> +10 <PlayerStatus-04>
		// +3)", where the labels are localized.
		PlayerText.text = Localization.Get("PlayerStatus-01")+" "+GameManager._playerStatus._playerData._level+"   "+Localization.Get("PlayerStatus-02")+" "+GameManager._playerStatus._playerDps.GetValue()+"\n"+"("+Localization.Get("PlayerStatus-03")+" +"+GameManager._playerStatus._skillBonus.GetValue()+" "+Localization.Get("PlayerStatus-04")+" +"+GameManager._playerStatus._orbBonus.GetValue()+")";
		PlayerButtonText.text = GameManager._playerStatus._buttonText;
	}
}
