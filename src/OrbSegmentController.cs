/*
 * Shows one orb row and raises that orb by one level on each long-press event, refreshing its
 * text, icon and level every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbSegmentController : SegmentControllerBase 
{
	private OrbStatus orb;
	public override void Init(int id)
	{
		// Row 3 shows orb 4; the icon list is indexed by the id itself, while the status list and
		// the orb type use id - 1.
		if (id == 3) {
			id = 4;
		}
		Id = id;

		icon.sprite = Singleton<ImageManager>.Instance.OrbIcon[id];

		status = GameManager._orbStatus._orbList[Id - 1];
		orb = (OrbStatus)status;
		
		Name.text = orb._name;
		LongPress.onLongPress.AddListener(OnClick);

		UpdateView();
	}

	protected override void Update()
	{
		base.Update();
		UpdateView();
	}

	private void OnClick()
	{
		GameManager.getInstance().LevelUpOrb((OrbDataMaster.ORBTYPE)(Id - 1), 1);
		UpdateView();
	}

	private void UpdateView(){
		Name.text = orb._name;
		Damage.text = orb._info;
		icon.color = (status._isUnlock) ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.5f);
		// A locked orb shows Lv0 whatever its stored level.
		Level.text = "Lv" + ((orb._isUnlock) ? orb._master._level : 0);
		
		buttonText.text = orb._buttonText;
	}
}
