/*
 * Serializable global values: the gold, material and orb amounts, the ending and mute flags, and
 * the chosen language.
 */
using UnityEngine;

[System.Serializable]
public class BattleSystemStatus 
{
	public NumberValue _gold;
	public NumberValue _material;
	public NumberValue _orb;

	public bool _isEnding;
	public bool _isBgmMute;
	public bool _isSeMute;
	
	public Localization.Langage langage;
}
