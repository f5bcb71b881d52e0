/*
 * Serializable player skill state: the name, the info text, the next ability text, the cooldown
 * and active timers, and its data master.
 */
using UnityEngine;
[System.Serializable]
public class SkillStatus : StatusBase
{
	public string _name = "[スキル名]";
	public string _info = "詳細";
	public string _nextAbilityName = "0";

	public float _currentCoolDownTime;
	public float _currentActiveTime;
	public PlayerSkillDataMaster _skillMasterData;
}
