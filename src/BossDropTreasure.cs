/*
 * Box type and reward of a boss drop; both start at -1.
 */
using UnityEngine;
[System.Serializable]
public class BossDropTreasure
{
	public int _boxType  = -1;
	public int _reword = -1;
}
