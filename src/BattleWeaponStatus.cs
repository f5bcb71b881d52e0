/*
 * Weapon states plus the selected weapon id, which starts at 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
[System.Serializable]
public class BattleWeaponStatus
{
	public int _currentWeaponId  = 1;

	public List<WeaponStatus> _weaponList = new List<WeaponStatus>();

	/// <summary>
	/// Searches by master id, not by list position, and throws if no weapon matches.
	/// </summary>
	public WeaponStatus GetWeaponStatus(int id)
	{
		return _weaponList.First(c => c._master._id == id);
	}
}
