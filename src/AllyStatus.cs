/*
 * Serializable state of one ally: its name, an ability unlock flag and a flag per ability, the
 * next ability name, and links to its data and skill master records.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AllyStatus : StatusBase
{
	public string _name = "[アライ名]";
	public bool _isAbilityUnlock;
	public string _nextAbilityName = "[アビリティ名]";
	public List<bool> _unlockAbilityList = new List<bool>();
	public AllyDataMaster _master;
	public AllySkillMaster _skillMaster;
}
