/*
 * Totals for a town visit: the counts of allies, stages and weapons, the gold text, and the medal
 * for each, plus the total medal.
 */
using UnityEngine;

public class TownReward {
	public int allyMonsterCount;
	public NumberValue allyMonsterMedal;
	public string getGold;
	public NumberValue getGoldMedal;
	public int stageCount;
	public NumberValue stageMedal;
	public int weaponCount;
	public NumberValue weaponMedal;
	public NumberValue totalMedal;
};
