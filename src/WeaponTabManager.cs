/*
 * Weapon tab that, besides the base segment handling, shows the selected weapon's icon, name,
 * level, power and level-up cost, refreshing every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class WeaponTabManager : ChildTabManagerBase 
{
	[SerializeField]
	protected Image icon;
	[SerializeField]
	protected Text Name;
	[SerializeField]
	protected Text Level;
	[SerializeField]
	protected Text Damage;
	[SerializeField]
	protected Text Next;

	protected override void Start()
	{
		base.Start();
		CurrentWeaponViewUpdate();
	}

	protected override void Update()
	{
		base.Update();
		CurrentWeaponViewUpdate();
	}

	private void CurrentWeaponViewUpdate()
	{
		int current = GameManager._weaponStatus._currentWeaponId;
		// The weapon is read by position, so id 1 is list index 0 and the list must be ordered by
		// id with no gaps; the icon table is keyed by the id itself.
		WeaponStatus status = GameManager._weaponStatus._weaponList[current - 1];

		icon.sprite = ImageManager.Instance.WeaponIcon[current];

		Name.text = status._name;

		// Level 5 shows "Lv 05 / 30".
		Level.text = "Lv "+status._master._level.ToString("00") + " / 30";

		Damage.text = Localization.Get("PlayerStatus-02")+" " + status._master._power.GetValue();
		Next.text = Localization.Get("PlayerStatus-05") + " "+status._master._levelUpCost.GetValue() + " "+Localization.Get("Material_Text");
	
	}
}
