using UnityEngine;

/// <summary>
/// Health of the enemy now being fought and the result of the last hit.
/// </summary>
[System.Serializable]
public class EnemyStatus
{
	public bool _isDead;
	public NumberValue _currentHp;
	public NumberValue _maxHp;
	public float _hpPercentage;
	public bool _isCritical;
	public NumberValue _damage;
}
