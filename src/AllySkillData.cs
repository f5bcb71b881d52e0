/*
 * Builds the ally skill master table from comma-separated rows, either the built-in rows or debug
 * text. Each row yields one AllySkillMaster whose index is its 1-based row position and whose ally
 * id is the first field. Seven skills follow, read as type/parameter pairs. The unlock level of
 * the j-th skill is not in the row; it comes from ConstGameData's AKL1..AKL7 entries through
 * GetValuePower, so that asset must be loadable before either method runs. Both parsers use the
 * same row layout and parsing steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AllySkillData : SingletonMonoBehaviour<AllySkillData>, IData<AllySkillMaster> {
	
	public List<AllySkillMaster> InitTableDataList() {
        int i = 1;
        List<AllySkillMaster> result = new List<AllySkillMaster>();

        foreach (string item in ImportData())
        {
            AllySkillMaster master = new AllySkillMaster();
            // A row needs at least 15 fields, the ally id plus seven name/value pairs; fewer throw
            // IndexOutOfRangeException and extra fields are ignored.
            string[] array = item.Split(new Char[]{','});
            master._index = i++;
            int c = 0;
            master._allyId = Int32.Parse(array[c++]);
            master._skillList = new List<AllySkill>();     
            for (int j = 0; j < 7; ++j) {
                AllySkill skill = new AllySkill();
                // Enum arithmetic picks AKL1 for j=0 through AKL7 for j=6, which relies on those
                // seven members staying consecutive in CONSTDATA.
                ConstGameData.CONSTDATA cdata = ConstGameData.CONSTDATA.AKL1 + j;
                skill._unlockLevel = (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(cdata);
                // Enum.Parse is case-sensitive here and throws on a name that is not a SkillType
                // member, so one bad name aborts the whole table.
                skill._skillType = (AllySkill.SkillType)Enum.Parse(typeof(AllySkill.SkillType), array[c++]);
                // Double.Parse reads the parameter with the current culture's number format.
                skill._skillPar = Double.Parse(array[c++]);
                master._skillList.Add(skill);
            }
            result.Add(master);
        }    
        return result;
	}

	List<string> ImportData() {
        List<string> list = new List<string>();

        // Example: this row gives ally 1 the skills TapDamage 5, TapDamage 10, TapDamage 20,
        // AllDamage 10, BossDamage 5, TapDamage 50 and TapDamage 1000, unlocking at the AKL1..AKL7
        // levels in that order.
        list.Add("1,TapDamage,5,TapDamage,10,TapDamage,20,AllDamage,10,BossDamage,5,TapDamage,50,TapDamage,1000");
        list.Add("2,DPS,200,TapDamage,10,DropGold,10,TapDamage,30,AllDamage,10,BossDamage,5,TapDamage,1000");
        list.Add("3,DPS,200,DropGold,30,AllDamage,5,TapDamage,30,CriticalDamage,10,CriticalChance,1,AllDamage,25");
        list.Add("4,DPS,200,TapDamage,10,DropGold,10,CriticalDamage,10,AllDamage,10,DropGold,20,TapDamage,1000");
        list.Add("5,TapDamage,5,TapDamage,10,CriticalDamage,15,DropGold,10,AllDamage,10,TapDamage,100,TapDamage,1000");

        list.Add("6,DPS,200,TapDamage,50,BossDamage,5,TapDamage,100,CriticalChance,2,AllDamage,15,TapDamage,1000");
        list.Add("7,DPS,200,BossDamage,5,TapDamage,100,BossDamage,5,TapDamage,500,AllDamage,20,AllDamage,20");
        list.Add("8,DPS,200,DropGold,10,TapDamage,100,CriticalDamage,20,AllDamage,10,DropGold,10,AllDamage,30");
        list.Add("9,DPS,200,TapDamage,50,BossDamage,5,TapDamage,300,CriticalChance,1,CriticalDamage,20,TapDamage,1000");
        list.Add("10,DPS,200,TapDamage,50,AllDamage,5,DropGold,15,AllDamage,10,DropGold,20,TapDamage,1000");

        list.Add("11,TapDamage,50,BossDamage,5,TapDamage,100,BossDamage,5,CriticalChance,1,TapDamage,1000,TapDamage,5000");
        list.Add("12,TapDamage,50,TapDamage,80,CriticalDamage,20,AllDamage,5,TapDamage,500,DropGold,10,DropGold,20");
        list.Add("13,TapDamage,50,TapDamage,80,TapDamage,100,AllDamage,5,AllDamage,10,CriticalDamage,10,TapDamage,5000");
        list.Add("14,TapDamage,50,TapDamage,80,DropGold,10,CriticalChance,2,DropGold,10,CriticalDamage,15,AllDamage,20");
        list.Add("15,TapDamage,50,TapDamage,80,AllDamage,5,TapDamage,500,CriticalChance,2,DropGold,10,TapDamage,5000");

        list.Add("16,TapDamage,100,BossDamage,5,TapDamage,500,BossDamage,5,CriticalDamage,10,AllDamage,10,AllDamage,20");
        list.Add("17,TapDamage,100,TapDamage,250,DropGold,10,TapDamage,800,AllDamage,10,TapDamage,5000,TapDamage,10000");
        list.Add("18,TapDamage,100,TapDamage,250,TapDamage,500,CriticalDamage,10,BossDamage,5,AllDamage,15,AllDamage,15");
        list.Add("19,TapDamage,100,TapDamage,250,CriticalDamage,10,AllDamage,5,BossDamage,5,TapDamage,5000,TapDamage,10000");
        list.Add("20,TapDamage,100,TapDamage,250,DropGold,10,TapDamage,1000,AllDamage,10,BossDamage,5,TapDamage,10000");
        return list;
    }

    /// <summary>
    /// Same layout as the built-in rows, one per line; empty lines, such as after a trailing
    /// newline, are skipped.
    /// </summary>
    public List<AllySkillMaster> DebugInitAllySkillData(string csv) {
        int i = 1;
        List<AllySkillMaster> result = new List<AllySkillMaster>();
        // A line holding only a carriage return is not empty, so it is kept and Int32.Parse throws
        // on it.
        foreach (string item in csv.Split(new Char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries))
        {
            AllySkillMaster master = new AllySkillMaster();
            string[] array = item.Split(new Char[]{','});
            // The index counts only non-empty lines, so it matches row position after blank lines
            // are removed.
            master._index = i++;
            int c = 0;
            master._allyId = Int32.Parse(array[c++]);
            master._skillList = new List<AllySkill>();
            for (int j = 0; j < 7; ++j) {
                AllySkill skill = new AllySkill();
                ConstGameData.CONSTDATA cdata = ConstGameData.CONSTDATA.AKL1 + j;
                skill._unlockLevel = (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(cdata);
                skill._skillType = (AllySkill.SkillType)Enum.Parse(typeof(AllySkill.SkillType), array[c++]);
                skill._skillPar = Double.Parse(array[c++]);
                master._skillList.Add(skill);
                // Logged once per parsed skill, so a complete row produces seven messages; an
                // exception earlier in the loop body skips it.
                DebugReadFile._instance.DebugMessage("OK Import");
            }
            result.Add(master);
        }    
        return result;
    }
}
