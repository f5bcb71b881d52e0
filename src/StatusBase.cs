/*
 * Shared flags and button text inherited by AllyStatus, OrbStatus, SkillStatus, WeaponStatus and
 * BattlePlayerStatus.
 */
using UnityEngine;
[System.Serializable]
public class StatusBase
{
	public bool _isEvolution;
	public bool _isStrength;

	public bool _isActive;
	public bool _isUnlock;
	public string _buttonText = "text";
}
