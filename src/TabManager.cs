/*
 * Tab bar with four panels in fixed index order (weapon 0, ally 1, skill 2, orb 3), a slider tween
 * that moves between y -547 and the origin, and a new-item icon.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using uTools;
using UnityEngine.UI;


public class TabManager : SingletonMonoBehaviour<TabManager>
{
	public GameObject TabWeapon;
	public GameObject TabAlly;
	public GameObject TabSkill;
	public GameObject TabOrb;
	[SerializeField] private uTools.uTweenPosition tweenPos;

	[SerializeField]
	private Image NewIcon;

	private List<GameObject> tabList;

	[SerializeField]
	private int activeTabIndex = -1;

	void Start()
	{
		tweenPos.from = new Vector3 (0,-547,0);
		tweenPos.to = new Vector3 (0,0,0);

		tabList = new List<GameObject>();
		tabList.Add(TabWeapon);
		tabList.Add(TabAlly);
		tabList.Add(TabSkill);
		tabList.Add(TabOrb);
	}

	void Update()
	{
		if(GameManager._isActiveSignal)
		{
			// The signal is consumed here: the icon turns on once and the flag is cleared.
			NewIcon.enabled = true;
			GameManager._isActiveSignal = false;
		}
	}

	public void OnTapTabButton(int index)
	{
		// && binds before ||, so the icon hides when tab 1 is tapped while isToggle is false, or
		// while isToggle is true and another tab was active.
		if (index == 1 && !tweenPos.isToggle || index == 1 && activeTabIndex != 1 && tweenPos.isToggle)
		{
			NewIcon.enabled = false;
		}

		for (int i = 0; i < tabList.Count; i++)
		{
			tabList[i].SetActive(index == i);
		}
	
		SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.tabSl);
		// Tapping the same tab again, or any tap while isToggle is false, toggles the slider;
		// tapping another tab while isToggle is true only swaps the panels.
		if (activeTabIndex == index || !tweenPos.isToggle)
		{
			ToggleTabSlider();
		}
		activeTabIndex = index;
	}

	public void ToggleTabSlider()
	{
		tweenPos.Toggle();
	}
}
