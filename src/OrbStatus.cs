/*
 * Serializable orb state: the name, the info text and its data master record.
 */
using UnityEngine;

[System.Serializable]
public class OrbStatus : StatusBase
{
	public string _name = "[オーブ名]";
	public string _info;
	public OrbDataMaster _master;
}
