/*
 * Holds one ally skill's unlock level, its effect kind and that effect's numeric parameter.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AllySkill {
	public int _unlockLevel;
	public SkillType _skillType;
	public double _skillPar;

	public enum SkillType {
		DPS,
		TapDamage,
		BossDamage,
		DropGold,
		CriticalDamage,
		CriticalChance,
		AllDamage,
	}
}
