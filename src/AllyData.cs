using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the ally table: ids 1 to 20, levels 0 to 1000.
/// </summary>
public class AllyData : SingletonMonoBehaviour<AllyData>, IData<AllyDataMaster>
{
    /// <summary>
    /// 仲間DataMaster作成処理
    /// Base DPS is the zako HP of the stage where the ally appears (AS1..AS20) divided by AT.
    /// Power at level L is base × AK^(L−1) (AK1 for ids 1–5 … AK4 for ids 16–20), 0 at level 0.
    /// The level-up cost at level L is the next level's power × AC, so level 0 holds the unlock
    /// price. Ability slot j costs the level-up cost at its unlock level AKLj × KC.
    /// </summary>
    public List<AllyDataMaster> InitTableDataList()
    {
        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        long tmpPow = (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        long at = constGameData.GetValue(ConstGameData.CONSTDATA.AT) / tmpPow;
        NumberValue ac = new NumberValue(ConstGameData.CONSTDATA.AC);
        NumberValue kc = new NumberValue(ConstGameData.CONSTDATA.KC);

        List<AllyDataMaster> _allyDataList = new List<AllyDataMaster>();
        int index = 1; //Index番号
        for (int tmpId = 1; tmpId <= 20; tmpId++)
        {
            ConstGameData.CONSTDATA as_con = ConstGameData.CONSTDATA.AS1 + (tmpId - 1);
            ConstGameData.CONSTDATA ak_con = ConstGameData.CONSTDATA.AK1 + (tmpId - 1) / 5;
            NumberValue coefficient = new NumberValue(ak_con);

            NumberValue basePower = SingletonMonoBehaviour<DataManager>.getInstance().GetCharacterData((int)constGameData.GetValuePower(as_con))._hp.Clone();
            basePower.Divided((int)at);

            // powerList[L] is the power at level L; powerList[1001] only prices level 1000.
            List<NumberValue> powerList = new List<NumberValue>();
            powerList.Add(new NumberValue(0, 0));
            NumberValue tmpPower = basePower.Clone();
            for (int tmpLevel = 1; tmpLevel <= 1001; tmpLevel++)
            {
                powerList.Add(tmpPower.Clone());
                tmpPower.Multiplied(coefficient);
            }

            List<NumberValue> abilityCostList = new List<NumberValue>();
            for (int j = 0; j < 7; j++)
            {
                int abilityLevel = (int)constGameData.GetValuePower(ConstGameData.CONSTDATA.AKL1 + j);
                NumberValue abilityCost = powerList[Mathf.Clamp(abilityLevel + 1, 1, 1001)].Clone();
                abilityCost.Multiplied(ac);
                abilityCost.Multiplied(kc);
                abilityCostList.Add(abilityCost);
            }

            for (int tmpLevel = 0; tmpLevel <= 1000; tmpLevel++)
            {
                AllyDataMaster tmpData = new AllyDataMaster();

                tmpData._index = index++;
                tmpData._id = tmpId;
                tmpData._level = tmpLevel;
                tmpData._power = powerList[tmpLevel].Clone();
                tmpData._levelUpCost = powerList[tmpLevel + 1].Clone();
                tmpData._levelUpCost.Multiplied(ac);
                tmpData._unlockAbilityCost = abilityCostList.ConvertAll(c => c.Clone());

                _allyDataList.Add(tmpData);
            }
        }

        return _allyDataList;
    }
}
