/*
 * Builds the weapon master table, one entry per weapon id and level. GetBaseWeaponPointList turns
 * per-weapon stage constants into a base power for ids 1–30. GetWeaponPoint scales that base by a
 * growth constant chosen by id band, and each level's upgrade cost is its power times BM. The full
 * table covers 30 ids × 30 levels, while the overload rebuilds one weapon's 30 levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponData : SingletonMonoBehaviour<WeaponData>, IData<WeaponDataMaster>
{
    /// <summary>
    /// 武器DataMaster作成処理
    /// </summary>
    public List<WeaponDataMaster> InitTableDataList()
    {
        Dictionary<int, NumberValue> _basePowerList = GetBaseWeaponPointList();

        List<WeaponDataMaster> _weaponDataList = new List<WeaponDataMaster>();
        int index = 1; //Index番号
        // Entries are ordered by id first, so index = (id - 1) × 30 + level. For example, id 2 at
        // level 5 is index 35.
        for (int tmpId = 1; tmpId <= 30; tmpId++)
        {
            for (int tmpLevel = 1; tmpLevel <= 30; tmpLevel++)
            {
                WeaponDataMaster tmpData = new WeaponDataMaster();

                tmpData._index = index++;
                tmpData._id = tmpId;
                tmpData._level = tmpLevel;
                if (_basePowerList.ContainsKey(tmpData._id))
                {
                    // Clone gives each entry its own copy, because Multiplied and Power change a
                    // NumberValue in place, as their use throughout shows.
                    tmpData._basePower = _basePowerList[tmpId].Clone();
                }

                tmpData._power = GetWeaponPoint(tmpData._id, tmpData._basePower, tmpData._level);
                // The cost is cloned from the power so that multiplying by BM leaves _power
                // unchanged.
                var levelUpCost = tmpData._power.Clone();
                levelUpCost.Multiplied(new NumberValue(ConstGameData.CONSTDATA.BM));
                tmpData._levelUpCost = levelUpCost;

                _weaponDataList.Add(tmpData);
            }
        }

        return _weaponDataList;
    }

    /// <summary>
    /// 武器DataMaster作成処理
    /// </summary>
    public List<WeaponDataMaster> InitTableDataList( int weaponId )
    {
        Dictionary<int, NumberValue> _basePowerList = GetBaseWeaponPointList();

        List<WeaponDataMaster> _weaponDataList = new List<WeaponDataMaster>();
        // Indexes restart at 1 here, so they equal the level and do not match the full table's
        // indexes for the same weapon.
        int index = 1; //Index番号
        for (int tmpLevel = 1; tmpLevel <= 30; tmpLevel++)
        {
            WeaponDataMaster tmpData = new WeaponDataMaster();

            tmpData._index = index++;
            tmpData._id = weaponId;
            tmpData._level = tmpLevel;
            // Only ids 1–30 have a base power entry; any other id skips this assignment.
            if (_basePowerList.ContainsKey( tmpData._id ))
            {
                tmpData._basePower = _basePowerList[ weaponId ].Clone();
            }

            tmpData._power = GetWeaponPoint( tmpData._id , tmpData._basePower , tmpData._level );
            var levelUpCost = tmpData._power.Clone();
            levelUpCost.Multiplied( new NumberValue( ConstGameData.CONSTDATA.BM ) );
            tmpData._levelUpCost = levelUpCost;

            _weaponDataList.Add( tmpData );
        }

        return _weaponDataList;
    }

    /// <summary>
    /// Power is base × coefficient^(level - 1): BK1 for ids up to 10, BK2 for 11–20 and BK3 from
    /// 21. Level 1 uses exponent zero.
    /// </summary>
    NumberValue GetWeaponPoint(int id , NumberValue basePower , int level)
    {
        NumberValue ret = basePower.Clone();

        if (id <= 10)
        {
            NumberValue coefficient = new NumberValue(ConstGameData.CONSTDATA.BK1);
            coefficient.Power(level - 1);
            ret.Multiplied(coefficient);
        }
        else if (id <= 20)
        {

            NumberValue coefficient = new NumberValue(ConstGameData.CONSTDATA.BK2);
            coefficient.Power(level - 1);
            ret.Multiplied(coefficient);
        }
        else if (id >= 21)
        {
            NumberValue coefficient = new NumberValue(ConstGameData.CONSTDATA.BK3);
            coefficient.Power(level - 1);
            ret.Multiplied(coefficient);
        }

        return ret;
    }

    Dictionary<int, NumberValue> GetBaseWeaponPointList()
    {
        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        // The base curve is piecewise, with each band of 100 stages using its own growth constant
        // from ZH1 to ZH4. up1 to up3 hold the values reached at stages 100, 200 and 300, so each
        // band starts where the previous one ended.
        NumberValue cor = new NumberValue(ConstGameData.CONSTDATA.ZHP);
        ConstGameData.CONSTDATA zh1 = ConstGameData.CONSTDATA.ZH1;
        ConstGameData.CONSTDATA zh2 = ConstGameData.CONSTDATA.ZH2;
        ConstGameData.CONSTDATA zh3 = ConstGameData.CONSTDATA.ZH3;
        ConstGameData.CONSTDATA zh4 = ConstGameData.CONSTDATA.ZH4;
        long tmpPow = (long) NumberValue.NUM_LIST[constGameData.constdata.magnification];
        long bt = constGameData.GetValue(ConstGameData.CONSTDATA.BT) / tmpPow;

        Dictionary<int, NumberValue> _basePowerList = new Dictionary<int, NumberValue>();

        NumberValue up1 = new NumberValue(zh1);
        up1.Power(100L);
        up1.Multiplied(cor);
        NumberValue up2 = new NumberValue(zh2);
        up2.Power(100L);
        up2.Multiplied(up1);
        NumberValue up3 = new NumberValue(zh3);
        up3.Power(100L);
        up3.Multiplied(up2);

        for (int i = 0; i < 30; i++)
        {
            NumberValue tmpPoint = new NumberValue();
            // Relies on the stage keys being consecutive enum members, BS1 + 0 through BS1 + 29.
            ConstGameData.CONSTDATA stageKey = ConstGameData.CONSTDATA.BS1 + i;
            long weaponStage = constGameData.GetValue( stageKey ) / tmpPow;
            // Stages are the integer parts of the scaled constants. Stage 150, for example, gives
            // ZH2^50 × up1, which is ZH2^50 × ZH1^100 × ZHP.
            if (weaponStage <= 100)
            {
                tmpPoint = new NumberValue(zh1);
                tmpPoint.Power(weaponStage);
                tmpPoint.Multiplied(cor);
            }
            else if (weaponStage <= 200)
            {
                tmpPoint = new NumberValue(zh2);
                tmpPoint.Power(weaponStage - 100);
                tmpPoint.Multiplied(up1);
            }
            else if (weaponStage <= 300)
            {
                tmpPoint = new NumberValue(zh3);
                tmpPoint.Power(weaponStage - 200);
                tmpPoint.Multiplied(up2);
            }
            else if (weaponStage >= 301)
            {
                tmpPoint = new NumberValue(zh4);
                tmpPoint.Power(weaponStage - 300);
                tmpPoint.Multiplied(up3);
            }
            // Every base power is then divided by the integer part of BT.
            tmpPoint.Divided((int)bt);
            _basePowerList.Add(i + 1 , tmpPoint);
        }

        return _basePowerList;
    }
}
[System.Serializable]
public class WeaponDataMaster : BaseData
{
    /// <summary>ID/ゲーム開始した武装を選択する数</summary>
    public int _id;
    /// <summary>強化の度に計算される武器の値</summary>
    public int _level;
    /// <summary>
    /// Base power before level growth, copied from the stage curve for this id.
    /// </summary>
    public NumberValue _basePower;
    /// <summary>武装力の最終値</summary>
    public NumberValue _power;
    /// <summary>レベルアップに要する資源・いわゆる強化費</summary>
    public NumberValue _levelUpCost;
}
