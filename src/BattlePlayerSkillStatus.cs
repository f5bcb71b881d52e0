/*
 * Serializable list of the player's skill states.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BattlePlayerSkillStatus
{
	public List<SkillStatus> _playerSkillDataList = new List<SkillStatus>();
}
