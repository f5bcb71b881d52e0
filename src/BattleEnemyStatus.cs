/*
 * Serializable enemy-side battle state: the stage and zako counters, a boss retire flag, an id, a
 * status and the stage master.
 */
using UnityEngine;
[System.Serializable]
public class BattleEnemyStatus
{
	public int _stageCount;
	public int _zakoCount;
	public bool _isRetireBoss;
	public int _id;
	
	public EnemyStatus _status;
	
	public CharacterStageMaster _stageMaster;
}
