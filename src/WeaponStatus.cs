/*
 * Serializable weapon state: the name, the info text, the type and its data master record.
 */
using UnityEngine;
[System.Serializable]
public class WeaponStatus : StatusBase
{
	public string _name = "[武器名]";
	public string _info;
	public WeaponDataMaster _master;
	public int _type;
}
