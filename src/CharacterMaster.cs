/*
 * Model name with current and maximum HP, both created on construction.
 */
using UnityEngine;

public class CharacterMaster
{
	public string _modelName;
	public NumberValue _currentHp = new NumberValue();
	public NumberValue _maxHp = new NumberValue();
}
