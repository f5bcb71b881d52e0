/*
 * Holds one player level as serialized data: level, power and level-up cost.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDataMaster : BaseData
{
    //レベル
    public int _level;
	//基礎ダメージ
	public NumberValue _power;
	//レベルを上げるに必要なポイント
	public NumberValue _levelUpCost;
}
