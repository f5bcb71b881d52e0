/*
 * Player battle numbers for tap damage, DPS, and the skill and orb bonuses, plus level data; every
 * field starts as a new instance.
 */
using UnityEngine;
[System.Serializable]
public class BattlePlayerStatus : StatusBase
{
	public NumberValue _allTapDamage = new NumberValue ();
	public NumberValue _playerDps = new NumberValue ();
	public NumberValue _skillBonus = new NumberValue ();
	public NumberValue _orbBonus = new NumberValue ();

	public PlayerDataMaster _playerData = new PlayerDataMaster();
}
