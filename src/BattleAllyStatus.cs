/*
 * Holds the ally DPS and every ally state, which are looked up by master id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class BattleAllyStatus
{
	public NumberValue _DPS = new NumberValue();
	public List<AllyStatus> _allyList = new List<AllyStatus>();

	public AllyStatus GetAllyStatus(int id)
	{
		// First throws InvalidOperationException when no ally has this id; with duplicate ids the
		// earliest entry wins.
		return _allyList.First(c => c._master._id == id);
	}
}
