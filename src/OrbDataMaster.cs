/*
 * Holds one orb level as serialized data: its type, level, scaled effect and damage values, and
 * unlock and level-up costs as NumberValue.
 */
using UnityEngine;

[System.Serializable]
public class OrbDataMaster : BaseData
{
    //レベル
    public int _level;
	//オーブの種類
	public enum ORBTYPE{
		A,
		B,
		C,
		D,
	};

	//オーブの種類
	public ORBTYPE _orbType;


	//→ヘッダーで解放に必要な値
	public NumberValue _unlockCost;

	//装着効果
	public float _orbValue;
	//ダメージ計算の値
	public float _damageValue;

	//次のレベルに上がるに必要なコスト
	public NumberValue _levelUpCost;
}
