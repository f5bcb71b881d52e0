/*
 * Serializable list of orb states for the battle.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BattleOrbStatus 
{
	public List<OrbStatus> _orbList = new List<OrbStatus>();

}
