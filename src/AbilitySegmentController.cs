/*
 * Shows one ability row of an ally: View picks the icon from the ally id and the 1-based row, and
 * fills in the localized name and info only when that ability is unlocked, otherwise dimming the
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilitySegmentController : SegmentControllerBase 
{
	[SerializeField]
	private int RowNum;

	private AllyStatus ally;

	public override void Init(int row)
	{
		RowNum = row;
	}

	public void View(int id)
	{
		Id = id;
		status = GameManager._allyStatus.GetAllyStatus(Id);
		ally = (AllyStatus)status;
		// Each ally has seven icon slots, so ally 2, row 3 gives 7 + 3 = 10 and loads sprite
		// "010".
		int index = (Id - 1) * 7 + RowNum;
		icon.sprite = Resources.Load<Sprite>("TAP_UI/icon_ability/" + index.ToString("000"));

		if (ally._unlockAbilityList[RowNum - 1])
		{
			Name.text = Localization.Get("AllyAbility" + Id + "-" + RowNum);
			icon.color = new Color(1f, 1f, 1f, 1f);
			Damage.text = Localization.Get("AllyAbilityInfo" + Id + "-" + RowNum);
		}
		else
		{
			Name.text = string.Empty;
			Damage.text = string.Empty;
			icon.color = new Color(1f, 1f, 1f, 0.5f);
		}
	}

	protected override void UpdateButtonView()
	{
	}
}
