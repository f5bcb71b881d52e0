/*
 * Generates the player skill master table: thirty levels for each of the five skill types A to E,
 * 150 entries in all. InitTableDataList passes one list through the five builders in order. Each
 * builder continues numbering from the highest index already present, so A gets 1–30, B 31–60 and
 * so on up to E at 121–150. Stored constants are fixed-point and are divided by the NUM_LIST entry
 * for the magnification setting to recover plain numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkillData : SingletonMonoBehaviour<PlayerSkillData>, IData<PlayerSkillDataMaster>
{
    public List<PlayerSkillDataMaster> InitTableDataList()
    {
        List<PlayerSkillDataMaster> skillList = new List<PlayerSkillDataMaster>();

        skillList = SkillASetting(skillList);
        skillList = SkillBSetting(skillList);
        skillList = SkillCSetting(skillList);
        skillList = SkillDSetting(skillList);
        skillList = SkillESetting(skillList);

        return skillList;    
    }

    /// <summary>
    /// Unlock cost is PK raised to the integer part of the skill's constant, times a NumberValue of
    /// that constant, times SK. It depends only on costKey, so every level of a skill gets the same
    /// unlock cost.
    /// </summary>
    private NumberValue GetSkillUnlockCost(ConstGameData.CONSTDATA costKey)
    {
        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        ConstGameData.CONSTDATA pk = ConstGameData.CONSTDATA.PK;
        ConstGameData.CONSTDATA sk = ConstGameData.CONSTDATA.SK;
        // Long division drops the fractional part of the scaled constant before it is used as an
        // exponent.
        long pkNum = constGameData.GetValue(costKey) / (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];

        var cost = new NumberValue(pk);
        cost.Power(pkNum);
        cost.Multiplied(new NumberValue(costKey));
        cost.Multiplied(new NumberValue(sk));

        return cost;
    }

    /// <summary>
    /// Level-up cost is SL to the power of the level, times the same PK-power-times-constant
    /// product used for the unlock cost, times SK. Each level therefore costs SL times the level
    /// before it.
    /// </summary>
    private NumberValue GetSkillLevelUpCost(ConstGameData.CONSTDATA costKey, int level)
    {
        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        ConstGameData.CONSTDATA pk = ConstGameData.CONSTDATA.PK;
        ConstGameData.CONSTDATA sk = ConstGameData.CONSTDATA.SK;
        ConstGameData.CONSTDATA sl = ConstGameData.CONSTDATA.SL;
        long pkNum = constGameData.GetValue(costKey) / (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];

        var cost = new NumberValue(pk);
        cost.Power(pkNum);
        cost.Multiplied(new NumberValue(costKey));

        var cost2 = new NumberValue(sl);
        cost2.Power(level);
        cost2.Multiplied(cost);
        cost2.Multiplied(new NumberValue(sk));

        return cost2;
    }

    private List<PlayerSkillDataMaster> SkillASetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int index = 1; //Index番号
        // On an empty list numbering starts at 1; otherwise it resumes after the largest index.
        // Calling the builders in another order still gives unique indexes but changes which type
        // owns which range.
        if (_playerSkillDataList.Count > 0)
            index = _playerSkillDataList.Max(c => c._index) + 1;

        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();

        //技A：KL-A、技A1：S A1（100～）2で2倍＝％表示
        double skillA1 = (double)constGameData.GetValue(ConstGameData.CONSTDATA.SA1) / (double)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        double coolTime = (double)constGameData.GetValue(ConstGameData.CONSTDATA.CTA) / (double)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        // Skill A's effect is linear in level: the recovered A1 value times the level, held as
        // double so its fraction survives. An A1 value of 1.5 gives 45 at level 30.
        for (int i = 1; i <= 30; i++)
        {
            PlayerSkillDataMaster tmpData = new PlayerSkillDataMaster();
            tmpData._index = index++;
            tmpData._skillType = PlayerSkillDataMaster.SKILLTYPE.A;
            tmpData._level = i;
            tmpData._unlockCost = GetSkillUnlockCost(ConstGameData.CONSTDATA.KLA);
            tmpData._skillValue = (float)skillA1 * tmpData._level;
            tmpData._levelUpCost = GetSkillLevelUpCost(ConstGameData.CONSTDATA.KLA, tmpData._level);
            tmpData._coolTime = (float)coolTime;
            _playerSkillDataList.Add(tmpData);
        }

        return _playerSkillDataList;
    }

    private List<PlayerSkillDataMaster> SkillBSetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int index = 1; //Index番号
        if (_playerSkillDataList.Count > 0)
            index = _playerSkillDataList.Max(c => c._index) + 1;

        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        long tmpPow = (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        long tmpStart = constGameData.GetValue(ConstGameData.CONSTDATA.SB1);
        // SB1 stays scaled, while SB2 is reduced to its integer part here. The cool time uses
        // float division and keeps its fraction.
        long tmpStart2 = constGameData.GetValue(ConstGameData.CONSTDATA.SB2) / tmpPow;
        float coolTime = (float)constGameData.GetValue(ConstGameData.CONSTDATA.CTB) / tmpPow;
        for (int i = 1; i <= 30; i++)
        {
            PlayerSkillDataMaster tmpData = new PlayerSkillDataMaster();
            tmpData._index = index++;
            tmpData._skillType = PlayerSkillDataMaster.SKILLTYPE.B;
            tmpData._level = i;
            tmpData._unlockCost = GetSkillUnlockCost(ConstGameData.CONSTDATA.KLB);
            // Multiplying the scaled SB1 by the level before the long division keeps SB1's
            // fraction across levels, but the result is still truncated. With a divisor of 10000,
            // SB1 stored as 15000 and level 3 give 45000 / 10000 = 4, not 4.5, before SB2's
            // integer part is added.
            tmpData._skillValue = tmpStart * tmpData._level  / tmpPow + tmpStart2;
            tmpData._levelUpCost = GetSkillLevelUpCost(ConstGameData.CONSTDATA.KLB, tmpData._level);
            tmpData._coolTime = coolTime; //時間の単位は小数点１ケタ＝秒
            _playerSkillDataList.Add(tmpData);
        }

        return _playerSkillDataList;
    }

    private List<PlayerSkillDataMaster> SkillCSetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int index = 1; //Index番号
        if (_playerSkillDataList.Count > 0)
            index = _playerSkillDataList.Max(c => c._index) + 1;

        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        long tmpPow = (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        long tmpStart = constGameData.GetValue(ConstGameData.CONSTDATA.SC1);
        // Skill C uses the same formula as skill B, with the SC constants.
        long tmpStart2 = constGameData.GetValue(ConstGameData.CONSTDATA.SC2) / tmpPow;
        float coolTime = (float)constGameData.GetValue(ConstGameData.CONSTDATA.CTC) / tmpPow;
        for (int i = 1; i <= 30; i++)
        {
            PlayerSkillDataMaster tmpData = new PlayerSkillDataMaster();
            tmpData._index = index++;
            tmpData._skillType = PlayerSkillDataMaster.SKILLTYPE.C;
            tmpData._level = i;
            tmpData._unlockCost = GetSkillUnlockCost(ConstGameData.CONSTDATA.KLC);
            tmpData._skillValue = tmpStart * tmpData._level / tmpPow + tmpStart2;
            tmpData._levelUpCost = GetSkillLevelUpCost(ConstGameData.CONSTDATA.KLC, tmpData._level);
            tmpData._coolTime = coolTime; //時間の単位は小数点１ケタ＝秒
            _playerSkillDataList.Add(tmpData);
        }

        return _playerSkillDataList;
    }

    private List<PlayerSkillDataMaster> SkillDSetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int index = 1; //Index番号
        if (_playerSkillDataList.Count > 0)
            index = _playerSkillDataList.Max(c => c._index) + 1;

        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        long tmpPow = (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        // Here SD1 is cut to its integer part, while SD2 keeps its fraction through float
        // division.
        long tmpStart = constGameData.GetValue(ConstGameData.CONSTDATA.SD1) / tmpPow;
        float tmpStart2 = (float)constGameData.GetValue(ConstGameData.CONSTDATA.SD2) / tmpPow;
        float coolTime = (float)constGameData.GetValue(ConstGameData.CONSTDATA.CTD) / tmpPow;
        for (int i = 1; i <= 30; i++)
        {
            PlayerSkillDataMaster tmpData = new PlayerSkillDataMaster();
            tmpData._index = index++;
            tmpData._skillType = PlayerSkillDataMaster.SKILLTYPE.D;
            tmpData._level = i;
            tmpData._unlockCost = GetSkillUnlockCost(ConstGameData.CONSTDATA.KLD);
            // The effect grows by SD2 per level from an SD1 offset. For example, SD1 of 5 and SD2
            // of 0.5 give (5 + 2) × 0.5 = 3.5 at level 2.
            tmpData._skillValue = (tmpStart + tmpData._level) * tmpStart2;
            tmpData._levelUpCost = GetSkillLevelUpCost(ConstGameData.CONSTDATA.KLD, tmpData._level);
            tmpData._coolTime = coolTime; //時間の単位は小数点１ケタ＝秒
            _playerSkillDataList.Add(tmpData);
        }

        return _playerSkillDataList;
    }

    private List<PlayerSkillDataMaster> SkillESetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int index = 1; //Index番号
        if (_playerSkillDataList.Count > 0)
            index = _playerSkillDataList.Max(c => c._index) + 1;

        var constGameData = SingletonMonoBehaviour<ConstGameData>.getInstance();
        long tmpPow = (long)NumberValue.NUM_LIST[constGameData.constdata.magnification];
        long tmpStart = constGameData.GetValue(ConstGameData.CONSTDATA.SE1);
        float coolTime = (float)constGameData.GetValue(ConstGameData.CONSTDATA.CTE) / tmpPow;
        for (int i = 1; i <= 30; i++)
        {
            PlayerSkillDataMaster tmpData = new PlayerSkillDataMaster();
            tmpData._index = index++;
            tmpData._skillType = PlayerSkillDataMaster.SKILLTYPE.E;
            tmpData._level = i;
            tmpData._unlockCost = GetSkillUnlockCost(ConstGameData.CONSTDATA.KLE);
            // Skill E has no offset: the scaled SE1 times the level, truncated by the long
            // division.
            tmpData._skillValue = tmpStart * tmpData._level / tmpPow;
            tmpData._levelUpCost = GetSkillLevelUpCost(ConstGameData.CONSTDATA.KLE, tmpData._level);
            tmpData._coolTime = coolTime;
            _playerSkillDataList.Add(tmpData);
        }

        return _playerSkillDataList;
    }

  
}
