/*
 * Opens the ability popup for one ally: each child segment is shown that id, then the description
 * text and icon are loaded and the popup is activated.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class AbilityManager : ChildTabManagerBase
{
	public static AbilityManager instance;

	[SerializeField]
	private GameObject Popup;
	[SerializeField]
	private Image AllyIcon;
	[SerializeField]
	private Text Description;

	void Awake()
	{
		instance = this;
	}

	public void View(int id)
	{
		foreach(AbilitySegmentController item in Children)
		{
			item.View(id);
		}
		// The id is padded to two digits, so id 3 reads key "AllyInfo-03" and loads icon_Ally_03.
		Description.text = Localization.Get("AllyInfo-"+id.ToString("00"));
		AllyIcon.sprite = Resources.Load<Sprite>("TAP_UI/icon_Ally/icon_Ally_"+id.ToString("00"));
		Popup.SetActive(true);
	}

	/// <summary>
	/// This empty override keeps the base Update from showing and hiding segments by their
	/// _isActive flag.
	/// </summary>
	protected override void Update ()
	{
	}
}
