using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row per ally and level (0 to 1000), built by AllyData. Level 0 is the locked ally: its
/// level-up cost is the unlock price.
/// </summary>
[System.Serializable]
public class AllyDataMaster : BaseData
{
    //ID
    public int _id;
    //レベル
    public int _level;
    //DPS
    public NumberValue _power;
    //レベルを上げるに必要なゴールド
    public NumberValue _levelUpCost;
    //アビリティ解放コスト（スロット0～6）
    public List<NumberValue> _unlockAbilityCost;
}
