/*
 * Serializable data kept across a suspend: the pending gold flag and amount, the pause and resume
 * times, the zako HP, the DPS and the drop gold count.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SuspendStatus
{
	public bool _isSuspendGoldGet;
	
	public NumberValue _suspendGold;
	
	public DateTime _suspendPauseTime;
	public DateTime _suspendResumeTime;
	
	public NumberValue _zakoHp;
	public NumberValue _DPS;
	public NumberValue _dropGoldCount;
}
