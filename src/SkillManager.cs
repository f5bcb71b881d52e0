/*
 * Plays a skill and sets the skill effect sprite, each chosen by a 1-based id.
 */
using Holoville.HOTween.Core;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillManager : Singleton<SkillManager>
{
	public CanvasGroup Effecter;
	[SerializeField]
	private Image SkillEffect;
	[SerializeField]
	private List<Sprite> SkillEffectSprites;
	[SerializeField]
	private List<SkillController> SkillList;

	public bool PlaySkill(int Id,bool isTreasure = false)
	{

		// Id 1 maps to SkillList[0]; an id of 0, or one above the list size, throws
		// ArgumentOutOfRangeException.
		return SkillList[Id-1].Play(isTreasure);
	}

	public void SetSkillEffect(int id)
	{
		SkillEffect.sprite = SkillEffectSprites[id-1];
	}
}
